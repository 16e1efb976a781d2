/*
 * Checkpoint zones on layers 9–12 (indexes 0–3) must be entered in order. Only the zone matching
 * nextZone counts; it scores 10 the first time and advances the sequence. After zone 3 the
 * sequence wraps and zoneGroup goes up. The respawn point is refreshed on every in-order entry,
 * scored or not.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartingZoneCollision : MonoBehaviour {
    public void OnTriggerEnter(Collider other) {
        if (other.tag == "Player") {
            int layer = gameObject.layer;

            if (layer >= 9 && layer <= 12) {
                int index = layer - 9;
                if (index == Game.instance.player.nextZone) {
                    // Only the first 12 completions add score and advance nextZone.
                    if (Game.instance.player.completedZoneIndex < 12) {
                        if (!Game.instance.player.completedZones[Game.instance.player.completedZoneIndex]) {
                            Game.instance.player.completedZones[Game.instance.player.completedZoneIndex] = true;
                            Game.instance.player.nextZone += 1;

                            Game.instance.player.completedZoneIndex++;

                            Game.instance.score += 10;
                        }
                    }

                    // Example: with nextZone 3, scoring on layer 12 makes nextZone 4, so it resets
                    // to 0 and zoneGroup goes up by one.
                    if (Game.instance.player.nextZone > 3) {
                        Game.instance.player.nextZone = 0;
                        Game.instance.player.zoneGroup++;

                        Debug.Log("new Zone group entered:" + Game.instance.player.zoneGroup);
                    }

                    Game.instance.player.UpdateRespawnPoint();
                }
            }
        }
    }
}
