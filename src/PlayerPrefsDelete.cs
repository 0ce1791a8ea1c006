/*
 * On Awake, and only when running in the macOS editor, resets player data for testing, depending
 * on three inspector flags. These can clear tutorial completion, set the last level to
 * "StonerPlaza_Final", or wipe all PlayerPrefs. A full wipe also deletes the numbered user save
 * slot files and cached run browser files under the persistent data path.
 */
using System.IO;
using UnityEngine;

public class PlayerPrefsDelete : MonoBehaviour
{
	public bool deleteAllPlayerPrefsOnAwakeInEditor;

	public bool resetTutComplete;

	public bool resetLastLevel;

	private void Awake()
	{
		// The leading OSXEditor check makes the trailing platform test redundant, so each block
		// depends only on that platform and its flag.
		if (Application.platform == RuntimePlatform.OSXEditor && resetTutComplete && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			PlayerManager.tutorialComplete = 0;
		}
		if (Application.platform == RuntimePlatform.OSXEditor && resetLastLevel && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			PlayerPrefs.SetString("lastPlayedLevel", "StonerPlaza_Final");
		}
		if (Application.platform == RuntimePlatform.OSXEditor && deleteAllPlayerPrefsOnAwakeInEditor && (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor))
		{
			PlayerPrefs.DeleteAll();
			// Slot files are numbered from 0 to RunManager.userSaveSlots minus one. File.Delete
			// doesn't throw if a file is missing.
			for (int i = 0; i < RunManager.userSaveSlots; i++)
			{
				string saveSlotPath = Application.persistentDataPath + "/StonerPlaza_Final_USER_SAVE_SLOT_" + i;
				FileInfo saveSlotFile = new FileInfo(saveSlotPath);
				if (saveSlotFile != null || saveSlotFile.Exists)
				{
					if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
					{
						saveSlotPath = "/private" + saveSlotPath;
					}
					File.Delete(saveSlotPath);
				}
			}
			for (int j = 0; j < RunManager.publicRunSlots; j++)
			{
				string cachedRunsPath = Application.persistentDataPath + "/StonerPlaza_Final_CACHED_RUN_BROWSER_RUNS_" + j;
				FileInfo cachedRunsFile = new FileInfo(cachedRunsPath);
				if (cachedRunsFile != null || cachedRunsFile.Exists)
				{
					if (Application.platform != RuntimePlatform.OSXEditor && Application.platform != RuntimePlatform.WindowsEditor)
					{
						cachedRunsPath = "/private" + cachedRunsPath;
					}
					File.Delete(cachedRunsPath);
				}
			}
		}
	}
}
