// Stands in for the Unity-wiki ScreenWipe script: CrossFadePro waits its time, then swaps the cameras, from cam1
// to cam2, or back from cam2 to cam1 when fadeForwards is false (nothing is drawn headless).
using System.Collections;
using UnityEngine;

public class ScreenWipe : MonoBehaviour
{
	public static ScreenWipe use;
	public bool fadeForwards;

	void Awake() { use = this; }

	public IEnumerator CrossFadePro(Camera cam1, Camera cam2, float time)
	{
		yield return new WaitForSeconds(time);
		if (!fadeForwards) { Camera c = cam1; cam1 = cam2; cam2 = c; }
		cam2.gameObject.SetActive(true);
		cam2.enabled = true;
		cam1.enabled = false;
		cam1.gameObject.SetActive(false);
	}
}
