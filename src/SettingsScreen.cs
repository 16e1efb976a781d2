/*
 * Runs the settings panel, which can open over the home, pause or score menu. While open it hides
 * that menu's Settings button and the buttons beside it, and OnSettingsPressed shows them again
 * and closes the panel. The music and sound toggles flip the static mute flags and swap the button
 * icons. Restoring purchases shows a wait screen and asks StoreManager to restore. Success and
 * failure callbacks, subscribed only while the panel is enabled, set the persisted flag and the
 * restore button. A ten-second timeout in Update covers the case where neither callback arrives.
 * Level unlocks gathered during a restore are applied when the panel is disabled.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsScreen : MenuScreen
{
	/// <summary>
	/// Icon sprites put on the "Image" child of musicButton and soundButton to show the current
	/// mute state.
	/// </summary>
	public Sprite	soundOff;
	public Sprite	soundOn;
	public Sprite	musicOn;
	public Sprite	musicOff;
	public Transform musicButton;
	public Transform soundButton;

	/// <summary>
	/// Panel holding the host menu's Settings button. Update finds it, and OnSettingsPressed needs
	/// it, so that method relies on Update having run at least once.
	/// </summary>
	Transform contentPanelTransform;

	public Transform restoreIAPButton;
	/// <summary>
	/// Set once a restore result popup has been shown. It keeps a second popup from appearing, and
	/// it tells Update to hide the wait screen.
	/// </summary>
	bool popupShowed = false;
	public Transform waitScreenTransform;
	public Transform HomeScreenTransform;

	public AudioSource click;

	/// <summary>
	/// True until Update has found a host menu. OnSettingsPressed sets it back so the search runs
	/// again on the next open.
	/// </summary>
	bool updateScreen = true;

	/// <summary>
	/// Time.time when the restore was requested. A value of 0 means no restore is pending.
	/// </summary>
	float waitScreenStartingTime;

	// Use this for initialization
	public void Start()
	{
		// Created here, and not at declaration, so OnDisable can read its Count.
		restoredLevels = new List<int>();

		if( MusicManager.muted )
		{
			musicButton.FindChild( "Image" ).GetComponent<Image>().sprite = musicOff;
		}
		else
		{
			musicButton.FindChild( "Image" ).GetComponent<Image>().sprite = musicOn;
		}

		if( SfxManager.muted )
		{
			soundButton.FindChild( "Image" ).GetComponent<Image>().sprite = soundOff;
		}
		else
		{
			soundButton.FindChild( "Image" ).GetComponent<Image>().sprite = soundOn;
		}

		// The restore button stays disabled while "restored_purchases" is 1. It is enabled again
		// only by a failure or a timeout.
		if( EncryptedPlayerPrefs.GetInt( "restored_purchases", 0 ) == 1 )
		{
			restoreIAPButton.gameObject.GetComponent< Button >().interactable = false;
		}
		else
		{
			restoreIAPButton.gameObject.GetComponent< Button >().interactable = true;
		}
	}

	public void Update()
	{
		// Checks the menus in order Home, PauseMenu, ScoreMenu, and the first active one wins. If
		// none is found, the search repeats every frame.
		if( updateScreen )
		{
			if( GameObject.Find( "Home" ) )
			{
				Transform contentTransform = GameObject.Find( "Home" ).transform.FindChild( "HomeContentCanvas" ).transform.FindChild( "HomeContentPanel" ).transform;
				contentPanelTransform = contentTransform.FindChild( "Panel" ).transform;
				contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( false );
				updateScreen = false;
			}
			else if( GameObject.Find( "PauseMenu" ) )
			{
				Transform contentTransform = GameObject.Find( "PauseMenu" ).transform.FindChild( "MainPanel" ).transform;
				contentPanelTransform = contentTransform.FindChild( "ContentPanel" ).transform;
				contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( false );
				updateScreen = false;
			}
			else if( GameObject.Find( "ScoreMenu" ) )
			{
				Transform contentTransform = GameObject.Find( "ScoreMenu" ).transform.FindChild( "MainPanel" ).transform;
				contentPanelTransform = contentTransform.FindChild( "ContentPanel" ).transform.FindChild( "ScoreButtons" ).transform;
				contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( false );
				contentPanelTransform.FindChild( "Replays" ).gameObject.SetActive( false );
				// On a win, the score menu's Restart button is hidden as well. OnSettingsPressed
				// shows it again only if gameWin is still true.
				if( Game.gameWin )
				{
					contentPanelTransform.FindChild( "Restart" ).gameObject.SetActive( false );
				}
				updateScreen = false;
			}
		}
		
		// A callback has already shown its popup, so the wait screen is dismissed here and the
		// popup flag is cleared.
		if( popupShowed && waitScreenTransform.gameObject.activeInHierarchy )
		{
			waitScreenTransform.gameObject.SetActive( false );
			popupShowed = false;
		}
		else if( ( Time.time - waitScreenStartingTime ) > 10.0f && waitScreenStartingTime > 1.0f && waitScreenTransform.gameObject.activeInHierarchy )
		{
			// Timeout path, reached more than 10 s after the press. For example, a press at
			// Time.time 30 is closed on the first frame after 40. The restore flag is reset so the
			// user can retry.
			waitScreenTransform.gameObject.SetActive( false );
			waitScreenStartingTime = 0;
			EncryptedPlayerPrefs.SetInt( "restored_purchases", 0 );
			restoreIAPButton.gameObject.GetComponent< Button >().interactable = true;
			AndroidMessage.Create( "Restore purchases", "Restore failed. Check your connection" );
		}
	}

	/// <summary>
	/// Every branch re-shows the buttons hidden in Update, using the contentPanelTransform found
	/// there.
	/// </summary>
	public void OnSettingsPressed()
	{
		if( GameObject.Find( "Home" ) )
		{
			contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( true );
		}
		else if( GameObject.Find( "PauseMenu" ) )
		{
			contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( true );
		}
		else if( GameObject.Find( "ScoreMenu" ) )
		{
			contentPanelTransform.FindChild( "Settings" ).gameObject.SetActive( true );
			contentPanelTransform.FindChild( "Replays" ).gameObject.SetActive( true );
			if( Game.gameWin )
			{
				contentPanelTransform.FindChild( "Restart" ).gameObject.SetActive( true );
			}
		}

		updateScreen = true;
		// Disabling the panel triggers OnDisable, which unsubscribes and applies any restored
		// level unlocks.
		gameObject.SetActive( false );
	}

	public void OnRestoreIAPPressed()
	{
		waitScreenTransform.gameObject.SetActive( true );
		waitScreenStartingTime = Time.time;
		StoreManager.instance.RestorePurchases();
		// The button stays disabled until a callback or the timeout decides the outcome.
		restoreIAPButton.gameObject.GetComponent< Button >().interactable = false;

	}

	public void OnMusicPressed()
	{
		if( MusicManager.muted )
		{
			MusicManager.muted = false;
			musicButton.FindChild( "Image" ).GetComponent<Image>().sprite = musicOn;
		}
		else
		{
			MusicManager.muted = true;
			musicButton.FindChild( "Image" ).GetComponent<Image>().sprite = musicOff;
		}
	}

	public void OnSoundPressed()
	{
		if( SfxManager.muted )
		{
			SfxManager.muted = false;
			soundButton.FindChild( "Image" ).GetComponent<Image>().sprite = soundOn;
		}
		else
		{
			SfxManager.muted = true;
			soundButton.FindChild( "Image" ).GetComponent<Image>().sprite = soundOff;
		}
	}

	/// <summary>
	/// The restore callbacks are subscribed only while the panel is active. OnDisable removes them,
	/// so results arriving after close are not handled here.
	/// </summary>
	void OnEnable()
	{
		StoreManager.instance.onRestorePurchasesSuccess += this.OnRestorePurchasesSuccess;
		StoreManager.instance.onRestorePurchasesFailed += this.OnRestorePurchasesFailed;

		MenuManager.instance.ga.LogScreen( "Settings" );
	}

	void OnDisable()
	{
		StoreManager.instance.onRestorePurchasesSuccess -= this.OnRestorePurchasesSuccess;
		StoreManager.instance.onRestorePurchasesFailed -= this.OnRestorePurchasesFailed;

		if( restoredLevels.Count > 0 )
		{
			// Sorts in descending order so the first element is the highest level. For example,
			// restored 3 and 7 become [7, 3], and the loop sets is_unlocked_track_0 through
			// is_unlocked_track_6.
			restoredLevels.Sort( ( x, y ) => y.CompareTo( x ) );
			for( int i = 0; i < restoredLevels[0]; ++i )
			{
				EncryptedPlayerPrefs.SetInt( "is_unlocked_track_" + i, 1);
			}
			PlayerPrefs.Save();
			HomeScreenTransform.gameObject.SendMessage("LevelInformationsUpdate");
		}
	}

	/// <summary>
	/// May be called once per restored product. Each call records its own product, but the popup
	/// and event are sent only once while popupShowed is set.
	/// </summary>
	void OnRestorePurchasesSuccess( string productName )
	{
		Debug.Log( "HomeScreen - Restore Purchases was Successful!" );
		Debug.Log( "**********************************************" );
		Debug.Log( "HomeScreen - Restored Purchase: " + productName );
		if( productName == "unlimited_lives" )
		{
			EncryptedPlayerPrefs.SetInt( "unlimited_lives", 1 );
			PlayerPrefs.Save();
		}
		else if( productName == "remove_ads" )
		{
			AdManager.instance.AdsDisabled = true;
			EncryptedPlayerPrefs.SetInt( "removed_ads", 1 );
			PlayerPrefs.Save();
		}
		else if( productName == "unlimited_lives_remove_ads" )
		{
			AdManager.instance.AdsDisabled = true;
			EncryptedPlayerPrefs.SetInt( "removed_ads", 1 );
			EncryptedPlayerPrefs.SetInt( "unlimited_lives", 1 );
			PlayerPrefs.Save();
		}
		else if( productName.Contains( "unlocklevel" ) )
		{
			// A name such as "unlocklevel_5" splits into ["unlocklevel", "5"], and 5 is kept. The
			// second segment must parse as an integer.
			string[] temp = productName.Split( '_' );
			restoredLevels.Add( Convert.ToInt32( temp[ 1 ] ) );
		}

		if( !popupShowed )
		{
			AndroidMessage.Create( "Restore Success", "Your purchases have been restored." );
			MenuManager.instance.ga.LogEvent(
				new EventHitBuilder().SetEventCategory( "in_app_purchase" )
					.SetEventAction( "restore_success")
					);
			popupShowed = true;
		}

		// Marks purchases as restored, which keeps the restore button disabled across sessions
		// according to Start.
		EncryptedPlayerPrefs.SetInt( "restored_purchases", 1 );
		restoreIAPButton.gameObject.GetComponent< Button >().interactable = false;
	}

	void OnRestorePurchasesFailed()
	{
		Debug.Log( "HomeScreen - Restore Purchases Failed!!!!" );
		if( !popupShowed )
		{
			AndroidMessage.Create( "Restore Failed", "Restore failed." );
			MenuManager.instance.ga.LogEvent(
				new EventHitBuilder().SetEventCategory( "in_app_purchase" )
					.SetEventAction( "restore_failed" ) );
			popupShowed = true;
		}

		EncryptedPlayerPrefs.SetInt( "restored_purchases", 0 );
		restoreIAPButton.gameObject.GetComponent< Button >().interactable = true;
	}

	public void PlaySonud()
	{
		if( !SfxManager.muted )
		{
			click.Play();
		}
	}

	/// <summary>
	/// Level numbers from restored "unlocklevel" products. Only the largest one matters when
	/// OnDisable applies them.
	/// </summary>
	private List< int > restoredLevels;
}
