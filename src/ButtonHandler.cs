using UnityEngine;

/// <summary>
/// Optional hook that MyButton asks before running an action itself. The defaults handle
/// nothing, so MyButton's own behaviour stays in force.
/// </summary>
public class ButtonHandler : MonoBehaviour {
	// Returns true when the action was handled here and MyButton must not run it.
	public virtual bool Handle(MyButton.ActionInfo info) {
		return false;
	}

	public virtual void HandleOver(MyButton.ActionInfo info) {
	}

	public virtual void HandleOut(MyButton.ActionInfo info) {
	}
}
