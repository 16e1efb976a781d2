/*
 * Checks that each track's colour scheme reaches the camera background, floor, car, speed-up
 * material and UI, and that track 2 brings its own music. A new scheme set through UpdateColors is
 * faded in over time, and the instructions title takes the background colour.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LookTests : Playing
{
	[Fact]
	public void EachTrackBringsItsColoursAndMusicAndTheFollowersCopyThem()
	{
		EncryptedPlayerPrefs.SetInt("is_unlocked_track_1", 1);
		Boot();
		// The expected colours are read from the Level1 resource's level manager.
		ColorSchemeManager.ColorScheme first = ((GameObject)Resources.Load("Level1")).GetComponent<LevelManager>().colors;
		Assert.Equal(first.bg, Camera.main.backgroundColor);
		Assert.Equal(first.floor, ColorSchemeManager.instance.floor.color);
		Assert.Equal(first.car, ColorSchemeManager.instance.car.color);

		Tap("Right");
		Run(0.5f);

		ColorSchemeManager.ColorScheme second = Game.currentLevelManager.colors;
		Assert.NotEqual(first.bg, second.bg);
		Assert.Equal(second.bg, Camera.main.backgroundColor);
		Assert.Equal(second.floor, ColorSchemeManager.instance.materialSpeedUp.color);
		Assert.Equal(second.bg, GameObject.Find("HomeContentPanel").GetComponent<Image>().color);
		Assert.Equal(second.bg, Find<Text>("Text").GetComponent<Shadow>().effectColor);
		Assert.Equal("Track 2 music", MusicManager.instance.GetComponent<AudioSource>().clip.name);

		ColorSchemeManager look = ColorSchemeManager.instance;
		look.selected = new ColorSchemeManager.ColorScheme(second.bg, Color.white, Color.white, Color.white);
		look.UpdateColors();
		// Two seconds after UpdateColors, the floor and car are white to within 0.01.
		Run(2f);
		Assert.InRange(look.floor.color.g, 0.99f, 1f);
		Assert.InRange(look.car.color.b, 0.99f, 1f);
		Tap("PlayButton");
		Assert.True(Shown("Instructions"));
		Assert.Equal(second.bg, Find<Text>("Title").color);
	}
}
