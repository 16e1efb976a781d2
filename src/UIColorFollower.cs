/*
 * Every frame, copies the colour scheme's bg onto this object's Image, or onto its Text if there
 * is no Image. The colour can first be averaged with averageColor and then squared per channel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIColorFollower : MonoBehaviour {

	public bool average = false;
	public bool multiplyWithSelf = false;
	public Color averageColor;
	
	// Update is called once per frame
	void Update () {
		Color crnt = ColorSchemeManager.instance.scheme.bg;
		
		if (average) {
			crnt.r = (crnt.r + averageColor.r) / 2f;
			crnt.g = (crnt.g + averageColor.g) / 2f;
			crnt.b = (crnt.b + averageColor.b) / 2f;
		}
		if (multiplyWithSelf) {
			// Squaring darkens each channel, so 0.8 becomes 0.64. Alpha always stays as bg's.
			crnt.r = crnt.r*crnt.r;
			crnt.g = crnt.g*crnt.g;
			crnt.b = crnt.b*crnt.b;
		}
		
		if (GetComponent<Image>() != null) {
			GetComponent<Image>().color = crnt;
		} else if (GetComponent<Text>() != null) {
			GetComponent<Text>().color = crnt;
		}
	}
}
