/*
 * Drives track 1 into a wall and checks what follows. The extra-life countdown ends the round as
 * failed, and a watched video gives a life that respawns the car at the last checkpoint after a
 * 3-2-1 count. A life can also come from the stored count or the unlimited flag, and the store
 * opens when there is neither.
 */
using UnityEngine;
using Xunit;

public class DeathTests : Playing
{
	/// <summary>
	/// Steering left two seconds after the start makes the car hit a wall within the next 1.5 s.
	/// </summary>
	static void CrashOnTrack1()
	{
		Tap("PlayButton");
		Tap("Resume");
		Run(2f);
		Press(KeyCode.LeftArrow);
		Run(1.5f);
	}

	[Fact]
	public void AWallOpensTheCountdownThatEndsTheRound()
	{
		Boot();
		CrashOnTrack1();
		Assert.True(Shown("ExtraLifeScreen"));
		Assert.False(Car.gameObject.activeSelf);
		Assert.Equal("10", Read("ExtraLifeScreen/Counter"));
		// The counter drops one per second, from 10 to 5 after 5 s. After 12 s in all the
		// countdown has run out.
		Run(5f);
		Assert.Equal("5", Read("ExtraLifeScreen/Counter"));

		Run(7f);

		Assert.Equal("FAILED", Read("ScoreMenu/MainPanel/ContentPanel/PauseText"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("stars_0"));
	}

	[Fact]
	public void AWatchedVideoGivesALifeThatResumesAtTheLastCheckpoint()
	{
		Boot();
		CrashOnTrack1();
		Vector3 checkpoint = Car.spawnPosition;
		// The respawn point is waypoint index 5, the last checkpoint passed before the crash.
		Assert.Equal(Game.currentLevelManager.waypoints[5], checkpoint);

		Tap("WatchVideo");
		Assert.True(Shown("RespawnScreen"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Lives"));
		Assert.Equal("3", Read("RespawnScreen/Counter"));
		Run(1.5f);
		Assert.Equal("2", Read("RespawnScreen/Counter"));
		Run(0.7f);
		Assert.Equal("1", Read("RespawnScreen/Counter"));
		Run(0.7f);
		Assert.Equal("GO!", Read("RespawnScreen/Counter"));
		Run(1f);

		Assert.False(Shown("RespawnScreen"));
		Assert.True(Car.gameObject.activeSelf);
		Assert.Equal(checkpoint, Car.transform.position);
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Lives"));
		Assert.Equal(1, Game.usedLivesInRound);
		Tap("Resume");
		Run(1.5f);
		Assert.Equal(30, Game.instance.score);
	}

	[Fact]
	public void ALifeComesFromThePurseOrUnlimitedElseTheStoreOpensAndComesBack()
	{
		Boot();
		CrashOnTrack1();
		Tap("UseLife");
		Assert.True(Shown("Store"));
		Assert.False(Shown("ExtraLifeScreen"));
		Tap("Exit");
		Assert.True(Shown("ExtraLifeScreen"));
		Assert.Equal("10", Read("ExtraLifeScreen/Counter"));

		// The saved Lives value is the one that drops after the respawn: 2 becomes 1.
		EncryptedPlayerPrefs.SetInt("Lives", 2);
		Car.numLives = 2;
		Tap("UseLife");
		Assert.True(Shown("RespawnScreen"));
		Run(4f);
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("Lives"));

		Tap("Resume");
		Run(0.5f);
		Press(KeyCode.LeftArrow);
		Run(1.5f);
		EncryptedPlayerPrefs.SetInt("Lives", 0);
		// With unlimited lives on and none stored, using a life leaves Lives at 0 while the
		// round's count of used lives still rises to 2.
		EncryptedPlayerPrefs.SetInt("unlimited_lives", 1);
		Tap("UseLife");
		Run(4f);
		Assert.False(Shown("Store"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Lives"));
		Assert.Equal(2, Game.usedLivesInRound);
		Assert.Equal("Unl.", Read("ContentPanel/NBLives"));
	}
}
