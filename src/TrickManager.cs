using UnityEngine;

/// <summary>
/// Owns the two trick lists: the one shown during play and the one the run browser shows.
/// </summary>
public class TrickManager : MonoBehaviour
{
	public static TrickManager Instance;
	public TrickListManager gamePlayTrickListManager;
	public TrickListManager runBrowserTrickListManager;

	/// <summary>
	/// Each level load empties both lists.
	/// </summary>
	public void Initialize()
	{
		gamePlayTrickListManager.SetRunForward();
		runBrowserTrickListManager.SetRunForward();
	}

	/// <summary>
	/// The lists build their icons once, before the first level load.
	/// </summary>
	void Start()
	{
		gamePlayTrickListManager.Initialize();
		runBrowserTrickListManager.Initialize();
	}

	void Awake()
	{
		if(Instance == null)
			Instance = this;
	}
}
