using System;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public bool didRecordVideoLastRun;
    public void Initialize() { }
    public void SceneInitComplete() { }
    public void OnLoadNewSceneWait() { }
    public void LoadNewScene(string levelName) { }
    public void TryEnterRunBrowser() { }
    public void ActivateCharacterComponents() { }
    public void DeactivateCharacterComponents() { }
    public void OnFinishSavingRun() { }
}
