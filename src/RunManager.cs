using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Parse;

/// <summary>
/// The runs of the loaded level: the player's 5 save slots and the 15 public runs, each kept as a
/// file in persistentDataPath ("level_USER_SAVE_SLOT_n", "level_CACHED_RUN_BROWSER_RUNS_n") and
/// handed to the run browser. The recorded run comes from gameplay, which is not here: it is the
/// run the scene or a caller puts in recordedRun.
/// </summary>
public class RunManager : MonoBehaviour
{
	public const int userSaveSlots = 5;
	public const int publicRunSlots = 15;
	// The Elo factor: beating a run of equal rank gains half of it.
	const float eloK = 32f;

	public static RunManager Instance;
	public UIM50Manager M50Manager;
	public Run retrievedRun;
	public Run passNPlaySetRun = new Run();
	public Run recordedRun = new Run();
	public bool isRecording;
	public float jumpEventRadius;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// Finds the scene's run browser when the scene did not set one.
	/// </summary>
	public void Initialize()
	{
		if (M50Manager == null)
		{
			UnityEngine.Object[] found = FindObjectsOfType(typeof(UIM50Manager));
			if (found.Length > 0)
			{
				M50Manager = (UIM50Manager)found[0];
			}
		}
	}

	/// <summary>
	/// A new level starts with nothing recorded, browsed or set for Pass 'n' Play.
	/// </summary>
	public void ResetState()
	{
		isRecording = false;
		retrievedRun = null;
		recordedRun = new Run();
		passNPlaySetRun = new Run();
	}

	public void BuildSavedRunList()
	{
		List<Run> runs = new List<Run>();
		for (int i = 0; i < userSaveSlots; i++)
		{
			runs.Add(BuildRun(ReadRunFile(UserSlotPath(i)), RunType.userRun));
		}
		if (M50Manager != null)
		{
			M50Manager.UpdateSavedRunsList(runs);
		}
	}

	public void BuildRunListFromCachedFilesForLevel()
	{
		List<Run> runs = new List<Run>();
		for (int i = 0; i < publicRunSlots; i++)
		{
			runs.Add(BuildRun(ReadRunFile(PublicSlotPath(i)), RunType.publicRun));
		}
		if (M50Manager != null)
		{
			M50Manager.UpdateRunBrowseList(runs);
		}
	}

	/// <summary>
	/// The level's public runs as Parse gave them, padded with empty runs to the 15 slots, cached
	/// and shown.
	/// </summary>
	public void SetPublicRunsForLevel(List<ParseObject> runObjects)
	{
		List<Run> runs = new List<Run>();
		for (int i = 0; i < publicRunSlots; i++)
		{
			Run run = BuildRun((i < runObjects.Count) ? RunFromParseObject(runObjects[i]) : new Run(), RunType.publicRun);
			WriteRunFile(run, PublicSlotPath(i));
			runs.Add(run);
		}
		if (M50Manager != null)
		{
			M50Manager.UpdateRunBrowseList(runs);
		}
	}

	/// <summary>
	/// Refreshes the saved runs' plays from their Run objects on Parse, matched by object id.
	/// </summary>
	public void UpdateSavedRuns(List<ParseObject> runs)
	{
		for (int i = 0; i < userSaveSlots; i++)
		{
			Run run = ReadRunFile(UserSlotPath(i));
			foreach (ParseObject runObject in runs)
			{
				if (run.objectId != null && run.objectId == runObject.ObjectId)
				{
					run.plays = runObject.Get<int>("plays");
					WriteRunFile(run, UserSlotPath(i));
				}
			}
		}
		BuildSavedRunList();
	}

	/// <summary>
	/// Starts the browsed run's replay and lists its tricks on the run browser's trick list, to be
	/// counted down as the replay performs them.
	/// </summary>
	public void RunBrowserReplayStart()
	{
		TrickListManager trickList = TrickManager.Instance.runBrowserTrickListManager;
		List<Trick> tricks = new List<Trick>();
		foreach (string trickId in retrievedRun.trickIds)
		{
			int trickType = Convert.ToInt32(trickId.Substring(0, 2));
			if (trickType == 3)
				tricks.Add(new AerialTrick(trickId));
			else if (trickType == 4)
				tricks.Add(new GrindTrick(trickId));
			else if (trickType == 7)
				tricks.Add(new ManualTrick(trickId));
		}
		trickList.OnReplayStop();
		trickList.SetRunBackward(tricks, true);
		trickList.OnReplayStart();
		retrievedRun.StartRunBrowserReplay();
	}

