using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// One run through a spot as the run browser lists it: a saved slot or a public run, with the
/// ids of its tricks in order. It is kept as a string (XMLTools XML) in a slot file or on Parse.
/// The skater's line and its replay are gameplay, which is not here: the replay and copy members
/// only keep their state, and whoever plays the copy ends it with OnRunComplete.
/// </summary>
public class Run
{
	[XmlIgnore]
	public bool active;
	public RunType runType;
	public string objectId;
	public string ownerName;
	public string stance;
	public string age = string.Empty;
	public string runClass = string.Empty;
	public float eloRank;
	public float winPoints;
	public float losePoints;
	public int stars;
	public int plays;
	public bool hasBeenBeaten;
	public List<string> trickIds = new List<string>();

	bool _isReplayPlaying;
	bool _isReplayPaused;
	bool _isPlayerCopyingRun;

	public event Action<bool> onRunCompleteE;

	/// <summary>
	/// An empty slot's run holds no tricks.
	/// </summary>
	public bool isNullOrEmpty { get { return trickIds == null || trickIds.Count == 0; } }

	public bool isPlayerCopyingRun { get { return _isPlayerCopyingRun; } }

	public bool isReplayPlaying { get { return _isReplayPlaying; } }

	public bool isReplayPaused { get { return _isReplayPaused; } }

	public void StartRunBrowserReplay()
	{
		_isReplayPlaying = true;
		_isReplayPaused = false;
	}

	public void StopRunBrowserReplay()
	{
		_isReplayPlaying = false;
		_isReplayPaused = false;
	}

	public void PauseReplay()
	{
		_isReplayPaused = true;
	}

	public void UnPauseReplay()
	{
		_isReplayPaused = false;
	}

	public void StartCopyRun()
	{
		_isPlayerCopyingRun = true;
	}

	/// <summary>
	/// Ends the player's copy of this run and tells the listeners whether it succeeded; a
	/// successful copy counts as a run copied.
	/// </summary>
	public void OnRunComplete(bool didSucceed)
	{
		_isPlayerCopyingRun = false;
		if (didSucceed)
		{
			EventManager.OnRunCopied(true);
		}
		if (onRunCompleteE != null)
		{
			onRunCompleteE(didSucceed);
		}
	}

	public string Serialize()
	{
		return XMLTools.XmlSerializeToString(this);
	}

	public static Run Deserialize(string runString)
	{
		return XMLTools.XmlDeserializeFromString<Run>(runString);
	}
}
