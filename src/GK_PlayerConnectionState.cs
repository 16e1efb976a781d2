/*
 * Player connection state with Unknown as the zero default, then Connected and Disconnected.
 */
using UnityEngine;

public enum GK_PlayerConnectionState {
	Unknown = 0,
	Connected = 1,
	Disconnected = 2
}
