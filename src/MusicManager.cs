/*
 * Keeps one persistent music player across scene loads and picks its track from the current level.
 * The first instance becomes the static instance and survives loads, while later copies destroy
 * their object. The mute flag is read from PlayerPrefs once and then cached. Setting it writes the
 * preference and stops or starts the shared AudioSource. UpdateSound checks the stored preference,
 * assigns the clip for Game.level and starts playback if nothing is playing.
 */
using UnityEngine;

public class MusicManager : BaseClass {
	// raw music audio clips
	public AudioClip track1Sound;
	public AudioClip track2Sound;
	public AudioClip track3Sound;
	public AudioClip track4Sound;
	public AudioClip track5Sound;
	public AudioClip track6Sound;
	public AudioClip track7Sound;
	public AudioClip track8Sound;
	public AudioClip track9Sound;
	public AudioClip track10Sound;

	public AudioClip track11Sound;
	public AudioClip track12Sound;
	public AudioClip track13Sound;
	public AudioClip track14Sound;
	public AudioClip track15Sound;
	public AudioClip track16Sound;
	public AudioClip track17Sound;
	public AudioClip track18Sound;
	public AudioClip track19Sound;
	public AudioClip track20Sound;

	public AudioClip track21Sound;
	public AudioClip track22Sound;
	public AudioClip track23Sound;
	public AudioClip track24Sound;
	public AudioClip track25Sound;

	private bool previousWasTrackSound;

	/// <summary>
	/// Set by the first Awake; the muted setter goes through it, so muted may only be set after a
	/// MusicManager has woken.
	/// </summary>
	public static MusicManager instance = null;			// static instance singleton

	private float audioTimeBeforePause;	// stored audio timer to continue playing from the left off song when resuming
	private bool resumeTrackSound;

	public static bool muted {
		get {
			// Null means PlayerPrefs has not been read yet; any stored value other than 1 counts
			// as unmuted.
			if(_muted == null) {
				_muted = PlayerPrefs.GetInt("music_muted", 0) == 1;
			}
			return (bool)_muted;
		}

		set {
			PlayerPrefs.SetInt("music_muted", value ? 1 : 0);
			_muted = value;
			if(value) {
				instance.GetComponent<AudioSource>().Stop();
			} else {
				instance.GetComponent<AudioSource>().Play();
			}
		}
	}
	private static bool? _muted = null;

	void Awake() {
		if(instance != null) {
			// A later copy destroys its whole game object, leaving the first instance as the only
			// music player.
			Destroy(gc);
		} else {
			instance = this;
			DontDestroyOnLoad(gc);

			if(!muted) {
				GetComponent<AudioSource>().Play();
			}
		}
	}

	public void UpdateSound() {
		// Reads PlayerPrefs directly instead of the cached flag; the muted setter writes both, so
		// they match.
		if(PlayerPrefs.GetInt("music_muted", 0) == 0) {
			// Level n selects track n+1, so level 4 plays track5Sound; levels outside 0 to 24 keep
			// the current clip.
			switch(Game.level) {
			case 0:
				GetComponent<AudioSource>().clip = track1Sound;
				break;
			case 1:
				GetComponent<AudioSource>().clip = track2Sound;
				break;
			case 2:
				GetComponent<AudioSource>().clip = track3Sound;
				break;
			case 3:
				GetComponent<AudioSource>().clip = track4Sound;
				break;
			case 4:
				GetComponent<AudioSource>().clip = track5Sound;
				break;
			case 5:
				GetComponent<AudioSource>().clip = track6Sound;
				break;
			case 6:
				GetComponent<AudioSource>().clip = track7Sound;
				break;
			case 7:
				GetComponent<AudioSource>().clip = track8Sound;
				break;
			case 8:
				GetComponent<AudioSource>().clip = track9Sound;
				break;
			case 9:
				GetComponent<AudioSource>().clip = track10Sound;
				break;
			case 10:
				GetComponent<AudioSource>().clip = track11Sound;
				break;
			case 11:
				GetComponent<AudioSource>().clip = track12Sound;
				break;
			case 12:
				GetComponent<AudioSource>().clip = track13Sound;
				break;
			case 13:
				GetComponent<AudioSource>().clip = track14Sound;
				break;
			case 14:
				GetComponent<AudioSource>().clip = track15Sound;
				break;
			case 15:
				GetComponent<AudioSource>().clip = track16Sound;
				break;
			case 16:
				GetComponent<AudioSource>().clip = track17Sound;
				break;
			case 17:
				GetComponent<AudioSource>().clip = track18Sound;
				break;
			case 18:
				GetComponent<AudioSource>().clip = track19Sound;
				break;
			case 19:
				GetComponent<AudioSource>().clip = track20Sound;
				break;
			case 20:
				GetComponent<AudioSource>().clip = track21Sound;
				break;
			case 21:
				GetComponent<AudioSource>().clip = track22Sound;
				break;
			case 22:
				GetComponent<AudioSource>().clip = track23Sound;
				break;
			case 23:
				GetComponent<AudioSource>().clip = track24Sound;
				break;
			case 24:
				GetComponent<AudioSource>().clip = track25Sound;
				break;

			}

			if(!GetComponent<AudioSource>().isPlaying) {
				GetComponent<AudioSource>().Play();
			}
		}
	}
}
