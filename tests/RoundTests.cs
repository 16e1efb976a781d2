/*
 * Play rounds in the booted game, either by tapping UI objects while advancing simulated time or
 * by calling trigger handlers directly on hand-built objects. The checkpoint and pad tests pass
 * the car's own BoxCollider, because both tests show that a different collider changes nothing.
 */
using UnityEngine;
using Xunit;

public class RoundTests : Playing
{
	[Fact]
	public void ARoundScoresCheckpointsAndEndsAtTheFinishLine()
	{
		Boot();
		Tap("PlayButton");
		Assert.True(Shown("Instructions"));
		// The instructions panel keeps the time scale at 0 until Resume sets it back to 1.
		Assert.Equal(0f, Time.timeScale);
		Tap("DontShowAgain");
		Tap("Resume");
		Assert.Equal(0, PlayerPrefs.GetInt("shouldShowInstructions", 1));
		Assert.Equal(1f, Time.timeScale);

		// Three seconds in, the bar shows a score of 30 and a time of 0:03; nine more seconds
		// reach the finish with 600 points.
		Run(3f);
		Assert.Equal("30", Read("TitleBar/MainPanel/ContentPanel/Score"));
		Assert.Equal("0:03", Read("TitleBar/MainPanel/ContentPanel/Time"));
		Assert.Equal("0", Read("ContentPanel/NBLives"));
		Run(9f);

		Assert.Equal(600, Game.instance.score);
		Assert.Equal("CLEARED", Read("ScoreMenu/MainPanel/ContentPanel/PauseText"));
	}

	[Fact]
	public void EachPressTurnsTheCarAQuarterOnceWhetherKeyOrTouch()
	{
		Boot();
		Tap("PlayButton");
		Tap("Resume");
		Run(1f);
		// With collisions off, a second Right press before any frame still leaves the target at
		// 90, and one second is enough for the body's yaw to reach it.
		Game.playerCantCollide = true;
		Press(KeyCode.RightArrow);
		Assert.Equal(90f, Car.toAngle);
		Press(KeyCode.RightArrow);
		Assert.Equal(90f, Car.toAngle);
		Run(1f);
		Assert.Equal(90f, Car.transform.eulerAngles.y, 0);

		// A touch at (100,100) brings the target back to 0, a touch ten pixels below the top of
		// the screen changes nothing, and Left from 0 then gives 270 rather than -90.
		Input.SetTouches(new Touch { position = new Vector2(100, 100) });
		Engine.Frame(1f / 60f);
		Assert.Equal(0f, Car.toAngle);
		Input.SetTouches(new Touch { position = new Vector2(100, Screen.height - 10) });
		Engine.Frame(1f / 60f);
		Assert.Equal(0f, Car.toAngle);
		Press(KeyCode.LeftArrow);
		Assert.Equal(270f, Car.toAngle);
	}

	[Fact]
	public void CheckpointsCountOnlyInOrderAndWrapIntoTheNextGroup()
	{
		Boot();
		GameObject tile = new GameObject("Zone");
		StartingZoneCollision zone = tile.AddComponent<StartingZoneCollision>();
		FinishLineCollision finish = tile.AddComponent<FinishLineCollision>();
		Collider car = Car.GetComponent<BoxCollider>();

		// Layer 11 is not the first zone expected, so entering it scores nothing, and crossing the
		// finish before the zones gives no win.
		tile.layer = 11;
		zone.OnTriggerEnter(car);
		Assert.Equal(0, Game.instance.score);
		finish.OnTriggerEnter(car);
		Run(2f);
		Assert.False(Game.gameWin);

		// Seven in-order entries score 10 each, for 70 in total, and passing layer 12 wraps the
		// count to zone 0 of group 2.
		foreach (int layer in new[] { 10, 11, 12, 9, 10, 11, 12 })
		{
			tile.layer = layer;
			zone.OnTriggerEnter(car);
		}
		Assert.Equal(70, Game.instance.score);
		Assert.Equal(2, Car.zoneGroup);
		Assert.Equal(0, Car.nextZone);
		tile.layer = 12;
		zone.OnTriggerEnter(tile.AddComponent<BoxCollider>());
		Assert.Equal(70, Game.instance.score);

		finish.OnTriggerEnter(car);
		Assert.True(Game.gameWin);
	}

	[Fact]
	public void ASpeedPadPushesAlongItsLayerUntilLeft()
	{
		Boot();
		GameObject pad = new GameObject("Pad");
		pad.layer = 15;
		SpeederCollision speeder = pad.AddComponent<SpeederCollision>();
		Run(0.1f);
		Collider car = Car.GetComponent<BoxCollider>();

		// A pad on layer 15 pushes the car along -x until the car leaves it, and the
		// dontUseSpeeder flag stops the push from starting.
		speeder.OnTriggerEnter(car);
		Assert.Equal(new Vector3(-1, 0, 0), Car.speederDirection);
		Assert.True(Car.isOnSpeeder);
		speeder.OnTriggerExit(car);
		Assert.Equal(Vector3.zero, Car.speederDirection);

		Game.dontUseSpeeder = true;
		speeder.OnTriggerEnter(car);
		Assert.False(Car.isOnSpeeder);
		Game.dontUseSpeeder = false;
		speeder.OnTriggerEnter(car);
		speeder.OnTriggerExit(pad.AddComponent<BoxCollider>());
		Assert.True(Car.isOnSpeeder);
	}
}
