/*
 * Drives track 1 to its results and checks the ScoreMenu text, gold stars, saved bests and
 * unlocks, and the leaderboard and achievement logs, then plays track 2 from Next. The other tests
 * check that the score counts up after the results open, that score and stars drop with the lives
 * used, and that the play count drives the rate prompt and interstitials.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultTests : Playing
{
	/// <summary>
	/// Only star images with alpha exactly 1 count as gold.
	/// </summary>
	static int GoldStars()
	{
		int gold = 0;
		foreach (Image star in GameObject.Find("ScoreMenu").transform.Find("MainPanel").Find("ContentPanel").Find("Stars").GetComponentsInChildren<Image>(false))
			if (star.color.a == 1f) gold++;
		return gold;
	}

	[Fact]
	public void AClearedTrackCountsItsScoreSavesBestsAndUnlocksTheNext()
	{
		Boot();
		DriveTrack1();
		Assert.True(Shown("ScoreMenu"));
		Assert.Equal("CLEARED", Read("ContentPanel/PauseText"));
		Assert.Equal("TRACK 1", Read("ContentPanel/LevelText"));
		Assert.Equal(3, GoldStars());
		Assert.Equal(600, EncryptedPlayerPrefs.GetInt("highscore_0"));
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("stars_0"));
		Assert.True(EncryptedPlayerPrefs.GetFloat("besttime_0") > 5f);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("is_unlocked_track_1"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("total_plays"));
		Assert.True(Logged("[GooglePlay] score 600 to leaderboard_track_1"));
		Assert.True(Logged("[GooglePlay] achievement unlocked: achievement_unlock_track_2"));
		Assert.True(Logged("[Chartboost] interstitial shown"));
		Assert.Equal("BEST: 600", Read("ContentPanel/ScoreBest"));
		Assert.Equal("SCORE: 600", Read("ScoreMenu/MainPanel/ContentPanel/Score"));

		Tap("Next");
		Assert.Equal(1, Game.level);
		Assert.True(Shown("Instructions"));
		Tap("Resume");
		Run(5.5f);
		Press(KeyCode.RightArrow);
		Run(8f);
		Assert.Equal("TRACK 2", Read("ContentPanel/LevelText"));
		Assert.Equal("CLEARED", Read("ContentPanel/PauseText"));
	}

	[Fact]
	public void TheScoreIsCountedUpAfterTheResultsOpen()
	{
		Boot();
		Tap("PlayButton");
		Tap("Resume");
		// Steps one frame at a time, up to 1200 frames (20 s), until the results open, so the
		// counter is read at its start.
		for (int frame = 0; frame < 1200 && !Shown("ScoreMenu"); frame++) Engine.Frame(1f / 60f);
		Assert.Equal("SCORE: 0", Read("ScoreMenu/MainPanel/ContentPanel/Score"));
		Run(1.3f);
		// Substring(7) skips the seven characters of "SCORE: ".
		int shown = int.Parse(Read("ScoreMenu/MainPanel/ContentPanel/Score").Substring(7));
		Assert.InRange(shown, 10, 590);
		Run(1.5f);
		Assert.Equal("SCORE: 600", Read("ScoreMenu/MainPanel/ContentPanel/Score"));
	}

	[Fact]
	public void TheScoreFallsWithTheLivesUsedAndTheStarsWithTheScore()
	{
		Boot();
		// A clean run scores 600; 1 used life gives 480, 3 give 240, 4 and 5 both give 120, and
		// the stars fall to 2 and then 1.
		int[] lives = { 1, 3, 4, 5 };
		int[] scores = { 480, 240, 120, 120 };
		int[] stars = { 2, 1, 1, 1 };
		for (int i = 0; i < lives.Length; i++)
		{
			Game.usedLivesInRound = lives[i];
			Game.instance.StartCoroutine(Car.DidFinishLevel());
			Run(3f);
			Assert.Equal(scores[i], Game.instance.score);
			Assert.Equal("CLEARED", Read("ContentPanel/PauseText"));
			Assert.Equal(stars[i], GoldStars());
			Tap("HomeButton");
			Assert.True(Shown("Home"));
		}
		// The saved bests keep the highest of these runs: 480 and 2 stars.
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("stars_0"));
		Assert.Equal(480, EncryptedPlayerPrefs.GetInt("highscore_0"));
	}

	[Fact]
	public void TheRatePromptAndInterstitialsFollowThePlayCount()
	{
		// Starting from 20 plays, the first finish shows ads at 20 and sets show_rate to 50. The
		// second finish logs that ads are 4 plays away and ends at 22 plays.
		EncryptedPlayerPrefs.SetInt("total_plays", 20);
		Boot();
		Game.instance.StartCoroutine(Car.DidFinishLevel());
		Run(3f);
		Assert.Equal(50, PlayerPrefs.GetInt("show_rate"));
		Assert.True(Logged("SHOWING ADS at total plays:20"));
		Tap("HomeButton");
		Game.instance.StartCoroutine(Car.DidFinishLevel());
		Run(3f);
		Assert.Equal(50, PlayerPrefs.GetInt("show_rate"));
		Assert.True(Logged("Show ads in 4plays"));
		Assert.Equal(22, MenuManager.totalPlays);
	}
}
