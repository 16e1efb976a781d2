/*
 * Recycles scenery along one axis. Whenever tc falls more than 20 units behind the main camera, it
 * jumps ahead by movement; vertical pieces can optionally be switched off once they pass
 * disableAt.
 */
using UnityEngine;

public class RepeatedObject : BaseClass {
	
	public Transform camTrans;
	public float movement = 40;
	
	public bool vertical;
	
	public bool disable;
	public float disableAt;
	
	// Use this for initialization
	void Start () {
	
		camTrans = Camera.main.transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		
		Vector3 trans = tc.position;
		
		if (vertical) {
			// Example: with the camera at y 50 and tc at y 29, the gap is -21, so y becomes 29 +
			// 40 = 69.
			if (tc.position.y - camTrans.position.y < -20) {
				trans.y += movement;
				tc.position = trans;
				
				if (disable) {
					if (tc.position.y > disableAt) {
						gc.SetActive(false);
					}
				}
				
			}
		} else {
			if (tc.position.x - camTrans.position.x < -20) {
				trans.x += movement;
				tc.position = trans;
			}
		}
		
	}
		
}
