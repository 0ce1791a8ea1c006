using System.Linq;
using UnityEngine;

/// <summary>
/// The player's profile, kept in PlayerPrefs under the names the Parse user uses, so a fresh
/// PlayerPrefs file is a fresh player: unset numbers read 0 and unset strings read empty.
/// </summary>
public static class PlayerManager
{
	public static int tutorialComplete
	{
		get { return PlayerPrefs.GetInt("Tutorial_Complete"); }
		set { PlayerPrefs.SetInt("Tutorial_Complete", value); }
	}

	/// <summary>
	/// A rise in stars is raised as stars earned.
	/// </summary>
	public static int stars
	{
		get { return PlayerPrefs.GetInt("stars"); }
		set
		{
			int earned = value - stars;
			PlayerPrefs.SetInt("stars", value);
			if (earned > 0) EventManager.OnStarsEarned(earned);
		}
	}

	public static float eloRank
	{
		get { return PlayerPrefs.GetFloat("eloRank"); }
		set { PlayerPrefs.SetFloat("eloRank", value); }
	}

	public static int stance
	{
		get { return PlayerPrefs.GetInt("stance"); }
		set { PlayerPrefs.SetInt("stance", value); }
	}

	public static string userAlias
	{
		get { return PlayerPrefs.GetString("userAlias"); }
		set { PlayerPrefs.SetString("userAlias", value); }
	}

	public static string lastPlayedLevel
	{
		get { return PlayerPrefs.GetString("lastPlayedLevel"); }
		set { PlayerPrefs.SetString("lastPlayedLevel", value); }
	}

	/// <summary>
	/// Resource path of the shoes the skater wears.
	/// </summary>
	public static string shoeSelection
	{
		get { return PlayerPrefs.GetString("shoeSelection"); }
		set { PlayerPrefs.SetString("shoeSelection", value); }
	}

	/// <summary>
	/// Resource path of the deck the skater rides.
	/// </summary>
	public static string boardSelection
	{
		get { return PlayerPrefs.GetString("boardSelection"); }
		set { PlayerPrefs.SetString("boardSelection", value); }
	}

	/// <summary>
	/// Bought gear is one list of resource paths, one a line.
	/// </summary>
	public static void SetGearPurchased(string gearPath)
	{
		if(!IsGearPurchased(gearPath))
			PlayerPrefs.SetString("GearPurchaseList", PlayerPrefs.GetString("GearPurchaseList") + gearPath + "\n");
	}

	public static bool IsGearPurchased(string gearPath)
	{
		return PlayerPrefs.GetString("GearPurchaseList").Split('\n').Contains(gearPath);
	}

	/// <summary>
	/// Runs saved into the level's slots, counted per level.
	/// </summary>
	public static int GetFaveRunsStored(string levelName)
	{
		return PlayerPrefs.GetInt("FaveRunsStored_" + levelName);
	}

	public static void AddFaveRunStored(string levelName)
	{
		PlayerPrefs.SetInt("FaveRunsStored_" + levelName, GetFaveRunsStored(levelName) + 1);
	}

	/// <summary>
	/// Public runs of the level the player has beaten, counted per level.
	/// </summary>
	public static int GetPublicRunsCompleted(string levelName)
	{
		return PlayerPrefs.GetInt("PublicRunsCompleted_" + levelName);
	}

	public static void AddPublicRunCompleted(string levelName)
	{
		PlayerPrefs.SetInt("PublicRunsCompleted_" + levelName, GetPublicRunsCompleted(levelName) + 1);
	}
}
