/*
 * When the alpha tween finishes exactly on the chosen end value, 0 or 1, it hands SetInactive to
 * DHTools' InvokeNextFrame instead of deactivating the object inline.
 */
using UnityEngine;

public class DeactivateAfterTween : MonoBehaviour {

	public TweenAlpha tweener;
	
	public TweenVal deactivateOnTweenTo = TweenVal.zero;

	public enum TweenVal{
		zero,
		one
	};
	
	public void OnTweenFinished() {
		if (tweener.value == ((deactivateOnTweenTo == TweenVal.zero) ? 0.0f : 1.0f)){
			DHTools.Instance.InvokeNextFrame(SetInactive);
		}
	}

	void SetInactive(){
		gameObject.SetActive(false);
	}
}
