using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's flow between loading a level, playing it and browsing runs. Once a level's scene
/// is initialised and no cloud callback is pending, it starts HouseKeeping's fade-out, which ends
/// the loading.
/// </summary>
public class GameManager : MonoBehaviour
{
	public static GameManager Instance;
	public bool didRecordVideoLastRun;
	public bool sceneIsReady;
	// The player's own skater and board, hidden while the run browser shows another run.
	public GameObject[] characterComponents = new GameObject[0];

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Called while HouseKeeping initialises the scene, before its cloud work is done.
	/// </summary>
	public void Initialize()
	{
		StartCoroutine(FadeOutWhenCloudComplete());
	}

	/// <summary>
	/// HouseKeeping.OnCloudComplete comes first: straight from InitializeScene without cloud work,
	/// else from the queued cloud callback that takes the pending count to 0.
	/// </summary>
	IEnumerator FadeOutWhenCloudComplete()
	{
		yield return null;
		while (CloudManager.Instance.callbackPendingCount > 0)
		{
			yield return null;
		}
		HouseKeeping.Instance.DoFadeOut();
	}

	public void SceneInitComplete()
	{
		sceneIsReady = true;
	}

	public void OnLoadNewSceneWait()
	{
		sceneIsReady = false;
		RunManager.Instance.isRecording = false;
	}

	public void LoadNewScene(string levelName)
	{
		LoadingScreenManager.Instance.LoadNewScene(levelName);
	}

	/// <summary>
	/// Browsing runs ends the recording of the player's run; nothing is entered while a level
	/// loads.
	/// </summary>
	public void TryEnterRunBrowser()
	{
		if (sceneIsReady)
		{
			RunManager.Instance.isRecording = false;
		}
	}

	public void ActivateCharacterComponents()
	{
		SetCharacterComponentsActive(true);
	}

	public void DeactivateCharacterComponents()
	{
		SetCharacterComponentsActive(false);
	}

	void SetCharacterComponentsActive(bool isActive)
	{
		foreach (GameObject characterComponent in characterComponents)
		{
			characterComponent.SetActive(isActive);
		}
	}

	/// <summary>
	/// After a save the browser goes back to browsing, where the saved slot's run can be watched.
	/// </summary>
	public void OnFinishSavingRun()
	{
		RunManager.Instance.M50Manager.SetBrowsingMode();
	}
}
