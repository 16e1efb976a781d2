/*
 * Instruction overlay that freezes the game while it is enabled. When it is disabled, it saves the
 * show-instructions choice to PlayerPrefs, restores time and the play flags, and starts or resumes
 * Everyplay recording. Its buttons flip that choice and close the screen by deactivating it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstructionScreen : MenuScreen {
	public Text toggleText;
	public AudioSource click;

	public override void Show() {
		base.Show();
		// GAE - Log this screen
		MenuManager.instance.ga.LogScreen("Instructions");
	}

	private void OnEnable() {
		Time.timeScale = 0f;
		Game.IsPlaying = false;
		Game.gameOnPause = true;
	}

	private void OnDisable() {
		// Stored as 0 or 1 so the choice outlasts the session.
		PlayerPrefs.SetInt("shouldShowInstructions", System.Convert.ToInt32(Game.shouldShowInstructions));
		PlayerPrefs.Save();

		Time.timeScale = 1f;
		Game.IsPlaying = true;
		Game.gameOnPause = false;

		// Try to restart recording again just in case
		if(!Everyplay.IsRecording()) {
			Everyplay.StartRecording();
		} else {
			Everyplay.ResumeRecording();
		}
	}

	// Return to the game
	public void OnResumePressed() {
		click.Play();
		// Deactivating triggers OnDisable, which does all the unpausing.
		gameObject.SetActive(false);
	}

	public void OnToggleDontShowThisAgainPressed() {
		click.Play();
		Game.shouldShowInstructions = !Game.shouldShowInstructions;

		if(Game.shouldShowInstructions) {
			toggleText.text = "SHOW THIS AGAIN";
		} else {
			toggleText.text = "DO NOT SHOW THIS AGAIN";
		}
	}
}
