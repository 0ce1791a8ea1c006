using UnityEngine;

/// <summary>
/// Message handlers that only log. OnFailed is the only one that includes the error text it
/// receives.
/// </summary>
public class YoutubeCallbacks : MonoBehaviour {
	void OnAuth ( string error ) {
		Debug.Log("CB onAuth");
	}
	void OnCompleted ( string error ) {
		Debug.Log("CB completed without errors");
	}
	void OnCancelled ( string error ) {
		Debug.Log("CB Cancelled by user ");
	}
	void OnFailed ( string error ) {
		Debug.Log("CB Error "+ error);
	}
}
