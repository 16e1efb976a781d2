// Stand-in for the Giftiz SDK: no partner event runs, so its button stays hidden.
using UnityEngine;

public static class GiftizBinding
{
	public enum GiftizButtonState { NoEvent, EventNotStarted, EventInProgress, EventEnded }
	public static GiftizButtonState giftizButtonState = GiftizButtonState.NoEvent;
	public static void buttonClicked() { Debug.Log("[Giftiz] button clicked"); }
}
