using UnityEngine;

/// <summary>
/// Works out the height a 640-wide loading screen needs to fill the device's screen; the blur
/// backgrounds are sized with it.
/// </summary>
public class LoadingScreenAspectRatio : MonoBehaviour
{
	public static int screenHeight;

	void Awake()
	{
		screenHeight = Mathf.RoundToInt(640f * Screen.height / Screen.width);
	}
}
