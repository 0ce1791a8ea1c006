// Stands in for the Unity-wiki ScreenWipe script: CrossFadePro waits its time, then swaps the cameras
// (nothing is drawn headless).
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
		cam2.gameObject.SetActive(true);
		cam2.enabled = true;
		cam1.enabled = false;
		cam1.gameObject.SetActive(false);
	}
}
