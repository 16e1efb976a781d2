/*
 * Drives the end-of-round results screen. When shown, it saves the run's score, best time, stars
 * and unlocks, then fills the panels and starts animated counters. Show calls SavePlayerResults
 * before ShowResults, so the stored bests read back for display already include this run.
 * ShowResults starts LaunchScoreCounter, which after one second lets FixedUpdate count the score
 * up in steps of 10 and then the time up by one second per step. FixedUpdate and Update play
 * one-shot sounds as animated elements reach their places, and the buttons replay, advance or
 * reset the game to the home screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreScreen : MenuScreen {
	public Transform contentPanel;
	public Transform starsPanel;
	public Transform beamSphereStar1;
	public Transform beamSphereStar2;
	public Transform beamSphereStar3;
	public Transform resumeButton;					//Button to go to next level or when player hit die to continue playing again
	public Transform restart;						//Button to allow player to return to level with no damage 
	public Transform scoreText;						//score per level
	public Transform scoreBest;                     //Max score the player earned for this particular level
	public Transform timeText;
	public Transform timeBest;
	public Transform livesText;
	public Transform heartsPanel;
	public Transform BonusLivesTransform;
	public Transform livesUsed;
	public Transform levelText;
	public Sprite restartButton;						//restart icon
	public Sprite forwardButton;						//continue to next level icon
	public AudioSource click;
	public AudioSource scoreImpact;
	public AudioSource slideSound;
	public AudioSource completeSound;
	public AudioSource failSound;
	public Texture2D fbPicture;
	
	/// <summary>
	/// Set by ShowResults to true when at least one star was earned; OnResumePressed uses it to
	/// choose between the next level and a replay.
	/// </summary>
	private bool isCleared;
	private bool animAlreadyPlayed;
	/// <summary>
	/// count runs the score counter in FixedUpdate. When the score reaches maxScore it hands over
	/// to countTimeText, so the time counter only starts after the score finishes.
	/// </summary>
	private bool count;
	private bool countTimeText;
	/// <summary>
	/// Each SoundPlayed flag lets its sound play once per showing; OnDisable clears them all.
	/// </summary>
	private bool star1SoundPlayed;
	private bool star2SoundPlayed;
	private bool star3SoundPlayed;
	private bool pauseTextSoundPlayed;
	private bool scoreTextSoundPlayed;
	private bool levelTextSoundPlayed;
	private bool timeTextSoundPlayed;
	private bool livesUsedSoundPlayed;
	private bool resultsAlreadySaved;
	
	private int prevLivesWon;
	/// <summary>
	/// Stars stored for this track before this run. Show reads it before SavePlayerResults, so the
	/// comparison there uses the old record.
	/// </summary>
	private int prevStars;
	private int actualScore;
	private int actualTime;
	private int maxScore;
	private int maxTime;
	/// <summary>
	/// Stars for this run as set by ShowResults; FixedUpdate reads it to pick the complete or fail
	/// sound. SavePlayerResults computes its own local copy.
	/// </summary>
	private int maxStars;
	/// <summary>
	/// Time.time of the last counter step, shared by the score and time counters so that steps are
	/// spaced more than 0.01 s apart.
	/// </summary>
	private float previousTime;
	
		public override void Show(){
			base.Show();
			

			Game.instance.StopEveryPlay ();
			if(GameObject.Find("TitleBar")) GameObject.Find("TitleBar").GetComponent<TitleBarScreen>().ToggleTitleBar(false);
			MusicManager.instance.GetComponent<AudioSource>().minDistance = 1.0f;
			// Clears the twelve zone-completion flags and the zone index so the next run starts
			// with no zones done.
			Game.instance.player.completedZoneIndex = 0;
			for (int j = 0; j < 12; j++) {
				Game.instance.player.completedZones [j] = false;
			}
			prevStars = EncryptedPlayerPrefs.GetInt("stars_" + Game.level,0);
			Debug.Log("prevStars: " + prevStars);
			// animAlreadyPlayed keeps the save, the results fill and the panel animation to one
			// run per showing; OnDisable resets it.
			if(!animAlreadyPlayed) {
				SavePlayerResults();
				ShowResults();

				animAlreadyPlayed = true;
				GetComponent<Animation>().Play();
			}
			// Cleared after the save so that the next showing's SavePlayerResults call gets past
			// its guard again.
			resultsAlreadySaved = false;
			MenuManager.instance.ga.LogScreen("Score");
		}		

		public void OnHomeMenuPressed() {
			Game.gameWin = false;
			// Deactivating first triggers OnDisable, which resets the sound flags and sets
			// Game.closeScoreScreen before the game state below is reset.
			gameObject.SetActive(false);
			if(GameObject.Find("TitleBar")) {
			  GameObject titleBar = GameObject.Find("TitleBar");
			  titleBar.GetComponent<TitleBarScreen>().ToggleTitleBar(true);
			  titleBar.SetActive(false);
			}
			Game.instance.player.completedZoneIndex = 0;
			for (int j = 0; j < 12; j++) {
				Game.instance.player.completedZones [j] = false;
			}
			// Restores normal time scale and returns the player to zone group 0, rotation 0 and
			// the level's start position before the home screen is shown.
			Time.timeScale = 1f;
			Game.instance.StopEveryPlay ();
			Game.instance.player.zoneGroup = 0;
			Game.usedLivesInRound = 0;
			Game.instance.player.playerRotation = 0f;
			Game.dontUseSpeeder = true;
			Game.instance.InitLevel ();
			Game.instance.InitializePlayerPosition ();
			Game.instance.reloadHomeScreen = true;
			Game.instance.started = false;
			MenuManager.instance.ShowScreen ("Home");
		}

		/// <summary>
		/// Logs an analytics purchase event with value 1.0, then opens an Android share intent
		/// carrying the score, the 1-based track number and fbPicture; the last argument selects
		/// the target app.
		/// </summary>
		public void OnFacebookPressed(){
			Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT5, 1.0, "USD");
			AndroidSocialGate.StartShareIntent("Share", "I just scored " + Game.instance.score + " points on track " + (Game.level+1) + "Think you can beat me? #BLITZRACER #Garvivia_inc" + "\n" + "Available on iTunes : http://apps.example/ios" + "\n" + "And on GooglePlay : https://apps.example/android",fbPicture,"facebook.katana");
		
		}
		
		/// <summary>
		/// Sends the same message as OnFacebookPressed, logged with value 2.0 and aimed at a
		/// different target app.
		/// </summary>
		public void OnTwitterPressed(){
			Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT5, 2.0, "USD");
			AndroidSocialGate.StartShareIntent("Share", "I just scored " + Game.instance.score + " points on track " + (Game.level+1) + "Think you can beat me? #BLITZRACER #Garvivia_inc" + "\n" + "Available on iTunes : http://apps.example/ios" + "\n" + "And on GooglePlay : https://apps.example/android",fbPicture,"twi");
		}

		public void OnEveryplayPressed() {
			Everyplay.PlayLastRecording();
		}

		private void ShowResults() {
				// Stars come from whole multiples of 120 points, and only for a won round. A score
				// of 250 gives 2 and so 1 star, 500 gives 4 and 2 stars, and 610 gives 5 and 3
				// stars; a lost round gets 0.
				int starCount = (int)Mathf.Floor((Game.instance.score/120));
				string nextLevelName;
				int prevHighScore;

				if(Game.gameWin){
					switch(starCount){
						case 5: maxStars = 3; break;
						case 4: maxStars = 2; break;
						case 3: maxStars = 2; break;
						case 2: maxStars = 1; break;
						case 1: maxStars = 1; break;
						default: maxStars = 0; break;
					}
				}
				else maxStars = 0;
				
				// Track numbers shown to the player are 1-based.
				contentPanel.transform.FindChild("LevelText").GetComponent<Text>().text = "TRACK " + (Game.level+1);
				
				nextLevelName = "Level" + (Game.level+2);
				if(Game.level+2 >= Game.instance.nbLevels){
					nextLevelName = "Level" + (Game.level+1);
				}
				// With at least one star the round counts as cleared, the restart button appears
				// and the resume button shows the forward icon. On the last level it shows the
				// restart icon instead, since there is no next level.
				if(maxStars > 0){
					contentPanel.transform.FindChild("PauseText").GetComponent<Text>().color = new Color(0.54f, 0.77f, 0.24f, 1f);
					contentPanel.transform.FindChild("PauseText").GetComponent<Text>().text = "CLEARED";
					restart.gameObject.SetActive(true);
					isCleared = true;
					if(Game.level < Game.instance.nbLevels-1){
						resumeButton.FindChild("Image").GetComponent<Image>().sprite = forwardButton;
					}
					else{
						resumeButton.FindChild("Image").GetComponent<Image>().sprite = restartButton;
					}
				}
				else{
					// A failed round hides the restart button and resume shows the restart icon,
					// matching OnResumePressed, which replays the level when isCleared is false.
					contentPanel.transform.FindChild("PauseText").GetComponent<Text>().color = new Color(0.93f, 0.11f, 0.14f, 1f);
					contentPanel.transform.FindChild("PauseText").GetComponent<Text>().text = "FAILED";
					resumeButton.FindChild("Image").GetComponent<Image>().sprite = restartButton;
					restart.gameObject.SetActive(false);
					isCleared = false;
				}


				// All three stars start dimmed to half alpha with their beam effects on. The
				// branches below light the earned stars at full alpha, hide the rest at alpha 0
				// and turn off the beams behind hidden stars.
				starsPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
				starsPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
				starsPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);

				beamSphereStar1.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar2.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar3.GetComponent<ParticleSystem>().enableEmission = true;
				if(maxStars > 2){
					starsPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
					starsPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
					starsPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
				}
				else if(maxStars > 1){
					starsPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
					starsPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
					starsPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
					beamSphereStar3.GetComponent<ParticleSystem>().enableEmission = false;
				}
				else if(maxStars > 0){
					starsPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(0.97f, 0.84f, 0.25f, 1f);
					starsPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
					starsPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
					beamSphereStar2.GetComponent<ParticleSystem>().enableEmission = false;
					beamSphereStar3.GetComponent<ParticleSystem>().enableEmission = false;
				}
				else if(maxStars == 0){
					beamSphereStar1.GetComponent<ParticleSystem>().enableEmission = false;
					beamSphereStar2.GetComponent<ParticleSystem>().enableEmission = false;
					beamSphereStar3.GetComponent<ParticleSystem>().enableEmission = false;
					starsPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
					starsPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
					starsPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
				}

				// Copies each beam sphere's emission flag onto its child effects, so it has to run
				// after the flags above are set.
				BeamSphereUpdate();
				
				//Show score earned and best score
				scoreText.transform.GetComponent<Text>().text = "SCORE: " + 0;
				// The score label starts at 0; after a one second wait, LaunchScoreCounter lets
				// FixedUpdate count it up.
				StartCoroutine(LaunchScoreCounter());
				
				// SavePlayerResults has already run, so the stored high score includes this run
				// and either branch shows the larger of the stored and current scores.
				prevHighScore = EncryptedPlayerPrefs.GetInt("highscore_" + Game.level, 0);
				if(Game.instance.score > prevHighScore){
					scoreBest.transform.GetComponent<Text>().text = "BEST: " + Game.instance.score;
				}
				else{
					scoreBest.transform.GetComponent<Text>().text = "BEST: " + prevHighScore;
				}
				
				//Show time earned and best time
				timeText.transform.GetComponent<Text>().text = "TIME: " + string.Format("{0:D1}:{1:D2}", 0, 0) + "mins";
				// A stored best time of 0 means there is no record. The current time is shown only
				// for a won round that is the first or a faster one; for example, 125.7 s shows as
				// 2:05.
				float prevTime = EncryptedPlayerPrefs.GetFloat("besttime_" + Game.level, 0f);
				int minutes = (int)prevTime / 60; 
				int seconds = (int)prevTime % 60;
				if(prevTime == 0f || Game.instance.time < prevTime){
					if(Game.gameWin){
						minutes = (int)Game.instance.time / 60; 
						seconds = (int)Game.instance.time % 60;
					}
				}
				timeBest.transform.GetComponent<Text>().text = "BEST: " + string.Format("{0:D1}:{1:D2}",minutes, seconds) + "mins";
				
				// The heart and bonus star icons are reset to half alpha; bonusPanel is found by
				// name as a sibling of heartsPanel.
				livesText.transform.GetComponent<Text>().text = Game.usedLivesInRound.ToString();
				heartsPanel.transform.FindChild("Heart1").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);
				heartsPanel.transform.FindChild("Heart2").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);
				heartsPanel.transform.FindChild("Heart3").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);

				Transform bonusPanel = heartsPanel.parent.FindChild("StarsPanel");
				bonusPanel.transform.FindChild("Star1").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);
				bonusPanel.transform.FindChild("Star2").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);
				bonusPanel.transform.FindChild("Star3").GetComponent<Image>().color = new Color(1f,1f,1f, 0.5f);

				if(isCleared == true) {
					// A cleared round logs an analytics event whose value is the 1-based track
					// number.
					Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT4, Game.level+1, "USD");
				}
		}

		/// <summary>
		/// Arms the FixedUpdate counters one second after ShowResults; maxTime truncates the round
		/// time to whole seconds.
		/// </summary>
		IEnumerator LaunchScoreCounter(){
			yield return new WaitForSeconds(1f);
			maxScore = Game.instance.score;
			maxTime = (int)Game.instance.time;
			actualScore = 0;
			actualTime = 0;
			previousTime = Time.time;
			count = true;
		}
		
		/// <summary>
		/// Each sphere's root particle system holds the on/off state, and its Stars, Stretch and
		/// Glow children are switched to match it.
		/// </summary>
		private void BeamSphereUpdate(){
			if(!beamSphereStar1.GetComponent<ParticleSystem>().enableEmission){
				beamSphereStar1.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar1.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar1.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = false;
			}
			else{
				beamSphereStar1.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar1.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar1.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = true;
			}
			if(!beamSphereStar2.GetComponent<ParticleSystem>().enableEmission){
				beamSphereStar2.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar2.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar2.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = false;
			}
			else{
				beamSphereStar2.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar2.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar2.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = true;
			}
			if(!beamSphereStar3.GetComponent<ParticleSystem>().enableEmission){
				beamSphereStar3.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar3.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = false;
				beamSphereStar3.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = false;
			}
			else{
				beamSphereStar3.FindChild("Stars").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar3.FindChild("Stretch").transform.GetComponent<ParticleSystem>().enableEmission = true;
				beamSphereStar3.FindChild("Glow").transform.GetComponent<ParticleSystem>().enableEmission = true;
			}
		}
		
		private void SavePlayerResults(){
			// Prevents saving twice while resultsAlreadySaved stays true; Show clears it again
			// after each save.
			if(!resultsAlreadySaved){
				resultsAlreadySaved = true;

				int prevHighScore = EncryptedPlayerPrefs.GetInt("highscore_" + Game.level, 0);
				bool scoreReplaced = false;
				// A new high score is stored, flushed to disk and submitted to the Google Play
				// leaderboard for this track.
				if(Game.instance.score > prevHighScore){
					scoreReplaced = true;
					EncryptedPlayerPrefs.SetInt("highscore_" + Game.level, Game.instance.score);
					PlayerPrefs.Save();
					string boardId = "com.garvivia.blitzracer_track_" + (Game.level+1).ToString();
					boardId = MenuManager.instance.droidLeaderboardIDs[Game.level];
					GooglePlayManager.instance.SubmitScoreById(boardId,Game.instance.score);
				}
				
				float prevTime = EncryptedPlayerPrefs.GetFloat("besttime_" + Game.level, 0f);
				scoreReplaced = false;
				// The best time is stored only for a won round, and only when it is faster or when
				// no time (0) is stored.
				if(Game.gameWin){
					if(Game.instance.time < prevTime || prevTime == 0f){
						scoreReplaced = true;
						EncryptedPlayerPrefs.SetFloat("besttime_" + Game.level, Game.instance.time);
						PlayerPrefs.Save();
					}
				}
				
				// Uses the same star rule as ShowResults, kept in a local that hides the maxStars
				// field.
				int starCount = (int)Mathf.Floor((Game.instance.score/120));
				int maxStars;
				if(Game.gameWin){
					switch(starCount){
						case 5: maxStars = 3; break;
						case 4: maxStars = 2; break;
						case 3: maxStars = 2; break;
						case 2: maxStars = 1; break;
						case 1: maxStars = 1; break;
						default: maxStars = 0; break;
					}
				}
				else{
					maxStars = 0;
				}
				// Stored stars are only ever raised, compared against the value read in Show.
				if(maxStars > prevStars){
					EncryptedPlayerPrefs.SetInt("stars_" + Game.level, maxStars);
					PlayerPrefs.Save();
				}

				// Earning any star on a track other than the last unlocks the next track index and
				// its achievement.
				if(maxStars > 0 && Game.level < Game.instance.nbLevels-1){
					EncryptedPlayerPrefs.SetInt("is_unlocked_track_" + (Game.level+1), 1);
					PlayerPrefs.Save();
			
					string leaderboard_Achivement_ID = MenuManager.instance.droidAchievementIDs[Game.level+1];    
		
					GooglePlayManager.Instance.UnlockAchievementById(leaderboard_Achivement_ID);
				}

				// show_rate holds a play-count threshold, default 20, and a negative value skips
				// this block. Once totalPlays reaches it, the next threshold is set from the
				// current count: with totalPlays 20 and value 20 the new value is 50, a value of
				// 50 adds 40, 90 adds 50, and any other value adds 60.
				int showRateValue = PlayerPrefs.GetInt("show_rate", 20);
				if((showRateValue >= 0 && MenuManager.totalPlays >= showRateValue)){
					int newValue = 0;
					if(showRateValue == 20){
						newValue = 30;
					}
					else if(showRateValue == 50){
						newValue = 40;
					}
					else if(showRateValue == 90){
						newValue = 50;
					}
					else{
						newValue = 60;
					}
					PlayerPrefs.SetInt("show_rate", MenuManager.totalPlays + newValue);
					PlayerPrefs.Save();
				}
				// Ads show when the play count from before this round's increment is a multiple of
				// showAdsAfterDeathCount; with a count of 3, plays 0, 3 and 6 show ads.
				if(!AdManager.instance.AdsDisabled){
					if(MenuManager.totalPlays % Game.instance.showAdsAfterDeathCount == 0){
						Debug.Log("SHOWING ADS at total plays:" + MenuManager.totalPlays);
						AdManager.instance.ShowAds();
					}
					else{
						Debug.Log("Show ads in " + (Game.instance.showAdsAfterDeathCount-(MenuManager.totalPlays % Game.instance.showAdsAfterDeathCount)) + "plays");
					}
				}
				// Incremented last, so the checks above see the count from before this round.
				MenuManager.totalPlays++;
			}
		}

		/// <summary>
		/// Restarts the current level with zero score and time, zone 1 as the next zone and the
		/// start position, then starts play.
		/// </summary>
		private void Retry(){
			Game.instance.score = 0;
			Game.instance.time = 0;
			Game.instance.player.playerRotation = 0f;
			Game.instance.player.nextZone = 1;
			Game.instance.InitializePlayerPosition();
			Game.instance.player.inputStarted = false;
			Game.showResults = false;
			Game.gameWin = false;
			Game.instance.started = false;
			Game.instance.Play();
		}

		/// <summary>
		/// Works like Retry, but moves on through ActivateNextLevel instead of resetting the player
		/// position here.
		/// </summary>
		private void NextLevel(){
			Game.instance.score = 0;
			Game.instance.time = 0f;
			Game.instance.ActivateNextLevel(false);
			Game.instance.player.inputStarted = false;
			Game.showResults = false;
			Game.instance.started = false;
			Game.gameWin = false;
			Game.instance.Play();
		}

		public void OnResumePressed() {
			Game.instance.StopEveryPlay ();
			gameObject.SetActive(false);
			if(GameObject.Find("TitleBar")) GameObject.Find("TitleBar").GetComponent<TitleBarScreen>().ToggleTitleBar(true);
			// Follows the same rule as the resume icon chosen in ShowResults: a cleared round that
			// is not on the last level advances, and anything else replays.
			if(isCleared && Game.level != (Game.instance.nbLevels-1)){
				//Continue to next level
				NextLevel();
			}
			else{
				//Replay this level
				Retry();
			}
		}
		
		/// <summary>
		/// Replays the current level whatever the result was.
		/// </summary>
		public void OnRestartPressed() {
			Game.instance.StopEveryPlay ();
			gameObject.SetActive(false);
			if(GameObject.Find("TitleBar")) GameObject.Find("TitleBar").GetComponent<TitleBarScreen>().ToggleTitleBar(true);
			Retry();
		}
		
		
		public void OnSettingsPressed() {
				GameObject.Find("Menus").transform.FindChild("Settings").gameObject.SetActive(true);
				StartCoroutine(GetComponent<Animation>().Play("SettingAnim", false, delegate() { Debug.Log("onComplete"); })); 
		}
		
		/// <summary>
		/// Records this screen as the one to return to before switching to the store.
		/// </summary>
		public void OnStorePressed(){
			MenuManager.instance.needToReturnToPrevScreen = true;
			MenuManager.instance.prevScreen = "ScoreMenu";
			MenuManager.instance.ShowScreen("Store");
		}
		
		/// <summary>
		/// Opens the leaderboard for the current track, using the same ID list that
		/// SavePlayerResults submits to.
		/// </summary>
		public void OnLeaderboardPressed(){
				SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(MenuManager.instance.droidLeaderboardIDs[Game.level]);
		}

		
		public void PlaySound(){
			if(!SfxManager.muted)
				click.Play();
		}
		
		/// <summary>
		/// Runs whenever this object is deactivated. It restores the music's minDistance from 1 to
		/// 2 and clears the once-per-showing flags, so the next showing replays its sounds and
		/// animation.
		/// </summary>
		void OnDisable(){
			MusicManager.instance.GetComponent<AudioSource>().minDistance = 2f;
			star1SoundPlayed = false;
			star2SoundPlayed = false;
			star3SoundPlayed = false;
			pauseTextSoundPlayed = false;
			scoreTextSoundPlayed = false;
			levelTextSoundPlayed = false;
			timeTextSoundPlayed = false;
			livesUsedSoundPlayed = false;
			animAlreadyPlayed = false;
			Game.closeScoreScreen = true;
		}
		
		void FixedUpdate () 
		{
			// Each step adds 10 once more than 0.01 s has passed, and reaching maxScore writes the
			// final value and hands over to the time counter. With a score of 30, the label reads
			// 10, 20, 30, 30.
			if(count && Time.time - previousTime > 0.01f){
				if(actualScore == maxScore){
					count = false;
					countTimeText = true;
				}
				else {
					actualScore += 10;
				}
				scoreText.transform.GetComponent<Text>().text="SCORE: " + actualScore;
				previousTime = Time.time;
			}
		
			if(countTimeText){
				// The time counter waits until the time label has slid to x ≤ 0, then counts one
				// second per step up to maxTime.
				if(timeText.transform.position.x <= 0f && Time.time - previousTime > 0.01f){
					if(actualTime == maxTime){
						countTimeText = false;
			
					}
					else {
						actualTime ++;	
					}
					int minutes = actualTime / 60; 
					int seconds = actualTime % 60;
					timeText.transform.GetComponent<Text>().text="TIME: " + string.Format("{0:D1}:{1:D2}", minutes, seconds) + "mins";
					previousTime = Time.time;
				}
			}
			
			// A visible star plays the impact sound once, when its animated scale reaches exactly
			// 1.
			if(starsPanel.transform.FindChild("Star1").GetComponent<Image>().color.a > 0f){
				if(starsPanel.transform.FindChild("Star1").transform.localScale.x == 1f && !star1SoundPlayed){
					star1SoundPlayed = true;
					scoreImpact.Play();
				}
			}
			if(starsPanel.transform.FindChild("Star2").GetComponent<Image>().color.a > 0f){
				if(starsPanel.transform.FindChild("Star2").transform.localScale.x == 1f && !star2SoundPlayed){
					star2SoundPlayed = true;
					scoreImpact.Play();
				}
			}
			if(starsPanel.transform.FindChild("Star3").GetComponent<Image>().color.a > 0f){
				if(starsPanel.transform.FindChild("Star3").transform.localScale.x == 1f && !star3SoundPlayed){
					star3SoundPlayed = true;
					scoreImpact.Play();
				}
			}
			// The result text plays its sound once its scale reaches 1; the maxStars field from
			// ShowResults picks the complete or the fail sound.
			if(contentPanel.transform.FindChild("PauseText").transform.localScale.x >= 1f && !pauseTextSoundPlayed){
				pauseTextSoundPlayed = true;
				if(maxStars > 0){
					completeSound.Play();
				}
				else{
					failSound.Play();
				}
			}
		}
	
	/// <summary>
	/// Plays the slide sound for the level, score, time and lives labels in that order as each one
	/// moves in. Each label waits for the previous label's flag and for the slide sound to finish.
	/// </summary>
	void Update(){
		if(levelText.position.x >= -80f && !levelTextSoundPlayed){
			levelTextSoundPlayed = true;
			slideSound.Play();
		}
		else if(scoreText.position.x >= -5f && !scoreTextSoundPlayed && !slideSound.isPlaying && levelTextSoundPlayed){
			scoreTextSoundPlayed = true;
			slideSound.Play();
		}
		else if(timeText.position.x >= -5f && !timeTextSoundPlayed && !slideSound.isPlaying && scoreTextSoundPlayed){
			timeTextSoundPlayed = true;
			slideSound.Play();
		}
		else if(livesUsed.position.x >= -5f && !livesUsedSoundPlayed && !slideSound.isPlaying && timeTextSoundPlayed){
			livesUsedSoundPlayed = true;
			slideSound.Play();
		}
	}
}
