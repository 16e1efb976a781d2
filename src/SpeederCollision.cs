/*
 * Speed pads. On entering, the player's active pad count goes up and a push direction is chosen by
 * this pad's layer: 13 to 16 mean +X, +Z, -X and -Z. The player leaving lowers the count; any exit,
 * if the player isn't flagged as on a speeder, stops the speed sound and clears the direction.
 * Game.dontUseSpeeder, which WallCollision sets, turns every pad off.
 */
using UnityEngine;

public class SpeederCollision : MonoBehaviour {
	private int layer;
	
	void Start () {
		// The layer is read only once here, so changing it later does not change the direction
		// mapping.
		layer = gameObject.layer;
	}
	
	public void OnTriggerEnter(Collider other){
		if (other.tag == "Player") {
			if (Game.dontUseSpeeder) {
				Game.instance.player.isOnSpeeder = false;
				return;
			}
			
			// registering different speeders
			if (layer == 13) {
				Game.instance.player.activeSpeederCount++;
				Game.instance.player.speederDirection = new Vector3(1, 0, 0);
			}
			if (layer == 14) {
				Game.instance.player.activeSpeederCount++;
				Game.instance.player.speederDirection = new Vector3(0, 0, 1);
			}
			if (layer == 15) {
				Game.instance.player.activeSpeederCount++;
				Game.instance.player.speederDirection = new Vector3(-1, 0, 0);
			}
			if (layer == 16) {
				Game.instance.player.activeSpeederCount++;
				Game.instance.player.speederDirection = new Vector3(0, 0, -1);
			}

			// The sound starts only when isOnSpeeder is already true and the game isn't over.
			if (Game.instance.player.isOnSpeeder) {
				Debug.Log ("On Speeder");
				if (!Game.instance.player.speedSfx.isPlaying && !Game.instance.gameOver) {
					Game.instance.player.speedSfx.Play();
				}
			}
		}
	}
	
	public void OnTriggerExit(Collider other){
		if (other.tag == "Player" && layer >= 13 && layer <= 16) {
			Game.instance.player.activeSpeederCount--;
		}
		
		if (!Game.instance.player.isOnSpeeder) {
			Game.instance.player.isOnSpeeder = false;
			Game.instance.player.speedSfx.Stop();
			Game.instance.player.speederDirection = Vector3.zero;
		}
	}
}
