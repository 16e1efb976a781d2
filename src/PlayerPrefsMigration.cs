/*
 * Converts progress saved under the older key layout into the current one, once per install, when
 * this component starts. An unencrypted isupdated flag decides whether any work is needed.
 * migrationcheck is set to 0 at the start of Start and to 1 at the end, and SplashScreen polls it
 * before loading Main. Old per-track stars and highscores in slots 0–5 are copied to slots 10–15,
 * old star slots 0–9 are cleared, tracks are unlocked by the old star total, and the sum of the
 * moved stars becomes Lives.
 */
using UnityEngine;

public class PlayerPrefsMigration : MonoBehaviour {
    private void Start() {
        // Written and saved before anything else, so SplashScreen keeps waiting until the end of
        // this method turns it to 1.
        PlayerPrefs.SetInt("migrationcheck", 0);
        PlayerPrefs.Save();
        
        // This block runs only while isupdated has never been written, and it always writes that
        // key. From then on, the stored value alone decides whether the migration below runs.
        if (!PlayerPrefs.HasKey("isupdated")) {
            EncryptedPlayerPrefs.Init();
            
            // If there is no encrypted stars_0, there is no old data to convert, so the install is
            // marked up to date. Otherwise it is marked 0, which triggers the migration below.
            if (!EncryptedPlayerPrefs.HasKey("stars_0")) {
                PlayerPrefs.SetInt("isupdated", 1);
                PlayerPrefs.Save();
            } else {
                PlayerPrefs.SetInt("isupdated", 0);
                PlayerPrefs.Save();
            }
        }
        
        // The default of 1 means a missing key would never trigger migration, but after the block
        // above the key always exists.
        if (PlayerPrefs.GetInt("isupdated", 1) == 0) {
            Debug.Log("[MIGRATION] DATA MIGRATION");
            
            // Every old value is read before any key is rewritten, because stars_0 to stars_5 are
            // zeroed further down and would otherwise be lost.
            int stars_0 = EncryptedPlayerPrefs.GetInt("stars_0", 0); // PER TRACK
            int stars_1 = EncryptedPlayerPrefs.GetInt("stars_1", 0);
            int stars_2 = EncryptedPlayerPrefs.GetInt("stars_2", 0);
            int stars_3 = EncryptedPlayerPrefs.GetInt("stars_3", 0);
            int stars_4 = EncryptedPlayerPrefs.GetInt("stars_4", 0);
            int stars_5 = EncryptedPlayerPrefs.GetInt("stars_5", 0);
            int stars = EncryptedPlayerPrefs.GetInt("stars", 0); // STARS ON PLAYER & THEIR STATUS
            
            int highscore_0 = EncryptedPlayerPrefs.GetInt("highscore_0", 0); // PER TRACK
            int highscore_1 = EncryptedPlayerPrefs.GetInt("highscore_1", 0);
            int highscore_2 = EncryptedPlayerPrefs.GetInt("highscore_2", 0);
            int highscore_3 = EncryptedPlayerPrefs.GetInt("highscore_3", 0);
            int highscore_4 = EncryptedPlayerPrefs.GetInt("highscore_4", 0);
            int highscore_5 = EncryptedPlayerPrefs.GetInt("highscore_5", 0);
            
            int starsCount = 0; // FOR DATA MIGRATION
            
            // total_plays and removed_ads are read and then written back with the same values.
            int totalPlays = EncryptedPlayerPrefs.GetInt("total_plays", 0);
            int removedAds = EncryptedPlayerPrefs.GetInt("removed_ads", 0);
            
            EncryptedPlayerPrefs.SetInt("total_plays", totalPlays);
            EncryptedPlayerPrefs.SetInt("removed_ads", removedAds);
            
            // Tracks 0–10 are unlocked for every migrating player, whatever their stars.
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_0", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_1", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_2", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_3", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_4", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_5", 1);
            
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_6", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_7", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_8", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_9", 1);
            EncryptedPlayerPrefs.SetInt("is_unlocked_track_10", 1);
            
