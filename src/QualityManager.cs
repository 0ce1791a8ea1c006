using UnityEngine;

/// <summary>
/// Works out the UI's size from the screen. The UI is laid out 640 units wide (HouseKeeping sizes
/// the blur backgrounds 640 wide), so its height follows the screen's aspect: a 9:16 portrait
/// screen gives 640 x 1138, which layouts above 1000 units high treat as 16:9.
/// </summary>
public class QualityManager : MonoBehaviour
{
	public static QualityManager Instance;
	public float newScreenWidth;
	public float newScreenHeight;
	/// <summary>
	/// The resolution the screen is simulated at, read from the screen.
	/// </summary>
	public Vector2 editorScreenRes;
	/// <summary>
	/// Screens with fewer pixels than 640 x 1136 belong to the older, slower devices.
	/// </summary>
	public bool isSlowDevice;

	const float uiWidth = 640f;

	public void SetQualityLevelAndScreenSize()
	{
		editorScreenRes = new Vector2(Screen.width, Screen.height);
		newScreenWidth = uiWidth;
		newScreenHeight = uiWidth * Screen.height / Screen.width;
		isSlowDevice = Screen.width * Screen.height < 640 * 1136;
	}

	/// <summary>
	/// The sizes are worked out here too, since widgets read them in their own Awake before the
	/// first level load sets them again.
	/// </summary>
	void Awake()
	{
		if(Instance == null)
			Instance = this;

		SetQualityLevelAndScreenSize();
	}
}
