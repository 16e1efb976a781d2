/*
 * Builds MyButton objects by hand, each with one action, and taps them to check GOTO, PAUSE,
 * RESUME, MUTE_MUSIC as a checkbox, NEXT_LEVEL and QUIT_GAME. A handler that returns true keeps
 * the button's own action from running. The second test fills a ResultScreen by hand and checks
 * how Show records the score, stars, track arrows and play count.
 */
using UnityEngine;
using Xunit;

public class OtherVersionTests : Playing
{
	/// <summary>
	/// Counts its calls and claims every action by returning true.
	/// </summary>
	class Swallow : ButtonHandler
	{
		public int handled;
		public override bool Handle(MyButton.ActionInfo info) { handled++; return true; }
	}

	static MyButton Make(string name, MyButton.Actions action, string parameter = null)
	{
		GameObject g = new GameObject(name);
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<BoxCollider2D>();
		MyButton button = g.AddComponent<MyButton>();
		button.click = g.AddComponent<AudioSource>();
		button.actions = new[] { new MyButton.ActionInfo { action = action, parameter = parameter } };
		return button;
	}

	[Fact]
	public void MyButtonRunsItsActionsUnlessItsHandlerTakesThem()
	{
		Boot();
		Make("StoreLink", MyButton.Actions.GOTO, "Store");
		Tap("StoreLink");
		Assert.True(Shown("Store"));
		Tap("Exit");

		MyButton pause = Make("PauseLink", MyButton.Actions.PAUSE);
		Tap("PauseLink");
		Assert.True(Shown("PauseMenu"));
		// This action pauses with a time scale of 0.00001, whereas the pause button in PauseTests
		// sets exactly 0.
		Assert.Equal(0.00001f, Time.timeScale);
		Make("ResumeLink", MyButton.Actions.RESUME);
		Tap("ResumeLink");
		Assert.False(Shown("PauseMenu"));
		Assert.Equal(1f, Time.timeScale);

		MyButton music = Make("MusicCheck", MyButton.Actions.MUTE_MUSIC);
		music.isCheckBox = true;
		music.check = new GameObject("Check");
		Tap("MusicCheck");
		Assert.True(MusicManager.muted);

		Swallow handler = pause.gameObject.AddComponent<Swallow>();
		pause.buttonHandler = handler;
		Tap("PauseLink");
		// The handler took the tap, so the pause menu stays closed.
		Assert.Equal(1, handler.handled);
		Assert.False(Shown("PauseMenu"));

		Make("Next", MyButton.Actions.NEXT_LEVEL);
		Tap("Next");
		Run(0.5f);
		// From track 1, NEXT_LEVEL moves Game.level to 1 once the load has run.
		Assert.Equal(1, Game.level);

		Make("Quit", MyButton.Actions.QUIT_GAME);
		Tap("Quit");
		Assert.True(Logged("[Android] dialog \"Quit game?\""));
	}

	[Fact]
	public void ResultScreenScoresStarsAndLoadsTheReplayThumbnail()
	{
		Boot();
		GameObject g = new GameObject("Result");
		ResultScreen result = g.AddComponent<ResultScreen>();
		result.textScore = g.AddComponent<TextMesh>();
		result.textBest = new GameObject("Best").AddComponent<TextMesh>();
		result.textReplay = new GameObject("Replay").AddComponent<TextMesh>();
		result.textTrack = new GameObject("Track").AddComponent<TextMesh>();
		result.blinkScore = g.AddComponent<TextBlink>();
		result.blinkScore.enabled = false;
		result.videoMaterial = new Material("Video");
		result.star = new Sprite();
		result.starOpen = new Sprite();
		result.stars = new SpriteBlink[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject s = new GameObject("Star" + i);
			s.AddComponent<SpriteRenderer>();
			result.stars[i] = s.AddComponent<SpriteBlink>();
		}
		result.next = Make("NextTrack", MyButton.Actions.NEXT_LEVEL);
		result.prev = Make("PrevTrack", MyButton.Actions.PREV_LEVEL);
		// With a score of 24 on track 1, Show saves 24 as the best and 2 stars: stars[1] gets the
		// star sprite and stars[2] gets starOpen.
		Game.instance.score = 24;

		result.Show();

		Assert.Equal("24", result.textScore.text);
		Assert.Equal("Track 1", result.textTrack.text);
		Assert.True(result.blinkScore.enabled);
		Assert.Equal(24, EncryptedPlayerPrefs.GetInt("highscore_0"));
		Assert.Equal(2, EncryptedPlayerPrefs.GetInt("stars_0"));
		Assert.Same(result.star, result.stars[1].sc.sprite);
		Assert.Same(result.starOpen, result.stars[2].sc.sprite);
		// There is no replay thumbnail here, so the replay text reads ERROR.
		Assert.Equal("ERROR", result.textReplay.text);
		Assert.False(result.prev.gameObject.activeSelf);
		Assert.False(result.next.gameObject.activeSelf);
		Assert.Equal(1, MenuManager.totalPlays);
	}
}
