/*
 * Each frame sets the Shadow effect color from the scheme's bg, optionally averaged per channel
 * with averageColor and then squared. For example, 0.8 averaged with 0.4 gives 0.6, then 0.36.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextShadowColorFollower : MonoBehaviour {

	public bool average = false;
	public Color averageColor;
	public bool	multiplyWithSelf = false;

	void Update () {
		Color c = ColorSchemeManager.instance.scheme.bg;
		if( average )
		{
			c.r = (c.r + averageColor.r)/2.0f;
			c.g = (c.g + averageColor.g)/2.0f;
			c.b = (c.b + averageColor.b)/2.0f;
		}
		if( multiplyWithSelf )
		{
			c.r *= c.r;
			c.g *= c.g;
			c.b *= c.b;
		}
		GetComponent<Shadow>().effectColor = c;
	}
}
