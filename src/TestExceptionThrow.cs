using System;
using UnityEngine;

/// <summary>
/// Draws a GUILayout area inset 20 pixels from every edge with one button. Pressing it reads a
/// destroyed Camera's aspect and then throws an Exception that nothing here catches.
/// </summary>
public class TestExceptionThrow : MonoBehaviour
{
	
	private Vector2 scrollPosition;

	void OnGUI()
	{
		float buttonHeight = 50.0f;
		GUILayout.BeginArea(new Rect(20, 20, Screen.width - 40, Screen.height - 40));
		if (GUILayout.Button("Throw Exception", GUILayout.Height(buttonHeight)))
		{
			Camera[] cameras = new Camera[] { new Camera() };
			GameObject.Destroy(cameras[0]);
			Debug.Log(cameras[0].aspect);
			// The throw leaves this pass's area without its EndArea call.
			throw new Exception("Unhandled Exception yoyoyo!");
		}
		GUILayout.EndArea();
	}
}
