/*
 * Holds the global sound-effects mute flag, read lazily from PlayerPrefs "sfx_muted" and written
 * back on each set. It applies the flag to every registered Sfx, both when one registers and
 * whenever the flag changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxManager : MonoBehaviour {
	public static SfxManager instance = null;

	public List< Sfx > list = new List< Sfx >(); 

	void Awake()
	{
		instance = this;
	}

	public void Register( Sfx sfx )
	{
		if( muted )
		{
			sfx.Mute();
		}
		else
		{
			sfx.UnMute();
		}
		list.Add( sfx );
	}

	static bool? _muted = null;
	public static bool muted
	{
		get	
		{
			if( _muted == null )
				_muted = (PlayerPrefs.GetInt ("sfx_muted", 0) == 1 );
			return _muted.Value;
		}
		set {
						PlayerPrefs.SetInt ("sfx_muted", value ? 1 : 0);
						_muted = value;
						// The setter goes through instance, so Awake must already have run before
						// muted is assigned.
						for (int i = 0; i < instance.list.Count; ++i) {
								if (value) {
										instance.list [i].Mute ();
								} else {
										instance.list [i].UnMute ();
								}
						}
				}
	}

}
