using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using UnityEngine;
using Parse;

/// <summary>
/// The game's side of Parse. At start it logs the player in with the ids LoginCookieManager
/// keeps, or signs up a new anonymous player, then hands on to the loading screen. Each level
/// load queues the level's cloud work (AfterInit), which TryInitQueue runs once the scene is
/// initialised, counting callbackPendingCount down to HouseKeeping.OnCloudComplete. Parse tasks
/// end off the main thread, so every result is handed back through the Dispatcher.
/// </summary>
public class CloudManager : MonoBehaviour
{
	public static CloudManager Instance;
	public static bool connectionAvailable;
	public bool cloudFeaturesEnabled = true;
	public int callbackPendingCount;
	// A new account's rank, as the game's sign-up test stores it.
	public float newPlayerEloRank = 1400f;

	private List<Action<Action>> _initQueue = new List<Action<Action>>();

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// The anonymous player's generated password is kept as the login's session token.
	/// </summary>
	public void Initialize()
	{
		if (LoginCookieManager.deviceHasPreviousLoggedInUser)
		{
			ParseUser.LogInAsync(PlayerPrefs.GetString("userName"), LoginCookieManager.previousLoggedInSessionToken).ContinueWith(t => OnMainThread(() => OnLogIn(t)));
		}
		else
		{
			SignUp();
		}
	}

	void OnLogIn(Task<ParseUser> logIn)
	{
		if (logIn.IsFaulted)
		{
			Debug.Log("CloudManager: log-in with the stored ids failed (" + logIn.Exception.InnerException.Message + "), signing up");
			SignUp();
			return;
		}
		connectionAvailable = true;
		StoreUserLocally(logIn.Result);
		Debug.Log("CloudManager: logged in as " + logIn.Result.Username);
		LoadingScreenManager.Instance.OnCloudAdapterInitComplete();
	}

	void SignUp()
	{
		ParseUser user = new ParseUser();
		string password = Guid.NewGuid().ToString("N");
		user.Username = "Anon:" + Guid.NewGuid().ToString("N");
		user.Password = password;
		if (!PlayerPrefs.HasKey("eloRank"))
		{
			PlayerManager.eloRank = newPlayerEloRank;
		}
		SetProfileFields(user);
		user.SignUpAsync().ContinueWith(t => OnMainThread(() => OnSignUp(t, user, password)));
	}

	/// <summary>
	/// Without a connection the game goes on offline.
	/// </summary>
	void OnSignUp(Task signUp, ParseUser user, string password)
	{
		connectionAvailable = !signUp.IsFaulted;
		if (signUp.IsFaulted)
		{
			Debug.Log("CloudManager: sign-up failed, playing offline: " + signUp.Exception.InnerException.Message);
		}
		else
		{
			PlayerPrefs.SetString("userName", user.Username);
			LoginCookieManager.previousLoggedInObjectId = user.ObjectId;
			LoginCookieManager.previousLoggedInSessionToken = password;
			LoginCookieManager.loginMethodUsed = "Anonymous";
			Debug.Log("CloudManager: signed up as " + user.Username);
		}
		LoadingScreenManager.Instance.OnCloudAdapterInitComplete();
	}

	/// <summary>
	/// The device's own profile is newer than the user's copy, which is saved from it at each
	/// level load: the user fills only the fields the device does not hold (PlayerManager keeps
	/// them under the user's field names), and a tutorial completed on either stays completed.
	/// </summary>
	void StoreUserLocally(ParseUser user)
	{
		PlayerPrefs.SetString("userName", user.Username);
		if (DeviceLacks("userAlias", user)) PlayerManager.userAlias = user["userAlias"].ToString();
		if (DeviceLacks("eloRank", user)) PlayerManager.eloRank = Convert.ToSingle(user["eloRank"]);
		if (DeviceLacks("stars", user)) PlayerManager.stars = Convert.ToInt32(user["stars"]);
		if (DeviceLacks("stance", user)) PlayerManager.stance = Convert.ToInt32(user["stance"]);
		if (user.ContainsKey("Tutorial_Complete") && Convert.ToInt32(user["Tutorial_Complete"]) == 1) PlayerManager.tutorialComplete = 1;
		if (DeviceLacks("shoeSelection", user)) PlayerManager.shoeSelection = user["shoeSelection"].ToString();
		if (DeviceLacks("boardSelection", user)) PlayerManager.boardSelection = user["boardSelection"].ToString();
		if (DeviceLacks("lastPlayedLevel", user)) PlayerManager.lastPlayedLevel = user["lastPlayedLevel"].ToString();
	}

	static bool DeviceLacks(string key, ParseUser user)
	{
		return user.ContainsKey(key) && !PlayerPrefs.HasKey(key);
	}

	void SetProfileFields(ParseUser user)
	{
		user["userAlias"] = PlayerManager.userAlias;
		user["eloRank"] = PlayerManager.eloRank;
		user["stars"] = PlayerManager.stars;
		user["stance"] = PlayerManager.stance;
		user["Tutorial_Complete"] = PlayerManager.tutorialComplete;
		user["shoeSelection"] = PlayerManager.shoeSelection;
		user["boardSelection"] = PlayerManager.boardSelection;
		user["lastPlayedLevel"] = PlayerManager.lastPlayedLevel;
		if (!user.ContainsKey("profilePictureURL")) user["profilePictureURL"] = string.Empty;
		if (!user.ContainsKey("gcId")) user["gcId"] = string.Empty;
	}

