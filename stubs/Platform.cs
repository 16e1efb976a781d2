// Stand-in for Unity's platform services: Time, Input, Debug (to standard output), Screen,
// SystemInfo, GUI, Application and PlayerPrefs (kept in memory, saved to one file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1f, fixedDeltaTime = 0.02f;

		internal static void Advance(float unscaledStep)
		{
			realtimeSinceStartup += unscaledStep;
			deltaTime = unscaledStep * timeScale;
			time += deltaTime;
		}

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
		}
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static bool mouse;
		static Touch[] frameTouches = new Touch[0];

		/// <summary>The host holds a key down for the coming frame.</summary>
		public static void HoldKey(KeyCode key) { held.Add(key); }

		/// <summary>The host holds the screen at these points for the coming frame.</summary>
		public static void SetTouches(params Touch[] touches) { frameTouches = touches; mouse = touches.Length > 0; }

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return before.Contains(key) && !held.Contains(key); }
		public static bool GetMouseButton(int button) { return button == 0 && mouse; }
		public static int touchCount { get { return frameTouches.Length; } }
		public static Touch[] touches { get { return frameTouches; } }

		internal static void EndFrame()
		{
			before = held;
			held = new HashSet<KeyCode>();
			frameTouches = new Touch[0];
			mouse = false;
		}

		internal static void Reset()
		{
			held.Clear();
			before.Clear();
			EndFrame();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920 here, whereas Unity reports the device's actual screen size.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "stand-in device"; } }
		/// <summary>
		/// A string here, where Unity's SystemInfo.deviceType is a DeviceType enum value.
		/// </summary>
		public static string deviceType { get { return "Handheld"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		/// <summary>
		/// Always 0 here; Unity reports the graphics memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize { get { return 0; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}

	public static class GUI
	{
		public static Color color = Color.white;
		public static int depth;
		/// <summary>Nothing is drawn here: there is no screen.</summary>
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Application
	{
		internal static bool quitRequested;
		static string dataPath;

		public static int targetFrameRate;
		public static bool isEditor { get { return false; } }
		public static bool isShowingSplashScreen { get { return false; } }
		/// <summary>Where the saves are kept: the working folder unless the host sets it.</summary>
		public static string persistentDataPath
		{
			get { return dataPath ?? Directory.GetCurrentDirectory(); }
			// Unity's persistentDataPath is read-only; here the host can set it, and the prefs
			// loaded so far are dropped so the next read uses the file in the new folder.
			set { dataPath = value; PlayerPrefs.Reload(); }
		}
		/// <summary>True once Quit was called: the host ends its loop.</summary>
		public static bool isQuitting { get { return quitRequested; } }

		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Debug.Log("[Application] open " + url); }
		/// <summary>
		/// Only logs; unlike Unity, no image file is written.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) { Debug.Log("[Application] screenshot " + filename); }

		/// <summary>Ends the loop; as on a device, the saves are written when the game quits.</summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			quitRequested = true;
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							if (parts.Length != 3) continue;
							string text = Unescape(parts[2]);
							values[Unescape(parts[1])] = parts[0] == "int" ? int.Parse(text, CultureInfo.InvariantCulture)
								: parts[0] == "float" ? float.Parse(text, CultureInfo.InvariantCulture) : (object)text;
						}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }

		static string Unescape(string s)
		{
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
				if (s[i] == '\\' && i + 1 < s.Length) { i++; b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]); }
				else b.Append(s[i]);
			return b.ToString();
		}

		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string text = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				b.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(text)).Append('\n');
			}
			File.WriteAllText(FilePath, b.ToString());
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }
		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static string GetString(string key) { return GetString(key, string.Empty); }

		// As in Unity, a value stored as another type reads as the default.
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string s ? s : defaultValue; }
	}
}
