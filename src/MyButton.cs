using System;
using UnityEngine;

public class MyButton : BaseClass {

	private Sprite normalState;
	public Sprite overState;
	[System.Serializable]
	public class ActionInfo {
		public Actions action;
		public string parameter;
		[HideInInspector]
		public bool ios = true;
		[HideInInspector]
		public bool android = true;
		[HideInInspector]
		public bool web = true;
	}

	public ActionInfo[] actions = new ActionInfo[1];
	public bool isCheckBox;
	public GameObject check;
	public AudioSource click;
	public ButtonHandler buttonHandler;
	public bool useShortcut;
	public KeyCode shortcut = KeyCode.Escape;
	private Color normalColor = Color.white;
	public Color overColor = Color.white;

	public Sprite[] giftSprites;

	void Awake () {
			
		normalState = sc.sprite;
		normalColor = sc.color;
	}

	void OnEnable () {
		if (isCheckBox) {
			for (int a = 0; a < actions.Length; a++) {
				if (actions[a].action == Actions.MUTE_MUSIC) {
					check.SetActive (!MusicManager.muted);
				}
				if (actions[a].action == Actions.MUTE_SFX) {
					check.SetActive (!SfxManager.muted);
				}
			}
		}
	}

	void OnMouseOver () {

		if (overState != null) {
			sc.sprite = overState;
		}

		if (overColor != normalColor) {
			sc.color = overColor;
		}

		if (buttonHandler != null) {
			buttonHandler.HandleOver (actions[0]);
		}
	}

	void OnMouseExit () {

		if (normalState != null) {
			sc.sprite = normalState;
		}

		if (overColor != normalColor) {
			sc.color = normalColor;
		}

		if (buttonHandler != null) {
			buttonHandler.HandleOut (actions[0]);
		}
	}

	void Update () {
		if (actions[0].action == Actions.GIFT) {
			if (GiftizBinding.giftizButtonState == GiftizBinding.GiftizButtonState.NoEvent) {
				sc.enabled = false;
				bcc2d.enabled = false;
			} else {
				sc.enabled = true;
				bcc2d.enabled = true;
				if (GiftizBinding.giftizButtonState == GiftizBinding.GiftizButtonState.EventNotStarted) {
					sc.sprite = giftSprites[0];
				} else if (GiftizBinding.giftizButtonState == GiftizBinding.GiftizButtonState.EventInProgress) {
					sc.sprite = giftSprites[1];
				} else if (GiftizBinding.giftizButtonState == GiftizBinding.GiftizButtonState.EventEnded) {
					sc.sprite = giftSprites[2];
				}
			}
		}
		if (actions[0].action == Actions.PREV_LEVEL) {
			if (Game.level == 0) {
				sc.color = new Color(sc.color.r, sc.color.g, sc.color.b, 0.2f);
				cc2d.enabled = false;
			} else {
				sc.color = new Color(sc.color.r, sc.color.g, sc.color.b, 1f);
				cc2d.enabled = true;
			}
		}
		if (actions[0].action == Actions.NEXT_LEVEL) {
			if (Game.level == LevelManager.levels.Length - 1) {
				sc.color = new Color(sc.color.r, sc.color.g, sc.color.b, 0.2f);
				cc2d.enabled = false;
			} else {
				sc.color = new Color(sc.color.r, sc.color.g, sc.color.b, 1f);
				cc2d.enabled = true;
			}
		}
		if (actions[0].action == Actions.REMOVE_ADS) {
			if (MenuManager.adsDisabledReal) {
				gc.SetActive (false);
			}
		}

		if (actions[0].action == Actions.RESTORE) {
			if (MenuManager.adsDisabledReal) {
				gc.SetActive (false);
			}
		}
		if (!Input.GetMouseButton(0) && !Application.isEditor) {
			if (sc.sprite == overState && normalState != null) {
				sc.sprite = normalState;
			}
			if (sc.color == overColor && overColor != normalColor) {
				sc.color = normalColor;
			}
		}

		if (useShortcut) {
			if (Input.GetKeyUp (shortcut)) {
				OnMouseUpAsButton ();
			}
		}
	}

	void OnMouseUpAsButton () {
		OnMouseExit ();
		if (isCheckBox) {
			check.SetActive (!check.activeSelf);
		}
		for (int a = 0; a < actions.Length; a++) {
			bool execute = false;
			if (actions[a].ios) {
				#if UNITY_EDITOR || UNITY_IPHONE
				execute = true;
				#endif

			}
			if (actions[a].android) {
				#if UNITY_EDITOR || UNITY_ANDROID
				execute = true;
				#endif
			}
			if (actions[a].web) {
			}
			if (execute) {
				if (buttonHandler != null) {
					if (buttonHandler.Handle (actions[a])) {
						continue;
					}
				}
				click.Play();
				Execute (actions[a].action, actions[a].parameter);
			}
		}
	}

	public enum Actions {
		GOTO,
		PLAY,
		PAUSE,
		QUIT,
		RESUME,
		LEADERBOARDS_ACHIEVEMENTS,
		LEADERBOARDS,
		ACHIEVEMENTS,
		RATE,
		SHARE_SCORE_FB,
		SHARE_SCORE_TW,
		REMOVE_ADS,
		EVERYPLAY_OPEN,
		EVERYPLAY_VIDEO,
		MORE_GAMES,
		BACK,
		RESTORE,
		MUTE_MUSIC,
		MUTE_SFX,
		GIFT,
		NEXT_LEVEL,
		PREV_LEVEL,
		LEADERBOARD,
		QUIT_GAME
	}

