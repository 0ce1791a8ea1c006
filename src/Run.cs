using System;
using System.Collections.Generic;
using UnityEngine;

public class Run   // plain class (inferred); could be a MonoBehaviour, then 'active' is the obsolete Component.active
{
    public bool active;
    public RunType runType;
    public string objectId;
    public string ownerName;
    public string stance;
    public string age;
    public string runClass;
    public float eloRank;
    public float winPoints;
    public float losePoints;
    public int stars;
    public int plays;
    public bool hasBeenBeaten;
    public bool isNullOrEmpty { get { return false; } }
    public bool isPlayerCopyingRun { get { return false; } }
    public bool isReplayPlaying { get { return false; } }
    public event Action<bool> onRunCompleteE;
    public void StopRunBrowserReplay() { }
    public void PauseReplay() { }
    public void UnPauseReplay() { }
}
