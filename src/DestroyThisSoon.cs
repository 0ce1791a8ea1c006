/*
 * Destroys its own GameObject in Start, so the object is removed as soon as it starts.
 */
using UnityEngine;

public class DestroyThisSoon : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Destroy(gameObject);
	}

}
