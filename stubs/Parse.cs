// Stand-in for the Parse SDK's remote config (namespace Parse). The dashboard's values are set
// from outside through ParseConfig.Dashboard; GetAsync fetches them into CurrentConfig and
// completes at once; a null dashboard is an unreachable server and faults the fetch.
using System;
using System.Collections.Generic;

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
