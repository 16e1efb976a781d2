// Stand-in for the Android native plugin's Google Play Games part: SA_Singleton, sign-in through
// GooglePlayConnection, scores and achievements kept by GooglePlayManager and reported through
// ActionScoreSubmited; the leaderboard and achievement views are logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class SA_Singleton<T> where T : new()
{
	static T single;
	static bool made;

	public static T instance { get { if (!made) { single = new T(); made = true; } return single; } }
	public static T Instance { get { return instance; } }
	internal static void Clear() { made = false; single = default(T); }
}

/// <summary>The plugin's connection state, compared with the game's GPConnectionState values.</summary>
public struct GooglePlayState
{
	internal int value;
	public static bool operator ==(GooglePlayState s, Enum e) { return s.value == Convert.ToInt32(e); }
	public static bool operator !=(GooglePlayState s, Enum e) { return !(s == e); }
	public override bool Equals(object o) { return o is GooglePlayState s && s.value == value; }
	public override int GetHashCode() { return value; }
}

public class GooglePlayConnectionResult
{
	public bool IsSuccess;
	public int code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	internal const int Disconnected = 1, Connected = 3;
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };
	public static GooglePlayState state = new GooglePlayState { value = Disconnected };
	public bool isInitialized;

	internal static void Reset()
	{
		ActionConnectionResultReceived = delegate { };
		state = new GooglePlayState { value = Disconnected };
		Clear();
	}

	/// <summary>
	/// Signs in at once and reports success synchronously, where the real plugin asks Google Play
	/// Games services and answers later.
	/// </summary>
	public void Connect()
	{
		isInitialized = true;
		state = new GooglePlayState { value = Connected };
		Debug.Log("[GooglePlay] signed in");
		ActionConnectionResultReceived(new GooglePlayConnectionResult { IsSuccess = true, code = 0 });
	}

	public void connect() { Connect(); }
}

public class GP_LeaderboardResult
{
	public bool isSuccess;
	public string leaderboardId;
	public long score;
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public static Action<GP_LeaderboardResult> ActionScoreSubmited = delegate { };
	readonly Dictionary<string, long> scores = new Dictionary<string, long>();
	readonly HashSet<string> achievements = new HashSet<string>();

	internal static void Reset()
	{
		ActionScoreSubmited = delegate { };
		Clear();
	}

	/// <summary>Keeps the best score of each board; it fails while the player is not signed in.</summary>
	public void SubmitScoreById(string leaderboardId, long score)
	{
		bool signedIn = GooglePlayConnection.state.value == GooglePlayConnection.Connected;
		if (signedIn)
		{
			long best;
			// Scores stay in this in-memory table until Reset; the real plugin sends them to the
			// leaderboard service.
			scores[leaderboardId] = scores.TryGetValue(leaderboardId, out best) && best > score ? best : score;
		}
		Debug.Log("[GooglePlay] score " + score + " to " + leaderboardId + (signedIn ? string.Empty : " failed: not signed in"));
		ActionScoreSubmited(new GP_LeaderboardResult { isSuccess = signedIn, leaderboardId = leaderboardId, score = score });
	}

	public void UnlockAchievementById(string achievementId)
	{
		// Unlocks are kept only in this in-memory set; no service is contacted.
		if (achievements.Add(achievementId)) Debug.Log("[GooglePlay] achievement unlocked: " + achievementId);
	}

	public void reportAchievement(string achievementName) { UnlockAchievementById(achievementName); }
	/// <summary>
	/// Only logs; the real call opens the Play Games leaderboard screen.
	/// </summary>
	public void ShowLeaderBoardsUI() { Debug.Log("[GooglePlay] leaderboards shown"); }
	public void showLeaderBoardsUI() { ShowLeaderBoardsUI(); }
	public void ShowLeaderBoardById(string leaderboardId) { Debug.Log("[GooglePlay] leaderboard shown: " + leaderboardId); }
	public void showLeaderBoard(string leaderboardName) { ShowLeaderBoardById(leaderboardName); }
	public void showAchievementsUI() { Debug.Log("[GooglePlay] achievements shown"); }
}
