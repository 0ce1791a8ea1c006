/*
 * Cross-fades camera2 to camera1 through ScreenWipe for tweenerTimeReference's duration, with
 * FadeIn and FadeOut differing only in fadeForwards. inProgress drops any request made while a
 * fade runs.
 */
using UnityEngine;
using System.Collections;

public class CameraFader : MonoBehaviour {
	
	public ScreenWipe screenWipe;
	public Camera camera1;
	public Camera camera2;
	public UITweener tweenerTimeReference;
	
	private bool inProgress;
	private bool swap;
	
	
	void OnEnable()
	{
		inProgress =false;
	}
	
	void OnDisable()
	{
		screenWipe.enabled = false;
	}
	
	public void FadeIn()
	{
		StartCoroutine("DoFadeIn");
	}
	
	public void FadeOut()
	{
		StartCoroutine("DoFadeOut");
	}
	
	IEnumerator DoFadeIn()
	{
		screenWipe.enabled = true;
		// The wipe is enabled even when the request is dropped.
		if(inProgress) yield break;
		inProgress = true;
		ScreenWipe.use.fadeForwards = true;
		yield return StartCoroutine(
			ScreenWipe.use.CrossFadePro(
				camera2, camera1, tweenerTimeReference.duration
			)
		);
		inProgress = false;
	}

	IEnumerator DoFadeOut()
	{
		screenWipe.enabled = true;
		if(inProgress) yield break;
		inProgress = true;
		ScreenWipe.use.fadeForwards = false;

		yield return StartCoroutine(
			ScreenWipe.use.CrossFadePro(
				camera2, camera1, tweenerTimeReference.duration
			)
		);
		inProgress = false;
	}
}
