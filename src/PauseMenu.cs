using UnityEngine;
using System.Collections;

public class PauseMenu : BaseClass {
	public int clip;			// cached value of the animation idle clip name
	public GameObject btnPause;	// button that spawns this pause menu

	private void Awake() {
		clip = Animator.StringToHash(name);
	}

	// Display the pause menu
	public void Show ()	 {
		Time.timeScale = 0.00001f;
		gc.SetActive(true);
		StartCoroutine(SetAnimSpeed());
		btnPause.SetActive(false);
		Everyplay.PauseRecording();

	}

	IEnumerator SetAnimSpeed() {
		yield return 0; // set next frame to account for Time scaling of zero
		anim.speed = 1f / Time.timeScale;
		if(anim != null) {
			anim.Play(clip);
		}
	}

	// Hide the pause menu
	public void Hide() {
		Time.timeScale = 1f;
		gc.SetActive(false);
		btnPause.SetActive(true);
		anim.speed = 1f;
		Everyplay.ResumeRecording();

		// require a tap/slide/swipe to restart game since we're resuming it ourselves here
		Game.instance.player.inputStarted = false;
	}
}
