/*
 * A button reads the name of a null GameObject, which throws a NullReferenceException when
 * clicked.
 */
using UnityEngine;

public class CrashCreator : MonoBehaviour
{
	private void OnGUI ()
	{
		if (GUI.Button (new Rect (0, 0, 150, 150), "Crash")) {
			GameObject p = null;
			Debug.Log (p.name);

		}
	}
}
