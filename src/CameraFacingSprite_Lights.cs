using UnityEngine;

/// <summary>
/// Turns the object about the vertical axis only, so it faces along the camera's view but stays
/// upright.
/// </summary>
public class CameraFacingSprite_Lights : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	    Vector3 dir = Camera.main.transform.forward;
	    // Flattening y keeps it from tilting; if the camera looks straight down, dir becomes zero
	    // and LookRotation gets a zero vector.
	    dir.y = 0;
	    this.transform.rotation = Quaternion.LookRotation(dir);
	}
}
