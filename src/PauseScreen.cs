using UnityEngine;

public class PauseScreen : MenuScreen {
	public static PauseScreen instance;

	public Transform resumeButton;	// reference to the pause screen's reference button, used to initialize click and swipe events
	public Sprite pauseImageButton;
	public AudioSource click;			// audio source for playing pause menu's click sound

	private void Awake() {
		instance = this;
	}

	// Pause everything
	private void OnEnable() {
		Everyplay.PauseRecording();
		Game.gameOnPause = true;
		// GA - Log this screen
		MenuManager.instance.ga.LogScreen("Pause");
	}

	// Resume everything
	private void OnDisable() {
		Everyplay.ResumeRecording();
		Game.gameOnPause = false;
	}

	// Return to the game
	public void OnResumePressed() {
		gameObject.SetActive(false);
		Game.IsPlaying = true;

		if(!Game.instance.gameOver) {
			Time.timeScale = 1f;
			Everyplay.ResumeRecording();	// resume video recording for Everyplay

			// require a tap/slide/swipe to restart game since we're resuming it ourselves here
			Game.instance.player.inputStarted = false;

			if(GameObject.Find("TitleBar")) {
				ChangeIconOnTitleBar();
			}
		}
	}

	void ChangeIconOnTitleBar() {
		Transform title = GameObject.Find("TitleBar").transform.FindChild("MainPanel");
		Transform contentPanel = title.transform.FindChild("ContentPanel").transform;
		Transform pauseButton = contentPanel.FindChild("PauseButton").transform;
		Transform image = pauseButton.transform.FindChild("Image");
		//UI Image Button
		image.GetComponent<UnityEngine.UI.Image>().sprite = pauseImageButton;

	}

	// Return to the home menu
	public void OnHomeMenuPressed() {
		Game.closePauseScreen = true;
		gameObject.SetActive(false);

		if(GameObject.Find("TitleBar")) {
			ChangeIconOnTitleBar();
			GameObject.Find("TitleBar").gameObject.SetActive(false);
		}

		Time.timeScale = 1f;	// resume timer
		Game.instance.StopEveryPlay();	// in case EveryPlay is recording already

		// reset states
		Game.instance.player.zoneGroup = 0;
		Game.usedLivesInRound = 0;
		Game.instance.player.playerRotation = 0f;
		Game.dontUseSpeeder = true; // prevent speeder from spawning
		Game.instance.InitLevel();	// reinitialize level states
		Game.instance.InitializePlayerPosition();	// reset player position
		Game.instance.reloadHomeScreen = true;	// reset homescreen player position state, since this isn't a state kept by the singleton
		Game.instance.started = false;	// start a new game when home button is pressed

		MenuManager.instance.ShowScreen("Home");	// show home screen

		GameObject.Find("Home").GetComponent("HomeScreen").SendMessage("DisableNavigationButtons");
	}

	public void OnLeaderboardPressed() {
		SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(MenuManager.instance.droidLeaderboardIDs[Game.level]);
	}

	public void OnMoreGamesPressed() {
		AdManager.instance.ShowMoreApps();
	}

	public void OnSettingsPressed(){
		GameObject.Find("Menus").transform.FindChild("Settings").gameObject.SetActive(true);
		// smooth transition from the pause menu to the settings menu
		StartCoroutine(GetComponent<Animation>().Play("SettingAnim", false, delegate {
			Debug.Log("onComplete");
		}));
	}

	public void OnStorePressed() {
		MenuManager.instance.needToReturnToPrevScreen = true;
		MenuManager.instance.prevScreen = "PauseMenu";
		MenuManager.instance.ShowScreen("Store");
	}

	public void PlaySound() {
		if(!SfxManager.muted) {
			click.Play();
		}
	}
}
