using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Runs the game as the example starts it: its scenes, frames of 1/60 s, taps and keys; the log is kept.</summary>
public abstract class Playing : Fresh
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter log = new StringWriter();

	protected Playing() { Console.SetOut(log); }

	public override void Dispose()
	{
		Console.SetOut(console);
		base.Dispose();
	}

	/// <summary>Starts the game and lets the splash hand over to Home.</summary>
	protected static void Boot()
	{
		Scenes.Register();
		Application.LoadLevel("Splash");
		Run(4f);
	}

	protected static void Tap(string name) { Program.Command("tap " + name); }
	protected static void Press(KeyCode key) { Input.HoldKey(key); Engine.Frame(1f / 60f); }
	protected static bool Shown(string name) { return GameObject.Find(name) != null; }
	protected static MyPlayer Car { get { return Game.instance.player; } }

	/// <summary>The text of the active Text whose path ends with path.</summary>
	protected static string Read(string path)
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			if (Program.PathOf(text.transform).EndsWith(path)) return text.text;
		return null;
	}

	protected static T Find<T>(string name) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>()) if (c.name == name) return c;
		return null;
	}

	protected bool Logged(string line) { return log.ToString().Contains(line); }

	/// <summary>From Home: play track 1 past the instructions and drive it to its results.</summary>
	protected static void DriveTrack1()
	{
		Tap("PlayButton");
		Tap("Resume");
		Run(12f);
	}
}
