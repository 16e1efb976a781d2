/*
 * Checks the in-game pause. The pause button sets time to 0 and freezes the car until it is tapped
 * again or Continue is used. From the pause menu, the store returns to it, while Home resets the
 * round with the car at its start and time at 1.
 */
using UnityEngine;
using Xunit;

public class PauseTests : Playing
{
	[Fact]
	public void ThePauseButtonStopsTimeAndResumesIt()
	{
		Boot();
		Tap("PlayButton");
		Tap("Resume");
		Run(1.5f);
		Tap("PauseButton");
		Assert.True(Shown("PauseMenu"));
		Assert.Equal("TRACK 1", Read("PauseMenu/MainPanel/ContentPanel/LevelText"));
		Assert.Equal(0f, Time.timeScale);
		// Vector3 == has a small tolerance, so a frozen car compares equal and a moving one does
		// not.
		Vector3 stopped = Car.transform.position;
		Run(2f);
		Assert.Equal(stopped, Car.transform.position);

		Tap("PauseButton");
		Assert.False(Shown("PauseMenu"));
		Run(0.5f);
		Assert.NotEqual(stopped, Car.transform.position);
		Tap("PauseButton");
		Tap("Continue");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Game.gameOnPause);
	}

	[Fact]
	public void ThePauseScreenGoesHomeOrToTheStoreAndBack()
	{
		Boot();
		Tap("PlayButton");
		Tap("Resume");
		Run(1.5f);
		Tap("PauseButton");
		Tap("StoreButton");
		Assert.True(Shown("Store"));
		Assert.False(Shown("PauseMenu"));
		Tap("Exit");
		Assert.True(Shown("PauseMenu"));
		Assert.True(Shown("TitleBar"));

		Tap("HomeButton");
		Run(0.5f);
		Assert.True(Shown("Home"));
		Assert.False(Shown("TitleBar"));
		Assert.False(Game.instance.started);
		Assert.Equal(Game.currentLevelManager.playerStartPosition, Car.transform.position);
		Assert.Equal(1f, Time.timeScale);
	}
}
