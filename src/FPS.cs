/*
 * Shows the frame rate from the last frame's delta time, prefixed with "-" below 55 and "+"
 * otherwise.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	private const string plus = "+";
	private const string min = "-";

	public TextMesh text;
	
	void Update()
	{
		// A delta time of 0.02 gives 50, shown as "-50.0".
		float fps = 1.0f / Time.deltaTime;
		text.text = ((fps < 55) ? min : plus) + fps.ToString("#,##0.0");
	}
}
