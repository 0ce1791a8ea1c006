using UnityEngine;

public class RotationScript : MonoBehaviour
{
	float rotationAmount = 90f;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns at 90 degrees per second about local z whatever the frame rate, one full turn
		// every 4 seconds.
		this.transform.Rotate(0f, 0f, rotationAmount * Time.deltaTime);
	}
}
