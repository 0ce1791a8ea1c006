using System;
using System.Collections.Generic;
using UnityEngine;
using Parse;

public class RunManager : MonoBehaviour
{
    public static RunManager Instance;
    public Run retrievedRun;
    public Run passNPlaySetRun;
    public bool isRecording;
    public float jumpEventRadius;
    public void Initialize() { }
    public void ResetState() { }
    public void BuildRunListFromCachedFilesForLevel() { }
    public void BuildSavedRunList() { }
    public void RunBrowserReplayStart() { }
    public int GetTricksInRecordedRun() { return 0; }
    public string GetRecordedRunAsSerializedString() { return null; }
    public void SaveRecordedRunToFileWithSlot(int slot) { }
    public void SavePublicRunToFileWithSlotNo(Run run, int slot) { }
    public void SaveRunToFileWithUserSlotNo(Run run, int slot) { }
    public void UpdateSavedRuns(List<ParseObject> runs) { }
}
