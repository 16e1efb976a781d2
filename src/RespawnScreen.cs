using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Respawn screen.
/// Script for the respawn screen
/// </summary>
public class RespawnScreen : MenuScreen {
	public AudioSource click;			// sound for clicking the respawn menu
	public AudioSource countdownSound;			// sound of the state countdown, it has a longer length than clicking so it needs its own source
	public Transform counterText;		// reference to the 3 2 1 GO! text (for countdown)
	private bool readyToStart;
	private bool stayOnThree;
	private float lastTime;

	public override void Show() {
		base.Show();
		stayOnThree = true;
		lastTime = Time.time;
		counterText.GetComponent<Text>().text = "3";
		// GA - Log this screen
		MenuManager.instance.ga.LogScreen("Respawn");
	}

	void Update() {
		float currentTime;

		currentTime = Time.time;
		if(currentTime - lastTime >= 0.7f) {
			lastTime = Time.time;

            if (counterText.GetComponent<Text>().text == "GO!") {
                StartCoroutine(StartGame());
            } else if(stayOnThree) {
				counterText.GetComponent<Text>().text = "3";
				stayOnThree = false;
				countdownSound.Play();
			} else {
				if(int.Parse(counterText.GetComponent<Text>().text) == 1) {
					counterText.GetComponent<Text>().text = "GO!";
				} else {
					counterText.GetComponent<Text>().text = (int.Parse(counterText.GetComponent<Text>().text) - 1).ToString();
				}
			}
		}
	}

	public void OnPlayPressed() {
        click.Play();
        StartCoroutine(StartGame());
	}

    IEnumerator StartGame(){
        countdownSound.Stop();
        // if we don't wait a bit then sometimes the Play + Stop doesn't work as order isn't guaranteed in the same frame
        yield return new WaitForSeconds(0.1f); 
        Game.instance.ResumePlay();
        yield break;
    }
}
