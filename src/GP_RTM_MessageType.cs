/*
 * Two parallel enums; in each, reliable is 0 and unreliable is 1.
 */
using UnityEngine;


public enum GP_RTM_PackageType {
	RELIABLE = 0,
	UNRELIABLE = 1
}

public enum GP_RTM_MessageType {
	Reliable = 0,
	Unreliable = 1,
}
