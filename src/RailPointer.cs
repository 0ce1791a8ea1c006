using UnityEngine;

/// <summary>
/// Holds a rail GameObject, which FindRail reads from the Environment-tagged object.
/// </summary>
public class RailPointer : MonoBehaviour {

	public GameObject theRail;
	
}
