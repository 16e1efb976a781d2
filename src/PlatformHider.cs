using UnityEngine;

/// <summary>
/// Platform hider.
/// Used for hiding UI elements depending on where the build is currently deployed into
/// </summary>
public class PlatformHider : BaseClass {
	public bool hideOniOS = false;
	public bool hideOnDroid = false;

	private void Awake() {
		if(hideOnDroid) {
			gc.SetActive(false);
		}
	}
}
