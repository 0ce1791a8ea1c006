/*
 * Persistent scene bootstrapper. Awake sets time scale and frame rate and keeps the root across
 * loads. If the level was opened directly, Awake remembers it, loads Analytics_Final and destroys
 * this scene's tagged component roots. Each later level load stores the level, removes duplicates,
 * sets quality and snapshots the menu toggle states. InitializeScene attaches the tutorial
 * animations to the player and initializes the managers, and may finish with OnCloudComplete,
 * which unpauses the scene. DoFadeOut then schedules FadeOut, which restores the menu states,
 * reverses the init toggles and re-enables touches.
 */
using System;
using UnityEngine;

public class HouseKeeping : MonoBehaviour {
	
	/// <summary>
	/// Set only by the first Awake; Instance returns null until then and never creates one.
	/// </summary>
	private static HouseKeeping _instance = null;
	public Transform trickTutAnimationsCharObj;
	public Transform trickTutAnimationsCamObj;
	public Transform stackedAnim;
	public bool resetChallenges;
	
	public UITexture[] blurBackgrounds;
	
	public int setCurrencyOnLoad;
	
	public bool deleteAllPlayerPrefsOnAwake;
	
	public bool doTutorial = false;
	
	public float timeScale;
	public int frameRate;
	
	
	public void TimeScaleZero() {
		Time.timeScale = 0;
	}
	
	public void TimeScaleNormal() {
		Time.timeScale = timeScale;
	}
	
	public void TimeScaleZeroNextFrame() {
	}
		
	public void InitializeScene() {
		Debug.Log("InitializeScene : HouseKeeping");
		
		// The tutorial animation objects live under this persistent root but are reparented onto
		// the current PlayerController's nodes and zeroed there, so they follow that player.
		trickTutAnimationsCharObj.parent = PlayerController.Instance.trickTutAnimationsCharNode;
		trickTutAnimationsCharObj.localPosition = Vector3.zero;
		trickTutAnimationsCharObj.localRotation = Quaternion.identity;
		
		trickTutAnimationsCamObj.parent = PlayerController.Instance.trickTutAnimationsCamNode;
		trickTutAnimationsCamObj.localPosition = Vector3.zero;
		trickTutAnimationsCamObj.localRotation = Quaternion.identity;
		
		// stackedAnim takes the camera node as its parent but keeps its own local offset.
		stackedAnim.parent = trickTutAnimationsCamObj.parent;
		
		PlayerController.Instance.stackedTutAnim = stackedAnim;
		PlayerController.Instance.trickTutAnimsCam = trickTutAnimationsCamObj;
		PlayerController.Instance.trickTutAnimsBoard = trickTutAnimationsCharObj;
		
		// Touch input stays off through initialization; only FadeOut turns it back on.
		GameTouchesOff();
		
		PlayerController.Instance.Initialize();
		
		RunManager.Instance.Initialize();
		RunManager.Instance.ResetState();
		SetGameObjectArrayState(thingsToTurnOnForSceneInit, true);
		SetGameObjectArrayState(thingsToTurnOffForSceneInit, false);

  		 // Without cloud features, cached run files are the source for this level's run list.
  		 if  ( !CloudManager.Instance.cloudFeaturesEnabled) RunManager.Instance.BuildRunListFromCachedFilesForLevel();
		AudioManager.Instance.Initialize();
		 
		
		GameManager.Instance.Initialize();
		TrickManager.Instance.Initialize();
		AssetManager.Instance.Initialize();
		TutorialManager.Instance.Initialize();
		RunManager.Instance.BuildSavedRunList();
		
		
		// Without cloud features, and always on Tutorial_Final, initialization finishes here;
		// otherwise this method does not call OnCloudComplete.
		if  (!CloudManager.Instance.cloudFeaturesEnabled || Application.loadedLevelName == "Tutorial_Final") OnCloudComplete();
	}
	
	public void OnCloudComplete() {
		Debug.Log("OnCloudComplete : HouseKeeping");
	    UIManager.Instance.Initialize();
	    AssetManager.Instance.Initialize();
		UnPauseScene();
	}
	
	public void DoFadeOut() {
		PlayerController.Instance.InitCharacter();
		EventManager.OnInitializationCompleteEvent();
		// Invoke runs on scaled time, so the half-second delay only elapses while Time.timeScale
		// is not zero; OnCloudComplete restores it through UnPauseScene.
		Invoke("FadeOut", .5f);
	}
	
	
	private void StopScreenRecording() {
		ScreenRecorder.StopRecording();
	}
	
	private void GameTouchesOff() {
		PlayerController.Instance.gameTouchesActive = false;
	}
	
	
	void SetBlurBackgroundAspects() {
		foreach (UITexture thisBlurBackground in blurBackgrounds) {
			thisBlurBackground.SetDimensions(640, LoadingScreenAspectRatio.screenHeight);
		}
	}

