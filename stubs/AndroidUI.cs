// Stand-in for the Android native plugin's popups and sharing: AndroidMessage, AndroidDialog,
// AndroidRateUsPopUp, CEvent with its dispatcher, and AndroidSocialGate. Each is logged as a
// device would show it; a dialog stays open until something dispatches its "complete" event.
using System.Collections.Generic;
using UnityEngine;

public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public readonly string name;
	public readonly object data;
	public readonly EventDispatcher dispatcher;
	public CEvent(string name, object data, EventDispatcher dispatcher) { this.name = name; this.data = data; this.dispatcher = dispatcher; }
}

public class EventDispatcher
{
	readonly Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<DataEventHandlerFunction>();
		listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
	}

	/// <summary>What the device does when the user answers: the listeners get the answer as data.</summary>
	public void dispatch(string eventName, object data)
	{
		if (!listeners.ContainsKey(eventName)) return;
		foreach (DataEventHandlerFunction handler in listeners[eventName].ToArray()) handler(new CEvent(eventName, data, this));
	}
}

public class AndroidMessage : EventDispatcher
{
	public static AndroidMessage Create(string title, string message)
	{
		Debug.Log("[Android] message \"" + title + "\": " + message);
		return new AndroidMessage();
	}
}

public class AndroidDialog : EventDispatcher
{
	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		Debug.Log("[Android] dialog \"" + title + "\": " + message + " [" + yes + "] [" + no + "]");
		return new AndroidDialog();
	}
}

public class AndroidRateUsPopUp : EventDispatcher
{
	public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
	{
		Debug.Log("[Android] rate popup \"" + title + "\": " + message + " [" + yes + "] [" + later + "] [" + no + "] " + url);
		return new AndroidRateUsPopUp();
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
	{
		Debug.Log("[Android] share with " + packageNamePattern + ": " + caption + " " + message);
	}

	public static void SendMail(string subject, string body, string title, string recipients, Texture2D texture)
	{
		Debug.Log("[Android] mail to " + recipients + ": " + subject);
	}
}
