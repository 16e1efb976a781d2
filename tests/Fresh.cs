using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts each test as a first launch: a reset engine, an empty save folder and the game's statics at their initial values.</summary>
public abstract class Fresh : IDisposable
{
	protected readonly string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	protected Fresh()
	{
		Directory.CreateDirectory(saves);
		Restart();
		PlayerPrefs.DeleteAll();
	}

	/// <summary>A new start of the app: what was saved stays, everything else is as at launch.</summary>
	protected void Restart()
	{
		Engine.Reset();
		Application.persistentDataPath = saves;
		foreach (KeyValuePair<FieldInfo, object> initial in Initial) initial.Key.SetValue(null, initial.Value);
	}

	static List<KeyValuePair<FieldInfo, object>> initial;

	/// <summary>The game's static fields as the first launch found them.</summary>
	static List<KeyValuePair<FieldInfo, object>> Initial
	{
		get
		{
			if (initial != null) return initial;
			initial = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Type type in typeof(Game).Assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) initial.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
			}
			return initial;
		}
	}

	protected static void Run(float seconds)
	{
		for (int frames = (int)Math.Round(seconds * 60); frames > 0; frames--) Engine.Frame(1f / 60f);
	}

	public virtual void Dispose() { Directory.Delete(saves, true); }
}
