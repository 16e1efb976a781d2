/*
 * Six invite reply outcomes numbered 0 to 5, with Accepted as the zero default.
 */
using UnityEngine;

public enum GK_InviteRecipientResponse {
	Accepted = 0,
	Declined = 1,
	Failed = 2,
	Incompatible = 3,
	UnableToConnect = 4,
	NoAnswer = 5
}
