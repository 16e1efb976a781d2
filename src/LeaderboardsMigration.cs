/*
 * Resubmits locally stored high scores for leaderboards 10 to 15 to Google Play and records
 * whether any submission failed. Awake subscribes to the submit-result event before Start sends
 * the scores, so their results are caught. The object deactivates itself 25 seconds later, and
 * OnDisable then unsubscribes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class LeaderboardsMigration : MonoBehaviour {

	private void Awake() {

    Debug.Log("LeaderboardsMigration - Awake()");
    GooglePlayManager.ActionScoreSubmited += OnScoreSubmited;
    
  }
  
	private void Start() {

    Debug.Log("LeaderboardsMigration - Start()");
    submitUpdatedScores ();
	}

  void submitUpdatedScores () {

    // Cleared before submitting, so that only a failure reported during this run sets it back to
    // 1.
    PlayerPrefs.SetInt("shouldUpdateLeaderboards", 0);
    PlayerPrefs.Save();

    // Only positive scores are sent, and a missing key reads as 0 and is skipped. Each key's
    // number is also the index into droidLeaderboardIDs, so that array needs at least 16 entries,
    // and MenuManager.instance must exist by Start.
    if (EncryptedPlayerPrefs.GetInt("highscore_10", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[10], EncryptedPlayerPrefs.GetInt("highscore_10", 0));
    }  
    
    if (EncryptedPlayerPrefs.GetInt("highscore_11", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[11], EncryptedPlayerPrefs.GetInt("highscore_11", 0));
    }

    if (EncryptedPlayerPrefs.GetInt("highscore_12", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[12], EncryptedPlayerPrefs.GetInt("highscore_12", 0));
    }

    if (EncryptedPlayerPrefs.GetInt("highscore_13", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[13], EncryptedPlayerPrefs.GetInt("highscore_13", 0));
    }

    if (EncryptedPlayerPrefs.GetInt("highscore_14", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[14], EncryptedPlayerPrefs.GetInt("highscore_14", 0));
    }

    if (EncryptedPlayerPrefs.GetInt("highscore_15", 0) > 0) {

      SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(MenuManager.instance.droidLeaderboardIDs[15], EncryptedPlayerPrefs.GetInt("highscore_15", 0));
    } 
    
    StartCoroutine (onFinished ());
  }

  IEnumerator onFinished () {
    
    // Results that arrive after this delay are not handled, because disabling the object removes
    // the listener.
    yield return new WaitForSeconds(25f);
    gameObject.SetActive(false);
  }


  void OnScoreSubmited(GP_LeaderboardResult result) {

    if (result.isSuccess) {

      Debug.Log("Score Submited");
    }else {

      Debug.Log("Score Submit Failed");
      PlayerPrefs.SetInt("shouldUpdateLeaderboards", 1);
      PlayerPrefs.Save();
    }
  }

	private void OnDisable() {

    Debug.Log("LeaderboardsMigration - OnDisable()");
    GooglePlayManager.ActionScoreSubmited -= OnScoreSubmited;
	}
}
