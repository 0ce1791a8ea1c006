/*
 * Holds a first-wins singleton that reads the last played level straight from PlayerPrefs and
 * stores the currently loaded scene name through PlayerManager.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
	private static PlayerPrefsManager _instance = null;

	public static PlayerPrefsManager Instance
	{
		get
		{
			return _instance;
		}
	}

	public string lastPlayedLevel
	{
		get
		{
			return PlayerPrefs.GetString("lastPlayedLevel");
		}
	}

	public void StoreLastPlayedLevel()
	{
		PlayerManager.lastPlayedLevel = Application.loadedLevelName;
	}

	/// <summary>
	/// Unlike LoadingScreenManager, this doesn't keep its object alive across scene loads.
	/// </summary>
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
	}
}
