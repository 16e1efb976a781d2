// The host: registers the game's two scenes, loads Splash, runs frames of 1/60 s and reads the
// player's commands from standard input until it ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public const float Step = 1f / 60f;

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Splash");
		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			Command(line.Trim());
		}
		if (!Application.isQuitting) Application.Quit();
	}

	/// <summary>Runs one typed command: tap NAME, left, right, wait SECONDS or screen.</summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : string.Empty;
		float seconds;
		if (verb == "tap" && words.Length == 2) { Tap(words[1]); Engine.Frame(Step); }
		else if (verb == "left") { Input.HoldKey(KeyCode.LeftArrow); Engine.Frame(Step); }
		else if (verb == "right") { Input.HoldKey(KeyCode.RightArrow); Engine.Frame(Step); }
		else if (verb == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
			Wait(seconds);
		else if (verb == "screen") Screen();
		else if (verb != string.Empty) Console.WriteLine("commands: tap NAME | left | right | wait SECONDS | screen");
	}

	public static void Wait(float seconds)
	{
		for (int frames = (int)Math.Round(seconds / Step); frames > 0 && !Application.isQuitting; frames--) Engine.Frame(Step);
	}

	/// <summary>Clicks the active object named name: a Button's onClick, or MyButton's OnMouseUpAsButton.</summary>
	public static void Tap(string name)
	{
		foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
			if (button.name == name)
			{
				if (button.interactable) button.onClick.Invoke();
				else Console.WriteLine(name + " is not interactable");
				return;
			}
		foreach (MyButton button in UnityEngine.Object.FindObjectsOfType<MyButton>())
			if (button.name == name)
			{
				button.SendMessage("OnMouseUpAsButton");
				return;
			}
		Console.WriteLine("nothing to tap named " + name);
	}

	/// <summary>Prints every active Text as path: text, the stand-in for looking at the screen.</summary>
	public static void Screen()
	{
		foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
			Console.WriteLine(PathOf(text.transform) + ": " + text.text.Replace("\n", " "));
	}

	/// <summary>The names from the root down to t, joined by '/'.</summary>
	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}
}
