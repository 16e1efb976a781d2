/*
 * Walks the Home screen after boot. Browsing tracks changes the title and the play button (PLAY,
 * UNLOCK, LOCKED), Left on the first track opens About Us, and each other button opens its screen
 * or logs an external action. The other tests check how saved stars and unlocks set the play
 * button, and what the About Us buttons open.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : Playing
{
	[Fact]
	public void HomeBrowsesTracksAndOpensTheOtherScreens()
	{
		Boot();
		Assert.Equal("TRACK 1", Read("Informations/Text"));
		Assert.Equal("PLAY", Read("PlayButton/Text"));

		Tap("Right");
		// Each track change runs a 1.5 s transition before the labels are read.
		Run(1.5f);
		Assert.Equal("TRACK 2", Read("Informations/Text"));
		Assert.Equal("UNLOCK", Read("PlayButton/Text"));
		Tap("Right");
		Run(1.5f);
		Assert.Equal("TRACK 3", Read("Informations/Text"));
		Assert.Equal("LOCKED", Read("PlayButton/Text"));
		Assert.False(Find<Button>("PlayButton").interactable);
		// The third track is the last one: its play button is disabled and the right arrow is
		// hidden.
		Assert.False(Shown("Right"));
		Tap("Left");
		Run(1.5f);
		Tap("Left");
		Run(1.5f);
		Assert.Equal("TRACK 1", Read("Informations/Text"));

		// On track 1, Left leaves Home for AboutUS instead of browsing.
		Tap("Left");
		Assert.True(Shown("AboutUS"));
		Assert.False(Shown("Home"));
		Tap("Back");
		Tap("StoreButton");
		Assert.True(Shown("Store"));
		Tap("Exit");
		Tap("Settings");
		Assert.True(Shown("Settings"));
		Tap("Close");
		Tap("Leaderboard");
		Assert.True(Logged("[GooglePlay] leaderboards shown"));
		Tap("Replays");
		Assert.True(Logged("[Everyplay] replays shown"));
		Tap("MoreGames");
		Assert.True(Logged("[Chartboost] more apps shown"));
	}

	[Fact]
	public void PlayFollowsTheEarnedStarsOrTheUnlockedTracks()
	{
		// An unlock flag alone still leaves the next track on UNLOCK, whose button opens the
		// unlock screen.
		EncryptedPlayerPrefs.SetInt("is_unlocked_track_1", 1);
		PlayerPrefs.SetInt("lastPlayedLevel", 1);
		Boot();
		Assert.Equal("PLAY", Read("PlayButton/Text"));
		Tap("Right");
		Run(1.5f);
		Assert.Equal("UNLOCK", Read("PlayButton/Text"));
		Tap("PlayButton");
		Assert.True(Shown("UnlockLevel"));

		Restart();
		// One star saved on track 2 and a last played level of 2 make Home open with an enabled
		// PLAY button.
		EncryptedPlayerPrefs.SetInt("stars_1", 1);
		PlayerPrefs.SetInt("lastPlayedLevel", 2);
		Boot();
		Assert.Equal("PLAY", Read("PlayButton/Text"));
		Assert.True(Find<Button>("PlayButton").interactable);
	}

	[Fact]
	public void AboutUsShowsTheVersionAndItsLinks()
	{
		Boot();
		Tap("AboutUs");
		Assert.Equal("version 1", Read("AboutUS/Version"));
		Tap("Support");
		Assert.True(Logged("[Android] mail to support@northwind.example"));
		Tap("Newsletter");
		Assert.True(Logged("[Android] mail to newsletter@northwind.example"));
		Tap("Rate");
		Assert.True(Logged("[Application] open market://details?id=com.example.racing"));
		Tap("Facebook");
		Assert.True(Logged("[Application] open https://www.facebook.com/"));
		Tap("OurGames");
		Assert.True(Logged("[Chartboost] more apps shown"));
		Tap("Back");
		Assert.True(Shown("Home"));
		Assert.False(Shown("AboutUS"));
	}
}
