using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's skater: its cameras, board and tutorial animation nodes, its tuning and stance.
/// The skater's physics is not here; the members keep the state the scene and callers set.
/// </summary>
public class PlayerController : MonoBehaviour
{
	public static PlayerController Instance;
	public Camera mainCamera;
	public Transform mainCameraTransform;
	public Transform boardTransform;
	public Transform trickTutAnimationsCharNode;
	public Transform trickTutAnimationsCamNode;
	public Transform stackedTutAnim;
	public Transform trickTutAnimsCam;
	public Transform trickTutAnimsBoard;
	public float bodySpinCatchDamp;
	public bool usePow;
	public bool gameTouchesActive;

	/// <summary>
	/// A regular stance is the natural one.
	/// </summary>
	public bool isNatural
	{
		get { return PlayerManager.stance == (int)Stances.regular; }
	}

	/// <summary>
	/// "REGULAR" or "GOOFY", as runs store it.
	/// </summary>
	public string stanceString
	{
		get { return ((Stances)PlayerManager.stance).ToString().ToUpper(); }
	}

	/// <summary>
	/// The skater is kept across level loads, as HouseKeeping's are (each is a root of its own).
	/// </summary>
	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		DontDestroyOnLoad(transform.root.gameObject);
	}

	/// <summary>
	/// The main camera is the one on mainCameraTransform; a run bar turns it off when it lets go
	/// of its run, and a new scene turns it back on.
	/// </summary>
	public void Initialize()
	{
		Camera cameraOnTransform = mainCameraTransform.GetComponent<Camera>();
		cameraOnTransform.enabled = true;
		if (mainCamera == null)
		{
			mainCamera = cameraOnTransform;
		}
	}

	public void InitCharacter()
	{
		GameManager.Instance.ActivateCharacterComponents();
	}

	/// <summary>
	/// The loading screen's snapshot of the level is grabbed by its ScreenGrab, when it has one.
	/// </summary>
	public void StoreLoadingScreenSnapshot()
	{
		if (LoadingScreenManager.Instance.screenShotGrabber != null)
		{
			LoadingScreenManager.Instance.screenShotGrabber.GrabScreen();
		}
	}

	/// <summary>
	/// Renders the current view once, so the loading blur starts from it.
	/// </summary>
	public void RefreshBlur()
	{
		mainCamera.Render();
	}
}