	private void FadeOut() {
	
		// Restores the menu active states captured in OnLevelWasLoaded or
		// StoreGameObjectArrayStatesNow, then reverses the scene-init toggles set in
		// InitializeScene.
		RetrieveGameObjectArrayStates(menuToggleContent, savedMenuToggleContentStates);
		
		PlayerController.Instance.StoreLoadingScreenSnapshot();
		TimeScaleNormal();
		
		UIManager.Instance.FadeLoadingUnderlayOutWithDelay(0.5f);
		UIManager.Instance.FadeLoadingText(false);
		
		SetGameObjectArrayState(thingsToTurnOnForSceneInit, false);
		SetGameObjectArrayState(thingsToTurnOffForSceneInit, true);
		
		GameManager.Instance.SceneInitComplete();
		LoadingScreenManager.Instance.isLoadingNewLevel = false;
		LoadingScreenManager.Instance.stillLoading = false;
		EventManager.OnSceneInitCompleteEvent();
		PlayerController.Instance.gameTouchesActive = true;
		ScreenRecorder.Initialize();
	}
	
	public void PauseScene() {
		Debug.Log("PauseScene : HouseKeeping");
		TimeScaleZero();
		UIManager.Instance.UICameraEnabled = false;
		PlayerController.Instance.enabled = false;
	}
	
	public void UnPauseScene() {
		TimeScaleNormal();
		UIManager.Instance.UICameraEnabled = true;
		PlayerController.Instance.enabled = true;
	}
	
	public void TurnThingsOffNow() {
		SetGameObjectArrayState(thingsToTurnOffForSceneInit, false);
	} 
	
	public void StoreGameObjectArrayStatesNow() {
		StoreGameObjectArrayStates(menuToggleContent, savedMenuToggleContentStates);
	}
	
	/// <summary>
	/// stateArray must be at least as long as objectArray; a null object leaves its saved state
	/// unchanged.
	/// </summary>
	private void StoreGameObjectArrayStates (GameObject[] objectArray, bool[] stateArray) {
		for (int i = 0 ; i < objectArray.Length ; i++) {
			if (objectArray[i] != null) stateArray[i] = objectArray[i].activeSelf;
		}
	}
	
	private void RetrieveGameObjectArrayStates (GameObject[] objectArray, bool[] stateArray) {
		for (int i = 0 ; i < objectArray.Length ; i++) {
			if (objectArray[i] != null) objectArray[i].active = stateArray[i];
		}
	}
	
	/// <summary>
	/// Every element must be non-null; a null entry throws.
	/// </summary>
	private void SetGameObjectArrayState(GameObject[] thisArray, bool state) {
		foreach (GameObject thisObject in thisArray) {
			thisObject.active = state;
		}
	}
	
	
	
	/// <summary>
	/// When more than one object carries either tag, this whole root hierarchy is destroyed through
	/// DHTools.
	/// </summary>
	private void CheckForDuplicateSceneComponentPrefabs() {
		if (duplicateSceneComponentsExist) {
			DHTools.DestroyGameObjectWithMeshes(transform.root.gameObject);
		}
	}
	
	private bool duplicateSceneComponentsExist {
		get {
			return (GameObject.FindGameObjectsWithTag("SceneComponents").Length > 1 || GameObject.FindGameObjectsWithTag("PlayerController").Length > 1);
		}
	}
	
	
	public static HouseKeeping Instance {
		get {
			return _instance;
		}
	}
	
	public GameObject[] thingsToTurnOffForSceneInit;
	public GameObject[] thingsToTurnOnForSceneInit;
	
	public GameObject[] menuToggleContent;
	public bool[] savedMenuToggleContentStates;
	
	private bool loadedStraightIntoLevel {
		get {
			// True when there are no duplicates and no CloudManager exists yet, which Awake treats
			// as the level having been opened directly.
			return (!duplicateSceneComponentsExist && GameObject.FindObjectsOfType(typeof(CloudManager)).Length==0);
		}
	}
	
	
	void OnLevelWasLoaded() {
		Debug.Log("OnLevelWasLoaded : HouseKeeping");
			// The loading and quit scenes skip the per-level setup.
			if (Application.loadedLevelName != "Loading_Final" && Application.loadedLevelName != "QuitScene_Final") {
			PlayerPrefsManager.Instance.StoreLastPlayedLevel();
			CheckForDuplicateSceneComponentPrefabs();
			QualityManager.Instance.SetQualityLevelAndScreenSize();
			StoreGameObjectArrayStates(menuToggleContent, savedMenuToggleContentStates);
		}
	}

	void Awake() {
		
		// Makes Mono's XML serializer use reflection instead of generating code at run time.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		Debug.Log("Awake : HouseKeeping");

		
		//Set Single Instance to only be the one instance
		if (_instance == null) _instance = this;

		Time.timeScale = timeScale;
		Application.targetFrameRate = frameRate;
		DontDestroyOnLoad(transform.root.gameObject);
		if (loadedStraightIntoLevel) {
			PlayerPrefs.SetString("lastPlayedLevel", Application.loadedLevelName);
			Application.LoadLevel("Analytics_Final");
			enabled = false;
			var destroySceneComponents = GameObject.FindWithTag("SceneComponents").transform;
			// Tags are cleared first because Destroy is deferred to the end of the frame; without
			// this, tag lookups such as duplicateSceneComponentsExist would still find these
			// objects this frame.
			destroySceneComponents.tag = "";
			destroySceneComponents.active = false;
			Destroy(destroySceneComponents.gameObject);
			var destroyPlayerController = GameObject.FindWithTag("PlayerController").transform;
			destroyPlayerController.tag = "";
			destroyPlayerController.active = false;
			Destroy(destroyPlayerController.gameObject);
			
		} 
	}
}
