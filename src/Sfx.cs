/*
 * Lets SfxManager silence this object's AudioSource by setting its volume to zero, and later put
 * back the volume saved when it was muted.
 */
using UnityEngine;

public class Sfx : BaseClass {
	float volume;
	void Start()
	{
		SfxManager.instance.Register( this );
	}

	public void Mute()
	{
		// Saves only a nonzero volume, so muting twice does not overwrite the saved level with 0.
		if( GetComponent< AudioSource >().volume != 0 )
		{
			volume = GetComponent< AudioSource >().volume;
			GetComponent< AudioSource >().volume = 0;
		}
	}

	public void UnMute()
	{
		if( GetComponent< AudioSource >().volume == 0 )
		{
			GetComponent< AudioSource >().volume = volume;
		}
	}
}
