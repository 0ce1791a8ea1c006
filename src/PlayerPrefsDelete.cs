using System.IO;
using UnityEngine;

public class PlayerPrefsDelete : MonoBehaviour
{
	public bool deleteAllPlayerPrefsOnAwakeInEditor;

	public bool resetTutComplete;

	public bool resetLastLevel;

	private void Awake()
	{
		// Each reset needs its own flag and only runs in the macOS editor.
		if (Application.platform == RuntimePlatform.OSXEditor && resetTutComplete && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			PlayerManager.tutorialComplete = 0;
		}
		if (Application.platform == RuntimePlatform.OSXEditor && resetLastLevel && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			// Writes the PlayerPrefs key directly, which bypasses PlayerManager.
			PlayerPrefs.SetString("lastPlayedLevel", "StonerPlaza_Final");
		}
		if (Application.platform == RuntimePlatform.OSXEditor && deleteAllPlayerPrefsOnAwakeInEditor && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			PlayerPrefs.DeleteAll();
			// Clears user save slots 0 to 4 and cached run-browser files 0 to 14.
			for (int i = 0; i < 5; i++)
			{
				string text = Application.persistentDataPath + "/StonerPlaza_Final_USER_SAVE_SLOT_" + i;
				FileInfo fileInfo = new FileInfo(text);
				if (fileInfo != null || fileInfo.Exists)
				{
					if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
					{
						text = "/private" + text;
					}
					File.Delete(text);
				}
			}
			for (int j = 0; j < 15; j++)
			{
				string text2 = Application.persistentDataPath + "/StonerPlaza_Final_CACHED_RUN_BROWSER_RUNS_" + j;
				FileInfo fileInfo2 = new FileInfo(text2);
				if (fileInfo2 != null || fileInfo2.Exists)
				{
					if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
					{
						text2 = "/private" + text2;
					}
					File.Delete(text2);
				}
			}
		}
	}
}
