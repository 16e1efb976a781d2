/*
 * Time window choices TODAY, WEEK and ALL_TIME, numbered 0 to 2.
 */
using UnityEngine;

public enum GK_TimeSpan {
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2

}
