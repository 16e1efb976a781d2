/*
 * Check the one-time save migration and the checksum guard on encrypted prefs, each starting from
 * Fresh's empty save folder. PlayerPrefsMigration sits on an object built by the registered Splash
 * scene, and it does its work on the first frame rather than when the scene loads.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Fresh
{
	[Fact]
	public void MigrationMovesOldProgressWhenItsObjectStarts()
	{
		EncryptedPlayerPrefs.SetInt("stars_0", 3);
		EncryptedPlayerPrefs.SetInt("stars_2", 2);
		EncryptedPlayerPrefs.SetInt("stars", 6);
		EncryptedPlayerPrefs.SetInt("highscore_0", 750);
		EncryptedPlayerPrefs.SetInt("highscore_1", 0);
		Engine.RegisterScene("Splash", () => new GameObject("Migration").AddComponent<PlayerPrefsMigration>());
		Application.LoadLevel("Splash");
		Assert.Equal(0, PlayerPrefs.GetInt("migrationcheck", 0));

		Engine.Frame(1f / 60f);

		Assert.Equal(1, PlayerPrefs.GetInt("migrationcheck"));
		// Old per-track keys move up by 10, so stars_0 becomes stars_10 and stars_2 becomes
		// stars_12, and the old key reads 0. A highscore_0 of 750 arrives as 600, a zero
		// highscore_1 produces no highscore_11, and track 13 ends up unlocked while track 14 does
		// not.
		Assert.Equal(3, EncryptedPlayerPrefs.GetInt("stars_10"));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("stars_12"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("stars_0"));
		Assert.Equal(5, EncryptedPlayerPrefs.GetInt("Lives"));
		Assert.Equal(600, EncryptedPlayerPrefs.GetInt("highscore_10"));
		Assert.False(EncryptedPlayerPrefs.HasKey("highscore_11"));
		Assert.Equal(1, EncryptedPlayerPrefs.GetInt("is_unlocked_track_13"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("is_unlocked_track_14"));
		Assert.Equal(1, PlayerPrefs.GetInt("shouldUpdateLeaderboards"));
		Assert.Equal(1, PlayerPrefs.GetInt("isupdated"));
	}

	[Fact]
	public void MigrationLeavesANewInstallAlone()
	{
		Engine.RegisterScene("Splash", () => new GameObject("Migration").AddComponent<PlayerPrefsMigration>());
		Application.LoadLevel("Splash");
		Engine.Frame(1f / 60f);

		// With no old progress to move, only isupdated is set.
		Assert.Equal(1, PlayerPrefs.GetInt("isupdated"));
		Assert.False(PlayerPrefs.HasKey("shouldUpdateLeaderboards"));
		Assert.False(EncryptedPlayerPrefs.HasKey("Lives"));
	}

	[Fact]
	public void ATamperedSaveReadsAsTheDefault()
	{
		EncryptedPlayerPrefs.SetInt("Lives", 5);
		EncryptedPlayerPrefs.SetInt("highscore_0", 480);
		PlayerPrefs.Save();
		string file = Path.Combine(saves, "PlayerPrefs.txt");
		string[] lines = File.ReadAllLines(file);
		// Only the Lives checksum line of the saved text file is overwritten. After Restart the
		// plain key still reads 5, but the encrypted read falls back to its default and reports no
		// key, while highscore_0 keeps its value.
		for (int i = 0; i < lines.Length; i++)
			if (lines[i].StartsWith("string\tLives_checksum\t")) lines[i] = "string\tLives_checksum\tforged";
		File.WriteAllLines(file, lines);

		Restart();

		Assert.Equal(5, PlayerPrefs.GetInt("Lives"));
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("Lives", 0));
		Assert.False(EncryptedPlayerPrefs.HasKey("Lives"));
		Assert.Equal(480, EncryptedPlayerPrefs.GetInt("highscore_0", 0));
	}
}