	public int GetTricksInRecordedRun()
	{
		return recordedRun.trickIds.Count;
	}

	public string GetRecordedRunAsSerializedString()
	{
		return RecordedRunAsPlayersRun().Serialize();
	}

	public void SaveRecordedRunToFileWithSlot(int slot)
	{
		WriteRunFile(RecordedRunAsPlayersRun(), UserSlotPath(slot));
		PlayerManager.AddFaveRunStored(Application.loadedLevelName);
		BuildSavedRunList();
	}

	/// <summary>
	/// The public cache holds only public runs: the player's own run stays in its user slot. A
	/// public run that its cached copy did not yet hold as beaten counts as completed.
	/// </summary>
	public void SavePublicRunToFileWithSlotNo(Run run, int slot)
	{
		if (run.runType != RunType.publicRun)
		{
			return;
		}
		if (run.hasBeenBeaten && !ReadRunFile(PublicSlotPath(slot)).hasBeenBeaten)
		{
			PlayerManager.AddPublicRunCompleted(Application.loadedLevelName);
		}
		WriteRunFile(run, PublicSlotPath(slot));
	}

	public void SaveRunToFileWithUserSlotNo(Run run, int slot)
	{
		WriteRunFile(run, UserSlotPath(slot));
	}

	Run RecordedRunAsPlayersRun()
	{
		Run run = Run.Deserialize(recordedRun.Serialize());
		run.runType = RunType.userRun;
		run.ownerName = PlayerManager.userAlias;
		run.stance = PlayerController.Instance.stanceString;
		run.eloRank = PlayerManager.eloRank;
		return run;
	}

	/// <summary>
	/// A Run object as CloudManager.submitRun saves it. The win and lose points are the Elo
	/// changes for this player against the run's rank, and the stars are its tricks (at least 1).
	/// </summary>
	Run RunFromParseObject(ParseObject runObject)
	{
		Run run = Run.Deserialize(runObject.Get<string>("runString"));
		run.objectId = runObject.ObjectId;
		run.ownerName = runObject.Get<string>("ownerName");
		run.stance = runObject.Get<string>("stance");
		run.eloRank = runObject.Get<float>("eloRank");
		run.plays = runObject.Get<int>("plays");
		run.stars = Mathf.Max(runObject.Get<int>("noOfTricks"), 1);
		run.hasBeenBeaten = false;
		float expectedScore = 1f / (1f + Mathf.Pow(10f, (run.eloRank - PlayerManager.eloRank) / 400f));
		run.winPoints = eloK * (1f - expectedScore);
		run.losePoints = eloK * expectedScore;
		TimeSpan age = DateTime.UtcNow - DateTime.Parse(runObject.Get<string>("submittedAt"), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		run.age = (age.TotalHours < 1) ? (int)age.TotalMinutes + "m" : (age.TotalDays < 1) ? (int)age.TotalHours + "h" : (int)age.TotalDays + "d";
		return run;
	}

	/// <summary>
	/// Each run built counts on the loading bar.
	/// </summary>
	Run BuildRun(Run run, RunType runType)
	{
		run.runType = runType;
		EventManager.OnRunBuilt(true);
		return run;
	}

	string UserSlotPath(int slot)
	{
		return Application.persistentDataPath + "/" + Application.loadedLevelName + "_USER_SAVE_SLOT_" + slot;
	}

	string PublicSlotPath(int slot)
	{
		return Application.persistentDataPath + "/" + Application.loadedLevelName + "_CACHED_RUN_BROWSER_RUNS_" + slot;
	}

	Run ReadRunFile(string path)
	{
		return File.Exists(path) ? Run.Deserialize(File.ReadAllText(path)) : new Run();
	}

	void WriteRunFile(Run run, string path)
	{
		File.WriteAllText(path, run.Serialize());
	}
}
