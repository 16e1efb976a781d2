/*
 * Check start-up: the splash scene runs the migration and then hands over to the game, boot loads
 * the last played track, and a stored flag triggers a delayed leaderboard resubmission.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StartTests : Playing
{
	[Fact]
	public void SplashRunsTheMigrationThenFadesIntoMain()
	{
		Scenes.Register();
		Application.LoadLevel("Splash");
		Run(1f);
		Assert.Equal(1, PlayerPrefs.GetInt("migrationcheck"));
		Assert.True(Shown("SplashScreen"));
		Assert.False(Shown("Game"));

		// The switch from splash to game happens between one and four seconds after Splash loads.
		Run(3f);

		Assert.False(Shown("SplashScreen"));
		Assert.True(Shown("Game"));
		Assert.True(Shown("Home"));
	}

	[Fact]
	public void TheLastPlayedTrackIsLoadedWithThePlayerAtItsStart()
	{
		PlayerPrefs.SetInt("lastPlayedLevel", 1);
		Boot();

		// lastPlayedLevel counts from 0, so a value of 1 shows TRACK 2 and loads Level2.
		Assert.Equal("TRACK 2", Read("Informations/Text"));
		Assert.NotNull(GameObject.Find("Levels").transform.Find("Level2"));
		Assert.Equal(Game.currentLevelManager.playerStartPosition, Car.transform.position);
		Assert.Equal("Track 2 music", MusicManager.instance.GetComponent<AudioSource>().clip.name);
		Assert.True(MusicManager.instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void FlaggedLeaderboardsAreResubmitted35SecondsAfterSignIn()
	{
		PlayerPrefs.SetInt("shouldUpdateLeaderboards", 1);
		EncryptedPlayerPrefs.SetInt("highscore_12", 480);
		List<GP_LeaderboardResult> submitted = new List<GP_LeaderboardResult>();
		Boot();
		Assert.True(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED);
		GooglePlayManager.ActionScoreSubmited += submitted.Add;

		// Nothing is sent in the first 30 seconds. By 36 seconds the score stored under
		// highscore_12 has gone to leaderboard_track_13 exactly once, and the flag is cleared.
		Run(30f);
		Assert.Empty(submitted);
		Run(6f);

		GP_LeaderboardResult result = Assert.Single(submitted);
		Assert.True(result.isSuccess);
		Assert.Equal("leaderboard_track_13", result.leaderboardId);
		Assert.Equal(480, result.score);
		Assert.Equal(0, PlayerPrefs.GetInt("shouldUpdateLeaderboards"));
	}

	[Fact]
	public void WithoutTheFlagNoMigrationRuns()
	{
		EncryptedPlayerPrefs.SetInt("highscore_12", 480);
		Boot();
		// Forty seconds is past the 36-second mark, yet without the flag the leaderboard migration
		// never logs its Awake.
		Run(40f);
		Assert.False(Logged("LeaderboardsMigration - Awake()"));
	}
}
