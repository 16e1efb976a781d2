using UnityEngine;

/// <summary>
/// Score achievement.
/// </summary>
[System.Serializable]
public class ScoreAchievement {
	public int score;		// score to reach to unlock this
	public string id;		// ID of the achievement
}
