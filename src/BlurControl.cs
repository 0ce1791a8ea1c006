/*
 * Drives a material's blur size from held input buttons. It keeps the value between 0 and 20 and
 * shows it on screen.
 */
using UnityEngine;

public class BlurControl : MonoBehaviour
{
	private float value;
	
	void Start ()
	{
		value = 10;
		transform.renderer.material.SetFloat("_blurSizeXY", value);
	}
	
	void Update ()
	{
		if (Input.GetButton("Up"))
		{
			value = value + Time.deltaTime;
			if (value > 20)
				value = 20;
			transform.renderer.material.SetFloat("_blurSizeXY", value);
		}
		else if (Input.GetButton("Down"))
		{
			// The value falls by one unit per second. For example, from 10 over a 0.5 s frame it
			// drops to 9.5, and a negative result clamps to 0.
			value = (value - Time.deltaTime)%20;
			if (value < 0)
				value = 0;
			transform.renderer.material.SetFloat("_blurSizeXY", value);
		}
	}
	
	void OnGUI ()
	{
		GUI.TextArea(new Rect(10, 10, 200, 50), "Press the 'Up' and 'Down' arrows \nto interact with the blur plane\nCurrent value: " + value);
	}
}
