using UnityEngine;

public class MenuScreen : BaseClass {
	public int clip;

	public virtual void Init() {
		// initialize the clip to be played
		clip = Animator.StringToHash(name);
	}

	public virtual void Show() {
		gc.SetActive(true);
		if(anim != null) {
			anim.Play(clip);
		}
	}
}
