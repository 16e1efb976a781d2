/*
 * Gender values with Unknown as the zero default, then Male and Female.
 */
using UnityEngine;

public enum GoogleGender {
	Unknown = 0,
	Male = 1,
	Female = 2
}
