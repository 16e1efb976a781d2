using UnityEngine;

public class ResultScreen : MenuScreen {

	public TextMesh textScore;
	public TextMesh textBest;
	public TextBlink blinkScore;
	public TextBlink blinkBest;
	public static int showAdsCounter = 0;
	public Material videoMaterial;
	public Texture videoEmpty;
	public TextMesh textReplay;

	public MyButton next;
	public MyButton prev;

	private static DataEventHandlerFunction dj;

	public Sprite star;
	public Sprite starOpen;
	public SpriteBlink[] stars;
	public TextBlink nextLevelBlink;
	public TextMesh textTrack;

	public static ResultScreen instance = null;
	public bool[] prevUnlocked = new bool[LevelManager.levels.Length];

	public override void Show () {
		instance = this;
		base.Show ();
		for (int a = 1; a < LevelManager.levels.Length; a++) {
			prevUnlocked[a] = LevelManager.levels[a].unlocked;
		}

		textTrack.text = "Track "+ (Game.level + 1);

		textScore.text = Game.instance.score.ToString ();
		int best = EncryptedPlayerPrefs.GetInt ("highscore_" + Game.level, 0);
		bool newHighscore = false;
		if (Game.instance.score > best) {
			newHighscore = true;
			EncryptedPlayerPrefs.SetInt ("highscore_" + Game.level, Game.instance.score);
			PlayerPrefs.Save ();
			blinkScore.enabled = true;
		}

		int starsCount = Mathf.FloorToInt(Game.instance.score / 12);

		if (starsCount > 3) {
			starsCount = 3;
		}

		int oldStarsCount = EncryptedPlayerPrefs.GetInt ("stars_" + Game.level, 0);

		stars[0].sc.sprite = starsCount >= 1 ? star : starOpen;
		stars[1].sc.sprite = starsCount >= 2 ? star : starOpen;
		stars[2].sc.sprite = starsCount >= 3 ? star : starOpen;

		stars[0].enabled = starsCount >= 1 && oldStarsCount < 1;
		stars[1].enabled = starsCount >= 2 && oldStarsCount < 2;
		stars[2].enabled = starsCount >= 3 && oldStarsCount < 3;

		if (starsCount > oldStarsCount) {
			EncryptedPlayerPrefs.SetInt ("stars_" + Game.level, starsCount);
			EncryptedPlayerPrefs.SetInt ("stars", EncryptedPlayerPrefs.GetInt ("stars", 0) - oldStarsCount + starsCount);
		}

		int showRate = PlayerPrefs.GetInt ("show_rate", 20);
		if (showRate >= 0) {
			if (MenuManager.totalPlays >= showRate) {
				AndroidRateUsPopUp rate = AndroidRateUsPopUp.Create ("Support indie games!", "Please rate or review "+MenuManager.instance.gameName+" in the Play Store. It really helps the developers!", "https://play.google.com/store/apps/details?id="+MenuManager.instance.droidAppId, "Rate now", "Maybe later", "Don't ask");
				rate.addEventListener ("complete", delegate(CEvent e) {
					string data = e.data.ToString();
					if (data == "DECLINED") {
						PlayerPrefs.SetInt ("show_rate", -1);			
					}
				} 
				);
				int delay = 0;
				if (showRate == 20) {
					delay = 30;
				} else if (showRate == 50) {
					delay = 40;
				} else if (showRate == 90) {
					delay = 50;
				} else {
					delay = 60;
				}
				PlayerPrefs.SetInt ("show_rate", MenuManager.totalPlays + delay);
				PlayerPrefs.Save ();
			}
		}
		if (!MenuManager.adsDisabled && MenuManager.totalPlays % Game.instance.showAdsAfterDeathCount == 0) {
			Debug.Log ("SHOWING ADS at total plays:" + MenuManager.totalPlays);
			AdManager.instance.ShowAds ();
		} else {
			Debug.Log ("Show ads in " + (Game.instance.showAdsAfterDeathCount - (MenuManager.totalPlays % Game.instance.showAdsAfterDeathCount)) + "plays");
		}
		MenuManager.totalPlays++;

		textBest.text = best.ToString ();

		videoMaterial.mainTexture = videoEmpty;
		videoMaterial.color = Color.black;
		textReplay.text = "REPLAY";
		Everyplay.LoadThumbnailFromFilePath(MenuManager.thumbnailPath, ThumbnailSuccess, ThumbnailError);

		if (Game.level == 0) {
			prev.gc.SetActive (false);
		}
		if (Game.level == LevelManager.levels.Length - 1) {
			next.gc.SetActive (false);
		} else if (!LevelManager.levels[Game.level + 1].unlocked) {
			next.gc.SetActive (false);
		} else if (EncryptedPlayerPrefs.GetInt("highscore_" + (Game.level + 1), 0) == 0) {
			nextLevelBlink.enabled = true;
		}

		for (int a = 1; a < LevelManager.levels.Length; a++) {
			if (!prevUnlocked[a] && LevelManager.levels[a].unlocked) {
				Debug.Log ("unlocked "+ a);
				#if UNITY_ANDROID
				if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
					SA_Singleton<GooglePlayManager>.instance.reportAchievement("achievement_unlock_track_" + (a+1));
				}
				#endif
			}
		}
	}

	public void ThumbnailSuccess(Texture2D texture) {
		videoMaterial.mainTexture = texture;
		videoMaterial.color = Color.white;
	}
	
	public void ThumbnailError(string error) {
		Debug.Log (error);
		Everyplay.LoadThumbnailFromFilePath(MenuManager.thumbnailPath, ThumbnailSuccess, ThumbnailError2);
	}

	public void ThumbnailError2(string error) {
		Debug.Log (error);
		Everyplay.LoadThumbnailFromFilePath(MenuManager.thumbnailPath, ThumbnailSuccess, ThumbnailError3);
	}

	public void ThumbnailError3(string error) {
		Debug.Log (error);
		Everyplay.LoadThumbnailFromFilePath(MenuManager.thumbnailPath, ThumbnailSuccess, ThumbnailError4);
	}

	public void ThumbnailError4(string error) {
		Debug.Log (error);
		Everyplay.LoadThumbnailFromFilePath(MenuManager.thumbnailPath, ThumbnailSuccess, ThumbnailError5);
	}

	public void ThumbnailError5(string error) {
		Debug.Log (error);
		textReplay.text = "ERROR";
	}


}
