using UnityEngine;

public class TextBlink : MonoBehaviour {

	// Update is called once per frame
	void Update () {

		Color alpha = text.color;
		alpha.a = Mathf.Sin( Time.time * 10 ) / 2.0f + 0.5f;
		text.color = alpha;
	}

	public TextMesh 	text;
}
