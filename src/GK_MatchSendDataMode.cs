/*
 * Send mode for match data: RELIABLE is 0 and UNRELIABLE is 1.
 */
using UnityEngine;


public enum GK_MatchSendDataMode {
	RELIABLE = 0,
	UNRELIABLE = 1
}