            // Tracks 11–15 unlock at old totals of 1, 3, 5, 8 and 10 stars. For example, stars = 6
            // unlocks tracks 11, 12 and 13 only.
            if (stars >= 1) {
                EncryptedPlayerPrefs.SetInt("is_unlocked_track_11", 1);
            }
            if (stars >= 3) {
                EncryptedPlayerPrefs.SetInt("is_unlocked_track_12", 1);
            }
            if (stars >= 5) {
                EncryptedPlayerPrefs.SetInt("is_unlocked_track_13", 1);
            }
            if (stars >= 8) {
                EncryptedPlayerPrefs.SetInt("is_unlocked_track_14", 1);
            }
            if (stars >= 10) {
                EncryptedPlayerPrefs.SetInt("is_unlocked_track_15", 1);
            }
            
            // Old star slots 0–9 are cleared first. Slots 10–15 are written afterwards, so the
            // clearing never touches migrated values.
            EncryptedPlayerPrefs.SetInt("stars_0", 0);
            EncryptedPlayerPrefs.SetInt("stars_1", 0);
            EncryptedPlayerPrefs.SetInt("stars_2", 0);
            EncryptedPlayerPrefs.SetInt("stars_3", 0);
            EncryptedPlayerPrefs.SetInt("stars_4", 0);
            EncryptedPlayerPrefs.SetInt("stars_5", 0);
            
            EncryptedPlayerPrefs.SetInt("stars_6", 0);
            EncryptedPlayerPrefs.SetInt("stars_7", 0);
            EncryptedPlayerPrefs.SetInt("stars_8", 0);
            EncryptedPlayerPrefs.SetInt("stars_9", 0);
            
            // Each old track i in 0–5 maps to new track i + 10, and only positive counts are
            // written. Example: stars_0 = 3 and stars_2 = 2 give stars_10 = 3, stars_12 = 2 and
            // starsCount = 5.
            if (stars_0 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_10", stars_0);
                starsCount += stars_0;
            }
            if (stars_1 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_11", stars_1);
                starsCount += stars_1;
            }
            if (stars_2 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_12", stars_2);
                starsCount += stars_2;
            }
            if (stars_3 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_13", stars_3);
                starsCount += stars_3;
            }
            if (stars_4 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_14", stars_4);
                starsCount += stars_4;
            }
            if (stars_5 > 0) {
                EncryptedPlayerPrefs.SetInt("stars_15", stars_5);
                starsCount += stars_5;
            }
            
            // Lives receives the total of the moved per-track stars, not the old stars value.
            EncryptedPlayerPrefs.SetInt("Lives", starsCount);
            
            // Highscores move to the same i + 10 slots and are capped at 600. An old 750 becomes
            // 600, while a score of 0 or less is not written at all.
            if (highscore_0 > 0) {
                if (highscore_0 > 600) {
                    highscore_0 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_10", highscore_0);
            }
            if (highscore_1 > 0) {
                if (highscore_1 > 600) {
                    highscore_1 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_11", highscore_1);
            }
            if (highscore_2 > 0) {
                if (highscore_2 > 600) {
                    highscore_2 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_12", highscore_2);
            }
            if (highscore_3 > 0) {
                if (highscore_3 > 600) {
                    highscore_3 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_13", highscore_3);
            }
            if (highscore_4 > 0) {
                if (highscore_4 > 600) {
                    highscore_4 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_14", highscore_4);
            }
            if (highscore_5 > 0) {
                if (highscore_5 > 600) {
                    highscore_5 = 600;
                }
                EncryptedPlayerPrefs.SetInt("highscore_15", highscore_5);
            }
            
            // Setting isupdated to 1 keeps this migration from running on later launches;
            // shouldUpdateLeaderboards is set alongside it.
            PlayerPrefs.SetInt("isupdated", 1);
            PlayerPrefs.SetInt("shouldUpdateLeaderboards", 1);
            PlayerPrefs.Save();
        }
        
        // Reached on every launch, whether or not migration ran, and this is what lets
        // SplashScreen move on.
        PlayerPrefs.SetInt("migrationcheck", 1);
        PlayerPrefs.Save();
    }
}
