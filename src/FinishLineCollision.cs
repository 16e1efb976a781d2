/*
 * Starts the player's level-finish coroutine when a Player-tagged collider enters this trigger at
 * zone group 2 or above.
 */
using UnityEngine;

public class FinishLineCollision : MonoBehaviour {
	
	public void OnTriggerEnter(Collider other) {

		if (other.tag == "Player" && Game.instance.player.zoneGroup >= 2) {

			StartCoroutine(Game.instance.player.DidFinishLevel());
		}
	}
}
