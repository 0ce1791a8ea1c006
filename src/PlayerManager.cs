using System;
using System.Collections.Generic;
using UnityEngine;

public static class PlayerManager
{
    public static int tutorialComplete;
    public static int stars;
    public static float eloRank;
    public static int stance;
    public static string userAlias;
    public static string lastPlayedLevel;
    public static string shoeSelection;
    public static string boardSelection;
    public static void SetGearPurchased(string gearPath) { }
    public static bool IsGearPurchased(string gearPath) { return false; }
    public static int GetFaveRunsStored(string levelName) { return 0; }
    public static int GetPublicRunsCompleted(string levelName) { return 0; }
}
