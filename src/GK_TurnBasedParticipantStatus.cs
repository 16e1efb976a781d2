/*
 * Six participant statuses numbered 0 to 5, starting from Unknown at 0.
 */
using UnityEngine;

public enum GK_TurnBasedParticipantStatus {
	Unknown = 0,
	Invited = 1,
	Declined = 2,
	Matching = 3,
	Active = 4,
	Done = 5
}
