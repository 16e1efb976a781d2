// Stand-in for the Facebook SDK: a feed post is logged as the share dialog would show it.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null, Action<object> callback = null)
	{
		Debug.Log("[Facebook] feed: " + linkName + " " + link + " " + linkDescription);
	}
}
