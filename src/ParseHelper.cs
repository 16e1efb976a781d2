/*
 * Fetches the Parse remote config and tells a callback, stored by Initialize, whether the fetch
 * succeeded; Initialize must run first.
 */
using UnityEngine;
using System;
using Parse;

public class ParseHelper {

	public static ParseHelper instance;

	Action<bool> configCallback;

	public static void Initialize(Action<bool> configCallback) {
		Debug.Log("[ParseHelper] - Initializing.");
		instance = new ParseHelper();
		instance.configCallback = configCallback;
	}

	public static void FetchConfig() {
		Debug.Log("[ParseHelper] - Fetching config ...");
		ParseConfig.GetAsync().ContinueWith (t => {
			if (t.IsFaulted) {
				Debug.Log("[ParseHelper] - Failed to fetch. Using Cached Config.");
				instance.configCallback(false);
			}
			else {
				// Here the task did not fault, so this passes true.
				instance.configCallback(!t.IsFaulted);
			}
		});
	}

}
