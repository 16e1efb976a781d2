/*
 * Waits the given seconds after Start, then plays the source once.
 */
using UnityEngine;
using System.Collections;

public class PlaySoundAfter : MonoBehaviour {
	public AudioSource src;
	public float seconds;

	IEnumerator Start() {
		yield return new WaitForSeconds(seconds);
		src.Play();
	}
}
