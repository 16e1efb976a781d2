/*
 * Match kind: TurnBased is 0, the default, and RealTime is 1.
 */
using UnityEngine;

public enum GK_MatchType {
	TurnBased = 0,
	RealTime = 1
}
