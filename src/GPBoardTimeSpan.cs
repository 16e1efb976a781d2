/*
 * Time window choices numbered like GK_TimeSpan: TODAY 0, WEEK 1, ALL_TIME 2.
 */
using UnityEngine;

public enum GPBoardTimeSpan {
	TODAY = 0,
	WEEK = 1,
	ALL_TIME = 2
}