	private void Execute (Actions action, string param) {
		if (action == Actions.GOTO) {
			MenuManager.instance.ShowScreen (param);
		}
		if (action == Actions.PLAY) {
			Game.instance.Play ();
		}
		if (action == Actions.PAUSE) {
			MenuManager.instance.pauseMenu.Show ();
		}
		if (action == Actions.RESUME) {
			MenuManager.instance.pauseMenu.Hide ();
		}
		if (action == Actions.QUIT) {
			Time.timeScale = 1f;
			MenuManager.instance.Reload ();
		}
		if (action == Actions.LEADERBOARDS_ACHIEVEMENTS) {
			#if UNITY_ANDROID
			SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
			#endif
		}
		if (action == Actions.LEADERBOARDS) {
			#if UNITY_ANDROID
			if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				SA_Singleton<GooglePlayManager>.instance.showLeaderBoard (MenuManager.instance.droidLeaderboard);
			} else {
				SA_Singleton<GooglePlayConnection>.instance.connect ();
			}
			#endif
		}
		if (action == Actions.LEADERBOARD) {
			#if UNITY_ANDROID
			if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				SA_Singleton<GooglePlayManager>.instance.showLeaderBoard (MenuManager.instance.droidLeaderboard + "_" + (Game.level + 1));
			} else {
				SA_Singleton<GooglePlayConnection>.instance.connect ();
			}
			#endif
		}
		if (action == Actions.ACHIEVEMENTS) {
			#if UNITY_ANDROID
			SA_Singleton<GooglePlayManager>.instance.showAchievementsUI();
			#endif
		}
		if (action == Actions.RATE) {
			#if UNITY_ANDROID
			Application.OpenURL("https://play.google.com/store/apps/details?id="+MenuManager.instance.droidAppId);
			#endif
		}
		if (action == Actions.SHARE_SCORE_FB) {
			AndroidSocialGate.StartShareIntent("I just scored " + Game.instance.score +" in "+ MenuManager.instance.gameName + (MenuManager.instance.droidHashtagsTwitter == string.Empty ? string.Empty : " " + MenuManager.instance.droidHashtagsTwitter), "https://play.google.com/store/apps/details?id="+MenuManager.instance.droidAppId, MenuManager.instance.droidShareTexture, "facebook.katana");
		}
		if (action == Actions.SHARE_SCORE_TW) {
			AndroidSocialGate.StartShareIntent("", "I just scored " + Game.instance.score +" in "+ MenuManager.instance.gameName + (MenuManager.instance.droidHashtagsTwitter == string.Empty ? string.Empty : " " + MenuManager.instance.droidHashtagsTwitter) + " https://play.google.com/store/apps/details?id="+MenuManager.instance.droidAppId, MenuManager.instance.droidShareTexture, "twi");
		}
		if (action == Actions.REMOVE_ADS) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(MenuManager.instance.droidProducts[0]);
		}
		if (action == Actions.EVERYPLAY_OPEN) {
			Everyplay.Show();
		}
		if (action == Actions.EVERYPLAY_VIDEO) {
			Everyplay.PlayLastRecording();
		}
		if (action == Actions.BACK) {
			MenuManager.instance.Back();
		}
		if (action == Actions.RESTORE) {
		}

		if (action == Actions.MUTE_MUSIC) {
			MusicManager.muted = !check.activeSelf;
		}
		if (action == Actions.MUTE_SFX) {
			SfxManager.muted = !check.activeSelf;
		}
		if (action == Actions.GIFT) {
			GiftizBinding.buttonClicked ();
		}
		if (action == Actions.PREV_LEVEL) {
			Game.level--;
		}
		if (action == Actions.NEXT_LEVEL) {
			Game.level++;
		}
		if (action == Actions.MORE_GAMES) {
			Debug.Log ("MORE GAMES");
			AdManager.instance.ShowMoreApps ();
		}
		if (action == Actions.QUIT_GAME) {
			AndroidDialog dia = AndroidDialog.Create ("Quit game?", "Are you sure you want to quit?", "Yes", "No");
			dia.addEventListener("complete", OnDialog);
		}
	}

	private void OnDialog(CEvent e){
		
		(e.dispatcher as AndroidDialog).removeEventListener("complete", OnDialog);
		
		if ((int)e.data == 0) {
			Application.Quit ();
		}
	}


	void DoFBPost () {
		FB.Feed(
			linkCaption:"",
			linkName:"Got Dumped",
			link:"https://play.google.com/store/apps/details?id="+MenuManager.instance.droidAppId,
			picture:"https://files.example/GotDumped/share.png",
			mediaSource:"",
			actionName:"",
			actionLink:"",
			reference:"",
			properties:null,
			callback:null,
			linkDescription:"I just scored " + Game.instance.score +" in "+ MenuManager.instance.gameName + (MenuManager.instance.droidHashtagsTwitter == string.Empty ? string.Empty : " " + MenuManager.instance.droidHashtagsTwitter)
			);
	}
}
