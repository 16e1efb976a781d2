// Stand-in for the Parse SDK's remote config (namespace Parse). The dashboard is the file
// ParseConfig.txt beside the saves, read at each fetch when it is there: one key a line, a tab,
// then the list's items separated by commas. GetAsync fetches it into CurrentConfig and completes
// at once; a null dashboard is an unreachable server and faults the fetch.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Parse
{
	public class ParseConfig
	{
		readonly Dictionary<string, object> values;
		ParseConfig(Dictionary<string, object> values) { this.values = values; }

		public static Dictionary<string, object> Dashboard = new Dictionary<string, object>();
		public static ParseConfig CurrentConfig = new ParseConfig(new Dictionary<string, object>());

		internal static void Reset()
		{
			Dashboard = new Dictionary<string, object>();
			CurrentConfig = new ParseConfig(new Dictionary<string, object>());
		}

		public static ParseTask<ParseConfig> GetAsync()
		{
			if (Dashboard == null) return new ParseTask<ParseConfig>(null, true);
			string file = Path.Combine(Application.persistentDataPath, "ParseConfig.txt");
			if (File.Exists(file))
			{
				Dashboard = new Dictionary<string, object>();
				foreach (string line in File.ReadAllLines(file))
				{
					string[] cells = line.Split('\t');
					if (cells.Length == 2) Dashboard[cells[0]] = new List<string>(cells[1].Split(','));
				}
			}
			CurrentConfig = new ParseConfig(new Dictionary<string, object>(Dashboard));
			return new ParseTask<ParseConfig>(CurrentConfig, false);
		}

		public bool TryGetValue<T>(string key, out T result)
		{
			object value;
			if (values.TryGetValue(key, out value) && value is T typed)
			{
				result = typed;
				return true;
			}
			result = default(T);
			return false;
		}
	}

	/// <summary>A finished fetch: continuations run at once on the caller's thread.</summary>
	public class ParseTask<T>
	{
		public readonly T Result;
		public readonly bool IsFaulted;
		public ParseTask(T result, bool faulted) { Result = result; IsFaulted = faulted; }
		public void ContinueWith(Action<ParseTask<T>> continuation) { continuation(this); }
	}
}
