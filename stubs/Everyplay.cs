// Stand-in for the Everyplay replay SDK: keeps the recording state and its metadata, logs what
// the replay views would show, and loads a thumbnail from a file that exists.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class Everyplay
{
	static bool recording, paused, recorded;
	static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

	internal static void Reset()
	{
		recording = paused = recorded = false;
		metadata.Clear();
	}

	public static void StartRecording() { recording = true; paused = false; metadata.Clear(); }
	public static void PauseRecording() { if (recording) paused = true; }
	public static void ResumeRecording() { paused = false; }
	public static bool IsRecording() { return recording; }
	public static void SetMetadata(string key, object value) { metadata[key] = value; }

	public static void StopRecording()
	{
		if (!recording) return;
		recording = paused = false;
		recorded = true;
		List<string> fields = new List<string>();
		foreach (KeyValuePair<string, object> pair in metadata) fields.Add(pair.Key + "=" + pair.Value);
		Debug.Log("[Everyplay] recording saved " + string.Join(" ", fields));
	}

	/// <summary>
	/// Only logs, unlike the real SDK, where this call opens the Everyplay replay view.
	/// </summary>
	public static void Show() { Debug.Log("[Everyplay] replays shown"); }

	public static void PlayLastRecording() { Debug.Log(recorded ? "[Everyplay] last recording played" : "[Everyplay] no recording to play"); }

	public static void LoadThumbnailFromFilePath(string filePath, Action<Texture2D> onSuccess, Action<string> onError)
	{
		// An existing file gives a blank new Texture2D here, while the real SDK loads the
		// thumbnail's image into the texture it passes back.
		if (filePath != null && File.Exists(filePath)) onSuccess(new Texture2D());
		else onError("Everyplay: no thumbnail at " + filePath);
	}
}
