/*
 * Runs the game's scene loads behind a blurred loading screen and shows one combined percentage
 * for level loading, cloud callbacks and run building. Start either initialises CloudManager or
 * goes straight to OnCloudAdapterInitComplete, which picks a level and calls LoadNewScene.
 * LoadNewScene resets the labels and starts LoadNewSceneCoroutine, which sets up the blur, loads
 * the level asynchronously and then hands over to HouseKeeping, CloudManager and UIManager.
 * UpdateLoading is fed from the coroutine, from each run-built event and from Update once
 * stillLoading is set. It keeps the shown value from going down by holding the last value in
 * _lastLoadingPercent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class LoadingScreenManager : MonoBehaviour
{
	public GameObject blurEffectsCamera;

	public BlurEffect2 skaterBannerCamera;

	/// <summary>
	/// Replaced in the first-scene branch by every BlurEffect2 on blurEffectsCamera, and that
	/// branch enables the first two, so the camera must carry at least two.
	/// </summary>
	public BlurEffect2[] blurEffects;

	public ScreenGrab screenShotGrabber;

	public UITexture blurSourceTexture16_9;

	public UITexture blurSourceTexture4_3;

	public UITexture blurSourceTexture3_2;

	public Texture blurRenderTex;

	public Texture blurUnderlayRenderTex;

	public UIPanel skaterBanner;

	public UIPanel levelBlurSource;

	public TweenAlpha skateBannedBlurTweenAlpha;

	public TweenAlpha levelBlurTweenAlpha;

	public TweenAlpha loadingPercentageTweenAlpha;

	public UILabel levelLoadingPercentage;

	public UILabel levelLoadingPercentage3_2;

	public UILabel levelLoadingPercentage4_3;

	public UILabel skaterBannerLoadingPercentage;

	public UILabel skaterBannerLoadingPercentage3_2;

	public UILabel skaterBannerLoadingPercentage4_3;

	/// <summary>
	/// Set true at the start of each load and not cleared in this class.
	/// </summary>
	public bool isLoadingNewLevel;

	public GameObject playerControllerPrefab;

	public GameObject sceneComponentsPrefab;

	/// <summary>
	/// When false, the coroutine only sets up the blur and housekeeping and never calls
	/// LoadLevelAsync.
	/// </summary>
	public bool doLoad = true;

	public bool doCloud = true;

	private AsyncOperation async;

	/// <summary>
	/// Stored by LoadNewScene for the half-second delayed underlay refresh and for UpdateLoading,
	/// which treats "Tutorial_Final" differently.
	/// </summary>
	private string _newSceneName;

	private bool _sceneIsInitializing;

	/// <summary>
	/// Runs built during this load, counted by RunProcessedUpdatePercentLoading; each one adds half
	/// a percent.
	/// </summary>
	private int _runCreateCount;

	private int _lastLoadingPercent;

	/// <summary>
	/// Once true, Update calls UpdateLoading(1f) every frame, so cloud callbacks and run builds
	/// that finish after the scene loads still move the percentage.
	/// </summary>
	public bool stillLoading;

	private static LoadingScreenManager _instance = null;

	public bool sceneIsInitializing
	{
		get
		{
			return _sceneIsInitializing;
		}
	}

	/// <summary>
	/// Finds objects by tag and creates a prefab at the origin only if no object with that tag
	/// exists, so repeated calls don't add copies while the tagged object is still there.
	/// </summary>
	public void InstantiateGameObjects()
	{
		GameObject sceneComponents = GameObject.FindWithTag("SceneComponents");
		if (sceneComponents == null)
		{
			UnityEngine.Object.Instantiate(sceneComponentsPrefab, Vector3.zero, Quaternion.identity);
		}
		GameObject playerController = GameObject.FindWithTag("PlayerController");
		if (playerController == null)
		{
			UnityEngine.Object.Instantiate(playerControllerPrefab, Vector3.zero, Quaternion.identity);
		}
	}

	public static LoadingScreenManager Instance
	{
		get
		{
			return _instance;
		}
	}

	/// <summary>
	/// Takes no arguments because Invoke calls it by name after a delay, so it reads the scene name
	/// from _newSceneName.
	/// </summary>
	private void RefreshUnderlayImageAndBlurDelayed()
	{
		RefreshUnderlayImageAndBlur(_newSceneName);
	}

	/// <summary>
	/// Shows the stored screen capture for the level, loaded from
	/// Resources/ScreenCaptures/&lt;level&gt;, as the underlay, then re-blurs it one frame later
	/// instead of in the same frame.
	/// </summary>
	private void RefreshUnderlayImageAndBlur(string newSceneName)
	{
		if (UIManager.Instance != null)
		{
			UIManager.Instance.SetUnderlayTexture(getIncomingTex(newSceneName));
			DHTools.Instance.InvokeNextFrame(DoRefreshUnderlayBlurDelayed);
		}
	}

	private void DoRefreshUnderlayBlurDelayed()
	{
		UIManager.Instance.RefreshBlurUnderlay();
	}

	/// <summary>
	/// Labels go to "0%" at once, but _lastLoadingPercent is only reset inside the coroutine. The
	/// Invoke string and the StartCoroutine string must match the method names exactly.
	/// </summary>
	public void LoadNewScene(string newSceneName)
	{
		_newSceneName = newSceneName;
		if (GameManager.Instance != null)
		{
			GameManager.Instance.OnLoadNewSceneWait();
		}
		if (UIManager.Instance != null)
		{
			Time.timeScale = 1f;
			UIManager.Instance.FadeInLoadingTextWithDelay();
			UIManager.Instance.FadeLoadingOverlay(true);
			UIManager.Instance.FadeLoadingUnderlay(true);
			UIManager.Instance.SetLoadingPercentage(0f, false);
			Invoke("RefreshUnderlayImageAndBlurDelayed", 0.5f);
		}
		if (levelLoadingPercentage != null)
		{
			levelLoadingPercentage.text = "0%";
		}
		if (levelLoadingPercentage3_2 != null)
		{
			levelLoadingPercentage3_2.text = "0%";
		}
		if (levelLoadingPercentage4_3 != null)
		{
			levelLoadingPercentage4_3.text = "0%";
		}
		if (skaterBannerLoadingPercentage != null)
		{
			skaterBannerLoadingPercentage.text = "0%";
		}
		if (skaterBannerLoadingPercentage3_2 != null)
		{
			skaterBannerLoadingPercentage3_2.text = "0%";
		}
		if (skaterBannerLoadingPercentage4_3 != null)
		{
			skaterBannerLoadingPercentage4_3.text = "0%";
		}
		StartCoroutine("LoadNewSceneCoroutine", newSceneName);
	}

	/// <summary>
	/// The first scene and later scenes set up the blur in different ways. When doLoad is set, both
	/// then load the level asynchronously, wait two frames, refresh the underlay, clear
	/// _sceneIsInitializing and start scene, cloud and UI initialisation in that order.
	/// </summary>
	private IEnumerator LoadNewSceneCoroutine(string strLevel)
	{
		PlayerManager.lastPlayedLevel = strLevel;
		UnityEngine.Debug.Log("LoadNewSceneCoroutine: LoadingScreenManager" + strLevel);
		// Unsubscribed after 20 run builds or in OnDisable. A subscription left from an earlier load
		// is removed first, so each load holds one, and the count is reset here.
		EventManager.onRunBuiltE -= RunProcessedUpdatePercentLoading;
		EventManager.onRunBuiltE += RunProcessedUpdatePercentLoading;
		_runCreateCount = 0;
		_lastLoadingPercent = 0;
		isLoadingNewLevel = true;
		// The getter clears the stored flag, so this is true only on the first load after the flag
		// was set to 1.
		if (thisIsFirstLoadedScene)
		{
			UnityEngine.Debug.Log("LoadNewSceneCoroutine after thisIsFirstLoadedScene : LoadingScreenManager");
			blurSourceTexture16_9.mainTexture = getIncomingTex(strLevel);
			blurSourceTexture3_2.mainTexture = getIncomingTex(strLevel);
			blurSourceTexture4_3.mainTexture = getIncomingTex(strLevel);
			blurEffects = blurEffectsCamera.GetComponents<BlurEffect2>();
			blurEffects[0].enabled = true;
			blurEffects[1].enabled = true;
			skaterBannerCamera.enabled = true;
			skateBannedBlurTweenAlpha.Play();
			Time.timeScale = 1f;
			yield return new WaitForSeconds(0.4f);
			loadingPercentageTweenAlpha.Play();
			yield return new WaitForSeconds(0.5f);
			levelBlurTweenAlpha.alpha = 1f;
			skaterBanner.alpha = 0f;
			levelBlurSource.alpha = 0f;
		}
		else if (UIManager.Instance != null && HouseKeeping.Instance != null)
		{
			UnityEngine.Debug.Log("LoadNewSceneCoroutine after UIManager.Instance!=null && HouseKeeping.Instance!=null : LoadingScreenManager");
			UIManager.Instance.loadingOverlayTargetTex.mainTexture = blurRenderTex;
			UIManager.Instance.loadingUnderlayTargetTex.mainTexture = blurUnderlayRenderTex;
			PlayerController.Instance.RefreshBlur();
			yield return new WaitForSeconds(1f);
			// The delay lets the blur refresh show before the menu tab switches. The five empty
			// frames come before HouseKeeping stores object states and turns them off.
			UIManager.Instance.SetFirstMenuTab();
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			HouseKeeping.Instance.StoreGameObjectArrayStatesNow();
			HouseKeeping.Instance.TurnThingsOffNow();
		}
		if (doLoad)
		{
			UnityEngine.Debug.Log("LoadNewSceneCoroutine after doLoad : LoadingScreenManager");
			_sceneIsInitializing = true;
			if (doCloud && CloudManager.Instance.cloudFeaturesEnabled)
			{
				CloudManager.Instance.AfterInit(true);
			}
			async = Application.LoadLevelAsync(PlayerManager.lastPlayedLevel);
			// Progress is reported each frame until it reaches 1. The level's share then tops out
			// at 75 percent.
			while (async.progress < 1f)
			{
				UpdateLoading(async.progress);
				yield return null;
			}
			UnityEngine.Debug.Log("LoadNewSceneCoroutine after async while : LoadingScreenManager");
			UpdateLoading(1f);
			// The two-frame wait that follows lets the new scene start before the underlay is
			// refreshed and HouseKeeping initialises it.
			stillLoading = true;
			yield return 0;
			yield return 0;
			UpdateLoading(1f);
			RefreshUnderlayImageAndBlur(strLevel);
			_sceneIsInitializing = false;
			if (HouseKeeping.Instance != null)
			{
				HouseKeeping.Instance.InitializeScene();
			}
			else
			{
				UnityEngine.Debug.LogError("HouseKeeping null");
			}
			UnityEngine.Debug.Log("LoadNewSceneCoroutine before TryInitQueue : LoadingScreenManager");
			CloudManager.Instance.TryInitQueue();
			UnityEngine.Debug.Log("LoadNewSceneCoroutine after TryInitQueue : LoadingScreenManager");
			UIManager.Instance.InitSpotsScreen();
		}
	}

	/// <summary>
	/// The bool argument is ignored. After the 20th run, worth 10 percent, this handler removes
	/// itself.
	/// </summary>
	private void RunProcessedUpdatePercentLoading(bool unused)
	{
		_runCreateCount++;
		UpdateLoading(1f);
		if (_runCreateCount == 20)
		{
			EventManager.onRunBuiltE -= RunProcessedUpdatePercentLoading;
		}
	}

	private void OnDisable()
	{
		EventManager.onRunBuiltE -= RunProcessedUpdatePercentLoading;
	}

	/// <summary>
	/// The level gives up to 75 percent, no pending cloud callbacks give 15, and runs give count/2
	/// (the tutorial always gets a fixed 10). For example, progress 0.4 with no pending callbacks
	/// and 6 runs gives 30+15+3=48. The result never drops below the last value and is capped at
	/// 100.
	/// </summary>
	private void UpdateLoading(float asyncProgress)
	{
		float levelPercent = asyncProgress * 100f * 0.75f;
		float cloudPercent = (CloudManager.Instance.callbackPendingCount != 0) ? 0 : 15;
		float runsPercent = _runCreateCount / 2f;
		int loadingPercent = Mathf.Max(Mathf.RoundToInt(levelPercent + cloudPercent + ((_newSceneName != "Tutorial_Final") ? runsPercent : 10f)), _lastLoadingPercent);
		if (loadingPercent > 100)
		{
			loadingPercent = 100;
		}
		_lastLoadingPercent = loadingPercent;
		if (UIManager.Instance != null)
		{
			UIManager.Instance.SetLoadingPercentage(loadingPercent, true);
		}
		if (levelLoadingPercentage != null)
		{
			levelLoadingPercentage.text = loadingPercent.ToString() + "%";
		}
		if (levelLoadingPercentage3_2 != null)
		{
			levelLoadingPercentage3_2.text = loadingPercent.ToString() + "%";
		}
		if (levelLoadingPercentage4_3 != null)
		{
			levelLoadingPercentage4_3.text = loadingPercent.ToString() + "%";
		}
		if (skaterBannerLoadingPercentage != null)
		{
			skaterBannerLoadingPercentage.text = loadingPercent.ToString() + "%";
		}
		if (skaterBannerLoadingPercentage3_2 != null)
		{
			skaterBannerLoadingPercentage3_2.text = loadingPercent.ToString() + "%";
		}
		if (skaterBannerLoadingPercentage4_3 != null)
		{
			skaterBannerLoadingPercentage4_3.text = loadingPercent.ToString() + "%";
		}
		// The overlay fades as loading goes on: at 48 percent its alpha is 0.52, and at 100
		// percent it is fully clear.
		if (UIManager.Instance != null)
		{
			UIManager.Instance.loadingOverlayAlphaTween.GetComponent<UIPanel>().alpha = 1f - loadingPercent / 100f;
		}
		else if (skateBannedBlurTweenAlpha != null)
		{
			skateBannedBlurTweenAlpha.alpha = 1f - loadingPercent / 100f;
		}
	}

	private void Update()
	{
		if (stillLoading)
		{
			UpdateLoading(1f);
		}
	}

	/// <summary>
	/// Any nonzero stored int counts as true, and a missing key reads as 0.
	/// </summary>
	private bool loadScreenCaptured
	{
		get
		{
			return PlayerPrefs.GetInt("loadScreenCaptured") != 0;
		}
	}

	private Texture2D getIncomingTex(string levelName)
	{
		return Resources.Load("ScreenCaptures/" + levelName) as Texture2D;
	}

	/// <summary>
	/// Reading this property has a side effect, because it writes 0 back. Read it once per load.
	/// </summary>
	private bool thisIsFirstLoadedScene
	{
		get
		{
			int storedFlag = PlayerPrefs.GetInt("isLoadingFirstSceen");
			PlayerPrefs.SetInt("isLoadingFirstSceen", 0);
			return storedFlag == 1;
		}
	}

	/// <summary>
	/// When cloud features are on, the load waits for the cloud to initialise. Otherwise it starts
	/// at once.
	/// </summary>
	private void Start()
	{
		if (doCloud && CloudManager.Instance.cloudFeaturesEnabled)
		{
			CloudManager.Instance.Initialize();
		}
		else
		{
			OnCloudAdapterInitComplete();
		}
	}

	/// <summary>
	/// A missing level, or an unfinished tutorial, gives "Tutorial_Final". Once the tutorial is
	/// complete, a stored "Tutorial_Final" becomes "StonerPlaza_Final", so players who finished it
	/// don't go back to it.
	/// </summary>
	public void OnCloudAdapterInitComplete()
	{
		string levelName = PlayerManager.lastPlayedLevel;
		if (levelName == null || levelName == string.Empty || PlayerManager.tutorialComplete != 1)
		{
			levelName = "Tutorial_Final";
		}
		if (PlayerManager.tutorialComplete == 1 && levelName == "Tutorial_Final")
		{
			levelName = "StonerPlaza_Final";
		}
		Dictionary<string, string> parameters = new Dictionary<string, string>
		{
			{
				"Level",
				levelName
			},
			{
				"Triggered By",
				"App Open"
			}
		};
		// Flurry is skipped in the macOS editor, but the GameAnalytics design event is still sent
		// there.
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			FlurryAgent.Instance.logEvent("Level Load", parameters);
		}
		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("LevLoad:" + levelName + ":Opn");
		LoadNewScene(levelName);
	}

	/// <summary>
	/// The first instance becomes Instance. Every instance keeps its root object alive across scene
	/// loads, which the coroutine needs because it runs through LoadLevelAsync.
	/// </summary>
	private void Awake()
	{
		if (_instance == null)
		{
			_instance = this;
		}
		UnityEngine.Object.DontDestroyOnLoad(base.transform.root.gameObject);
	}
}
