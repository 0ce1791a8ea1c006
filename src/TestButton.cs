using UnityEngine;

/// <summary>
/// Draws an immediate-mode button labelled Test in the screen's top-left corner on each GUI pass.
/// </summary>
public class TestButton : MonoBehaviour{

	void OnGUI()
	{
		if(GUI.Button(new Rect(0,0, 100, 100), "Test"))
		{
		}
	}
}