	/// <summary>
	/// Queues the incoming level's cloud work: the player's profile saved, the leaderboard and,
	/// when asked, the level's public runs. Each job counts as a pending callback until it ends.
	/// </summary>
	public void AfterInit(bool getRunsForLevel)
	{
		_initQueue.Clear();
		_initQueue.Add(SaveUserProfile);
		_initQueue.Add(GetHighScores);
		if (getRunsForLevel)
		{
			_initQueue.Add(GetRunsForIncomingLevel);
		}
		callbackPendingCount = _initQueue.Count;
	}

	/// <summary>
	/// Runs the queued jobs once the scene is initialised. Offline the queue is dropped and the
	/// cached public runs are shown. Tutorial_Final does not wait: HouseKeeping has completed it.
	/// </summary>
	public void TryInitQueue()
	{
		if (!cloudFeaturesEnabled)
		{
			return;
		}
		List<Action<Action>> queue = new List<Action<Action>>(_initQueue);
		_initQueue.Clear();
		if (ParseUser.CurrentUser == null)
		{
			queue.Clear();
			callbackPendingCount = 0;
			RunManager.Instance.BuildRunListFromCachedFilesForLevel();
		}
		if (queue.Count == 0)
		{
			OnInitQueueComplete();
		}
		foreach (Action<Action> job in queue)
		{
			job(OnInitCallback);
		}
	}

	void OnInitCallback()
	{
		callbackPendingCount--;
		if (callbackPendingCount == 0)
		{
			OnInitQueueComplete();
		}
	}

	void OnInitQueueComplete()
	{
		if (Application.loadedLevelName != "Tutorial_Final")
		{
			HouseKeeping.Instance.OnCloudComplete();
		}
	}

	void SaveUserProfile(Action done)
	{
		SetProfileFields(ParseUser.CurrentUser);
		ParseUser.CurrentUser.SaveAsync().ContinueWith(t => OnMainThread(done));
	}

	void GetHighScores(Action done)
	{
		ParseCloud.CallFunctionAsync<Dictionary<string, object>>("getHighScoresTable", new Dictionary<string, object>()).ContinueWith(t => OnMainThread(() =>
		{
			if (!t.IsFaulted && RunManager.Instance.M50Manager != null)
			{
				RunManager.Instance.M50Manager.RefreshHighScores(t.Result);
			}
			done();
		}));
	}

	public void GetRunsForIncomingLevel()
	{
		GetRunsForIncomingLevel(null);
	}

	/// <summary>
	/// The level's newest public runs of other players. Without an answer the cached runs are
	/// shown instead.
	/// </summary>
	void GetRunsForIncomingLevel(Action done)
	{
		ParseObject.GetQuery("Run").WhereEqualTo("levelName", Application.loadedLevelName).WhereEqualTo("gameMode", 0).WhereEqualTo("isPublic", true)
			.WhereNotEqualTo("userName", PlayerPrefs.GetString("userName")).OrderByDescending("submittedAt").Limit(RunManager.publicRunSlots)
			.FindAsync().ContinueWith(t => OnMainThread(() =>
		{
			connectionAvailable = !t.IsFaulted;
			if (t.IsFaulted)
			{
				RunManager.Instance.BuildRunListFromCachedFilesForLevel();
			}
			else
			{
				RunManager.Instance.SetPublicRunsForLevel(new List<ParseObject>(t.Result));
			}
			if (done != null)
			{
				done();
			}
		}));
	}

	/// <summary>
	/// Saves a "Run" object for the loaded level; its new id is put on the run in the save slot.
	/// </summary>
	public void submitRun(string runString, bool isPublic, string stance, int saveType, int noOfTricks, int slot, Action callback)
	{
		ParseObject runObject = new ParseObject("Run");
		runObject["runString"] = runString;
		runObject["levelName"] = Application.loadedLevelName;
		runObject["gameMode"] = 0;
		runObject["isPublic"] = isPublic;
		runObject["stance"] = stance;
		runObject["saveType"] = saveType;
		runObject["noOfTricks"] = noOfTricks;
		runObject["eloRank"] = PlayerManager.eloRank;
		runObject["plays"] = 0;
		runObject["userName"] = PlayerPrefs.GetString("userName");
		runObject["ownerName"] = PlayerManager.userAlias;
		runObject["submittedAt"] = DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture);
		runObject.SaveAsync().ContinueWith(t => OnMainThread(() =>
		{
			connectionAvailable = !t.IsFaulted;
			if (t.IsFaulted)
			{
				Debug.Log("CloudManager: run not submitted: " + t.Exception.InnerException.Message);
				return;
			}
			RunManager.Instance.M50Manager.AffixObjectIdToRunInSlot(slot, runObject.ObjectId);
			if (callback != null)
			{
				callback();
			}
		}));
	}

	public void RemoteLog(string message)
	{
		Debug.Log("RemoteLog: " + message);
		ParseObject logObject = new ParseObject("RemoteLogs");
		logObject["Player"] = PlayerPrefs.GetString("userName");
		logObject["Level"] = Application.loadedLevelName;
		logObject["Message"] = message;
		logObject.SaveAsync();
	}

	void OnMainThread(Action action)
	{
		Dispatcher.Instance.Invoke(action);
	}
}
