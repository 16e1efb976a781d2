/*
 * Each frame sets the alpha of sc.color to sin(10t)/2 + 0.5, so it swings between 0 and 1 about
 * every 0.63 seconds.
 */
using UnityEngine;

public class SpriteBlink : BaseClass {

	void Update()
	{
		Color alpha = sc.color;
		alpha.a = Mathf.Sin( Time.time * 10 ) / 2.0f + 0.5f;
		sc.color = alpha;
	}
}
