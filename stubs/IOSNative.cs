// Stand-in for the iOS native plugin: ISN_Singleton, IOSSharedApplication, ISN_CheckUrlResult and
// IOSDialogResult. The game is the Android build, so these only compile and log.
using System;
using UnityEngine;

public enum IOSDialogResult { YES, NO, RATED, REMIND, DECLINED }

/// <summary>The iOS plugin's singleton: the same lazy instance as the Android plugin's SA_Singleton.</summary>
public abstract class ISN_Singleton<T> : SA_Singleton<T> where T : new() { }

public class ISN_CheckUrlResult
{
	public bool IsSucceeded;
}

public class IOSSharedApplication : ISN_Singleton<IOSSharedApplication>
{
	public static Action<ISN_CheckUrlResult> OnUrlCheckResultAction = delegate { };
	public void OpenUrl(string url) { Debug.Log("[iOS] open " + url); }
}
