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
	    // and the last rotation is kept.
	    dir.y = 0;
	    if (dir != Vector3.zero)
	        this.transform.rotation = Quaternion.LookRotation(dir);
	}
}
