/*
 * Runs the screen offered when the player can continue. Show resets a ten-step countdown and sets
 * the heart icon and the lives label from the stored lives counts. FixedUpdate ticks the countdown
 * once per second and sets Game.instance.gameOver when it runs out. Watching a rewarded video
 * pauses the countdown and mutes sound, and the callback either grants a life or raises an alert
 * popup. Closing the alert is what resumes the countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraLifeScreen : MenuScreen
{
	public Text textNBLifes;
	public Image heartBtnImage;
	public AudioSource click;
	private float lastTime;
	public float countDownDuration = 60;
	private bool isCountdownPaused;
	private bool messageSent;
	private bool failMessageSent;
	private int countDown;
	public Sprite img25Lives;
	public Sprite img75Lives;
	public Sprite img150Lives;
	public Sprite img300Lives;
	public Sprite imgUnlimitedLives;
    public Transform heartIconTransform;
    public Transform bottomRight;
    public Transform bottomLeft;
	public GameObject alertPopup;
	public Text counterText;
	public Transform watchVideoButton;

	void OnDisable() {
		messageSent = false;
		failMessageSent = false;
	}

	public override void Show(){
		base.Show();
		MenuManager.instance.ga.LogScreen("Use A Life");
		isCountdownPaused = false;
        countDown = 10;
		counterText.text = countDown.ToString ();
		// Because of -1, the first FixedUpdate tick fires at once, since Time.time minus -1 is
		// always at least 1.
		lastTime = -1;

		MusicManager.instance.GetComponent<AudioSource> ().minDistance = 1;	// Reset to make sure the music can continue
		int livesCount = EncryptedPlayerPrefs.GetInt ("Lives", 0);
		// The icon tier is chosen by thresholds; 100 lives, for example, shows img75Lives.
		if (livesCount >= 300) {
			heartIconTransform.GetComponent<Image>().sprite = img300Lives;
		} else if ( livesCount >= 150 ) {
			heartIconTransform.GetComponent<Image>().sprite = img150Lives;
		} else if ( livesCount >= 75 ) {
			heartIconTransform.GetComponent<Image>().sprite = img75Lives;
		} else {
			heartIconTransform.GetComponent<Image>().sprite = img25Lives;
		}

        // An unlimited_lives value other than 0 replaces both the count text and the tier icon
        // chosen above.
        if (EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 0)
        {
            textNBLifes.text = "x " + EncryptedPlayerPrefs.GetInt("Lives", 0).ToString();
        }
        else
        {
            textNBLifes.text = "x Unlimited";
            heartIconTransform.GetComponent<Image>().sprite = imgUnlimitedLives;
        }

        if (bottomRight.gameObject.activeInHierarchy)
        {
            bottomRight.gameObject.SetActive(false);
            bottomLeft.gameObject.SetActive(false);
        }
	}

	void FixedUpdate ()
	{
		if ( ! isCountdownPaused) {
			// Trace: the ticks show 10 down to 0, and on the tick that shows 0 the counter becomes
			// -1 and gameOver is set in the same call. After that the outer check stops further
			// ticks, so gameOver is set only once.
			if ( countDown > -1 ) {	// Continue counting down
				float t = Time.time - lastTime;
				// FixedUpdate steps in fixed intervals, so each tick lands at the first step at
				// least one second after the last one.
				if ( t >= 1.0 ) {
					lastTime = Time.time;
					counterText.text = countDown.ToString();
					countDown --;
				}
				if (countDown == -1) {
					Game.instance.gameOver = true;
				}
			}
		}
	}

	public void OnClosePopupPressed() {
		alertPopup.SetActive(false);
		// The countdown resumes only here after a failed video, because ShowNoVideoAlert leaves it
		// paused.
		isCountdownPaused = false;
	}

	public void OnTapToUseLifePressed(){
		click.Play ();
		// A positive stored Lives count or an unlimited flag of 1 leads to RespawnScreen; any
		// other case calls ResumePlay.
		if (EncryptedPlayerPrefs.GetInt("Lives", 0) > 0 || EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 1) {
			MenuManager.instance.ShowScreen ("RespawnScreen");
		} else {
			Game.instance.ResumePlay ();
		}
	}

	public void OnTapEndGame(){
		click.Play ();
		Game.instance.gameOver = true;
	}

	public void OnWatchVideoPressed(){
		// The countdown is paused before the video so that gameOver cannot fire while the ad is
		// playing.
		isCountdownPaused = true;
		click.Play ();
		// Call fiksu event
		Fiksu.UploadPurchase(Fiksu.FiksuPurchaseEvent.EVENT3, 0, "USD");
		MuteAllSounds ();
		AdManager.instance.ShowRewardedVideo (DidCompleteRewardedVideo);
	}

	void DidCompleteRewardedVideo(bool success, double reward){
		Debug.Log ("ExtralifeScreen - [WATCHVIDEO] VIDEO COMPLETED " + ( success ? "success" : "failed"));
		if ( success ) {
			Game.instance.player.numLives ++;
			// The new count is written through EncryptedPlayerPrefs so that it gets a matching
			// checksum, and then PlayerPrefs.Save flushes it to disk at once.
			EncryptedPlayerPrefs.SetInt("Lives", Game.instance.player.numLives);
			PlayerPrefs.Save();
			MenuManager.instance.ga.LogEvent (new EventHitBuilder ().SetEventCategory ("watch_video").SetEventAction ("free_extralife_delivered"));
			MenuManager.instance.ShowScreen ("RespawnScreen");
		} else {
			ShowNoVideoAlert();
		}
		// Sound is restored on both the success and the failure path.
		BringBackThaNoise ();
	}

	void ShowNoVideoAlert(){
		isCountdownPaused = true;
		alertPopup.SetActive(true);
	}

	void MuteAllSounds(){
		MusicManager.muted = true;
		SfxManager.muted = true;
	}
	void BringBackThaNoise(){
		MusicManager.muted = false;
		SfxManager.muted = false;
	}
}
