using UnityEngine;

/// <summary>
/// In the app's first scene (Analytics_Final), beside the services' start-ups: goes on to the
/// loading scene, marking its first load so that it plays the first-launch intro.
/// </summary>
public class FirstSceneLoader : MonoBehaviour
{
	void Start()
	{
		PlayerPrefs.SetInt("isLoadingFirstSceen", 1);
		Application.LoadLevel("Loading_Final");
	}
}
