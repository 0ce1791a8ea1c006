using UnityEngine;

/// <summary>
/// Owns the two trick lists: the one shown during play and the one the run browser shows.
/// </summary>
public class TrickManager : MonoBehaviour
{
	public static TrickManager Instance;
	public TrickListManager gamePlayTrickListManager;
	public TrickListManager runBrowserTrickListManager;

	private bool _isInitialized;

	/// <summary>
	/// The lists build their icons once; each later level load only empties them.
	/// </summary>
	public void Initialize()
	{
		if(!_isInitialized)
		{
			gamePlayTrickListManager.Initialize();
			runBrowserTrickListManager.Initialize();
		}
		else
		{
			gamePlayTrickListManager.SetRunForward();
			runBrowserTrickListManager.SetRunForward();
		}

		_isInitialized = true;
	}

	void Awake()
	{
		if(Instance == null)
			Instance = this;
	}
}
