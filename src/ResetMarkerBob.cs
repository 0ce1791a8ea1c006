/*
 * Places a marker raised by heightOffset and turns it each frame to face the player's main camera,
 * which it gets from PlayerController.Instance.
 */
using UnityEngine;

public class ResetMarkerBob : MonoBehaviour 
{
	public Transform mainCamera;
	private Vector3 _markerPos;
	public float bobSpeed;
	public float spinSpeed;
	public float bobMag;
	public float heightOffset;

	public Vector3 markerPos
	{
		get
		{
			return _markerPos;	
		}
		
		// Example: assigning (1, 0, 2) with heightOffset 0.5 stores and moves to (1, 0.5, 2); the
		// getter returns the raised value.
		set
		{
			_markerPos = value + new Vector3(0.0f, heightOffset, 0.0f);
			transform.position = _markerPos;
		}
	}
	
	void Update()
	{
		transform.LookAt(PlayerController.Instance.mainCameraTransform);
	}
}
