using UnityEngine;

public class SetFrameRate : MonoBehaviour {

	public int rate = 60;
	// Use this for initialization
	void Start () {
		// This is set once at Start. Changing rate afterwards has no effect.
		Application.targetFrameRate = rate;
	}
	
}
