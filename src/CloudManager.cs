using System;
using System.Collections.Generic;
using UnityEngine;

public class CloudManager : MonoBehaviour
{
    public static CloudManager Instance;
    public static bool connectionAvailable;
    public bool cloudFeaturesEnabled;
    public int callbackPendingCount;
    public void Initialize() { }
    public void AfterInit(bool b) { }   // called AfterInit(true)
    public void TryInitQueue() { }
    public void GetRunsForIncomingLevel() { }
    public void RemoteLog(string message) { }
    public void submitRun(string runString, bool b, string stance, int saveType, int noOfTricks, int slot, Action callback) { }   // last arg only ever null: delegate type unknown
}
