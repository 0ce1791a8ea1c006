using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;
    public SkillsPanel currentTutorial;      // needs trickId, OnSuccessfulTrick(), OnChallengeCompleted() (inferred type)
    public GameObject skipTutorialButton;    // '.active = bool' (inferred type)
    public void Initialize() { }
    public void RedoTutOnLevelLoad() { }
    public void DoGenericSingleSkillsTutorial(GameObject[] tutorialAnimations) { }
}
