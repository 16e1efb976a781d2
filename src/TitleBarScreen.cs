/*
 * Drives the in-game title bar: each frame it shows score, elapsed time and lives, and it toggles
 * pause by freezing Time.timeScale and showing the pause menu. ToggleTitleBar rearranges the heart
 * and lives counter around an optional pause button. Both it and the pause handler hide the
 * BottomRight and BottomLeft panels under contentPanel. Game.instance must exist while the bar
 * updates.
 */
using UnityEngine;
using UnityEngine.UI;

public class TitleBarScreen : MenuScreen {
	public Transform scoreText;
	public Transform nbLivesText;
	public Transform timeText;
	public Transform contentPanel;
	public Transform extralifeScreen;
	public Transform scoreScreen;
	public Transform pauseButton;
	public AudioSource click;
	public Sprite pauseImageButton;
	public Sprite playImageButton;
	void Update() {
		// Stops refreshing while the extra-life screen or the score screen is up, so the values
		// shown there stay frozen.
		if (extralifeScreen.gameObject.activeInHierarchy == false && scoreScreen.gameObject.activeSelf == false) {
			scoreText.transform.GetComponent<Text>().text = Game.instance.score.ToString();
			
			//Timetext
			int min = (int)Game.instance.time / 60;
			// The float time is truncated before dividing, so 125.7 seconds gives min 2 and secs
			// 5, shown as 2:05.
			int secs = (int)Game.instance.time % 60;
			timeText.transform.GetComponent<Text>().text = string.Format("{0:D1}:{1:D2}", min, secs);
		
			UpdateLives();
        }
	}

	public void UpdateLives(){
		// A stored unlimited_lives flag of 1 replaces the count with Unl.; any other value shows
		// the player's remaining lives.
		if ( EncryptedPlayerPrefs.GetInt("unlimited_lives", 0) == 1){
			nbLivesText.transform.GetComponent<Text>().text = "Unl.";
		}else {
			nbLivesText.transform.GetComponent<Text>().text = Game.instance.player.numLives.ToString();
		}
	}

	public void OnPausePressed() {
		Transform pauseMenu = GameObject.Find("Menus").transform.FindChild("PauseMenu").transform;
		// Game is paused
		if (GameObject.Find("PauseMenu")) {
			pauseMenu.gameObject.SetActive(false);
			pauseButton.transform.FindChild("Image").GetComponent<Image>().sprite = pauseImageButton;
			Time.timeScale = 1;
			Game.IsPlaying = true;
		} 
		// Game is played
		else {
			Time.timeScale = 0;
			Game.IsPlaying = false;
			pauseMenu.gameObject.SetActive(true);
			pauseButton.transform.FindChild("Image").GetComponent<Image>().sprite = playImageButton;
			
			Transform mainPanel = pauseMenu.FindChild("MainPanel").transform;
			Transform contentPanel = mainPanel.FindChild("ContentPanel").transform;
			
			// Game.level is zero-based, so level 0 shows TRACK 1.
			contentPanel.FindChild("LevelText").GetComponent<Text>().text = "TRACK " + (Game.level + 1);
		}
		
		GameObject b = contentPanel.FindChild("BottomRight").gameObject;
		if (b.activeSelf) {
			b.SetActive(false);
			b = contentPanel.FindChild("BottomLeft").gameObject;
			b.SetActive(false);
		}
	}

	public void ToggleTitleBar(bool withPause) {
		Transform pauseButton = contentPanel.FindChild("PauseButton").transform;
		Transform heart = contentPanel.FindChild("Heart").transform;
		Transform nbLives = contentPanel.FindChild("NBLives").transform;
		
		Vector3 anchoredPosition = Vector3.zero;
		
		if (!withPause)
		{
			pauseButton.gameObject.SetActive(false);
			
			anchoredPosition = heart.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = -195.0f + 50.0f;
			heart.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			
			anchoredPosition = nbLives.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = -58.0f;
			nbLives.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		}
		else
		{
			
			pauseButton.gameObject.SetActive(true);
			
			anchoredPosition = pauseButton.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = -49.0f;
			pauseButton.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			
			anchoredPosition = heart.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = -250.0f;
			heart.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
			
			anchoredPosition = nbLives.GetComponent<RectTransform>().anchoredPosition;
			anchoredPosition.x = -58.0f - 105.0f;
			nbLives.GetComponent<RectTransform>().anchoredPosition = anchoredPosition;
		}

		// Only BottomRight is checked; when it is active, both bottom panels are hidden.
		GameObject b = contentPanel.FindChild("BottomRight").gameObject;
		if (b.activeSelf) {
			b.SetActive(false);
			b = contentPanel.FindChild("BottomLeft").gameObject;
			b.SetActive(false);
		}
	}

	public void PlaySound() {
		if (!SfxManager.muted) {
			click.Play();
		}
	}
}
