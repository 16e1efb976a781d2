/*
 * Kills the player on touching a wall unless Game.playerCantCollide is set. It disables speed pads
 * and hides the player's mesh before calling Die.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallCollision : MonoBehaviour {
    
    public void OnTriggerEnter(Collider other) {
        if (other.tag == "Player" && !Game.playerCantCollide) {
            Game.dontUseSpeeder = true;
            other.transform.GetComponent<MeshRenderer>().enabled = false;

            Game.instance.player.Die();
        }
    }
}
