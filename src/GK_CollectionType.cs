/*
 * Collection scope with FRIENDS as 0 and GLOBAL as 1, the reverse of GPCollectionType.
 */
using UnityEngine;

public enum GK_CollectionType {
	GLOBAL = 1,
	FRIENDS = 0
}
