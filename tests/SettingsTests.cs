/*
 * Turn music and sound off in the settings panel, restart, and check that the choice persists:
 * music stays stopped, the Skid source stays at volume 0, and the icons show the off sprites until
 * Sound is tapped back to volume 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SettingsTests : Playing
{
	[Fact]
	public void TheSoundSwitchesMuteAndAreKeptAcrossRuns()
	{
		Boot();
		Tap("Settings");
		Run(0.1f);
		Assert.Equal("MusicOn", GameObject.Find("Music").transform.Find("Image").GetComponent<Image>().sprite.name);
		Tap("Music");
		Tap("Sound");
		Assert.False(MusicManager.instance.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0f, Find<AudioSource>("Skid").volume);
		Tap("Close");
		Application.Quit();

		Restart();
		Boot();
		Assert.False(MusicManager.instance.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0f, Find<AudioSource>("Skid").volume);
		Tap("Settings");
		Run(0.1f);
		Assert.Equal("MusicOff", GameObject.Find("Music").transform.Find("Image").GetComponent<Image>().sprite.name);
		Assert.Equal("SoundOff", GameObject.Find("Sound").transform.Find("Image").GetComponent<Image>().sprite.name);
		Tap("Sound");
		Assert.Equal(1f, Find<AudioSource>("Skid").volume);
	}
}
