/*
 * Two buttons step vol down or up by one, apply it to AudioListener.volume and show the current
 * value.
 */
using UnityEngine;

public class AudioVolTest : MonoBehaviour
{
	private float vol;

	private void OnGUI ()
	{
		if (GUI.Button (new Rect (10, 10, 100, 100), "-" + vol)) {
			vol--;
			AudioListener.volume = vol;
		}

		if (GUI.Button (new Rect (250, 10, 100, 100), "+" + vol)) {
			vol++;
			AudioListener.volume = vol;
		}
	}
}
