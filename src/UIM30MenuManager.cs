/*
 * Builds the level list. Initialize walks levelPanels in order and unlocks the panel after each
 * level whose saved and public run targets are met. It then locks the rest, flags the next level
 * to unlock and updates the separator labels. CheckForNewLevelUnlock reruns that and, when the
 * unlocked count rose, reports the newly opened level to analytics and the activity feed.
 * levelNameDict turns scene names into display names.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class UIM30MenuManager : MonoBehaviour
{
	public LevelPanel[] levelPanels;
	public LevelPanel comingSoonLevel;
	
	public GameObject lockedPanelSeparator;
	public UILabel lockedSeparatorCounterLabel;
	public UILabel unLockedSeparatorCounterLabel;
	public UITable table;
	
	public int levelsLocked;
	public int levelsUnlocked;
	
	public static readonly Dictionary<string, string> levelNameDict = new Dictionary<string, string>{
				{"Tutorial_Final", "Practice Zone" },
				{"Berrics_Final", "The Berrics"},
				{"Berrics_Final_test", "The Berrics"},
				{"StonerPlaza_Final", "Stoner Park"},
				{"Woodward_Final", "The Woodward Plaza"},
				{"LovePark_Final", "Love Park"},
				{"CarlsbadGap_Final", "Carlsbad Gap"},
				{"ElToro_Final", "El Toro"},
				{"HollywoodHigh_Final", "Hollywood High"},
				{"Wallenberg_Final", "Wallenberg"},
				{"MACBA_Final", "MACBA"},
				{"LES_Final", "LES"},
		};
	
	public static readonly List<string> levelNames = new List<string>{
		"Tutorial_Final",
		"StonerPlaza_Final",
		"CarlsbadGap_Final",
		"Woodward_Final",
		"HollywoodHigh_Final",
		"Berrics_Final",
		"LovePark_Final",
		"ElToro_Final",
		"MACBA_Final",
		"LES_Final",
	};
	
	public void CheckForNewLevelUnlock()
	{
		// Snapshot taken before Initialize recalculates; only a rise counts as a new unlock.
		int lastLevelUnlocked = levelsUnlocked;
		
		Initialize();
		
		// if leveled unlocked
		if(levelsUnlocked > lastLevelUnlocked)
		{
			// levelsUnlocked-1 is the last playable panel, the one just opened; its levelName must
			// be a key in levelNameDict or the lookup throws.
			var analyticsDict = new Dictionary<string, string> {
						{ "Level Name", levelNameDict[levelPanels[levelsUnlocked-1].levelName] },
						{ "Saved Runs Completed", levelPanels[levelsUnlocked-1]._faveRunsStored.ToString() },
						{ "Public Runs Completed", levelPanels[levelsUnlocked-1]._publicRunsCompleted.ToString() }
					};
			
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				FlurryAgent.Instance.logEvent("Level Unlocked", analyticsDict);
			}
			GameAnalytics.NewDesignEvent("LevelUnlock:"+levelNameDict[levelPanels[levelsUnlocked-1].levelName]);
			
			EventManager.OnActivityFeedEvent(new ActivityFeedItemSerializable(false, (I2.Loc.LocalizationManager.GetTermTranslation("Player.SpotUnlocked")), levelNameDict[levelPanels[levelsUnlocked-1].levelName], ActivityFeedItemType.passive));
			
			Initialize();
		}
	}
	
	public void ResetTablePositions()
	{
		// Sets NGUI's flag for the table to re-lay out its children; this runs when the menu is
		// enabled and after every rebuild.
		table.repositionNow = true;
	}

	void OnEnable()
	{
		ResetTablePositions();
	}
	
	public void Initialize()
	{
		if(comingSoonLevel != null)
		{
			comingSoonLevel.SetComingSoon();
		}
		
		// Starts with only the first panel playable; e.g. 5 panels gives 1 unlocked and 4 locked.
		levelsLocked = levelPanels.Length - 1;
		levelsUnlocked = 1;
		
		levelPanels[0].isLocked = false;
		
		//for every level
		for(int i = 0; i < levelPanels.Length; i++){
			
			// if fave runs and public runs surpass panel requirements
			if(levelPanels[i]._faveRunsStored >= levelPanels[i].totalRunsToStore && levelPanels[i]._publicRunsCompleted >= levelPanels[i].totalRunsToCopy)
			{
				levelsUnlocked = i+2;
				
				if(levelsUnlocked > levelPanels.Length)
				{
					levelsUnlocked = levelPanels.Length;
				}
				
				levelsLocked = levelPanels.Length - levelsUnlocked;
			}
			
			levelPanels[i].isTheUnlockingLevel = false;
		}
		
		for(int i = 0; i < levelPanels.Length; i++)
		{
			if(i < levelsUnlocked)
			{
				
				if(i < levelPanels.Length)
				{
					// Marks the panel whose levelName matches the running scene as the current
					// level.
					if(Application.loadedLevelName == levelPanels[i].levelName)
					{
						levelPanels[i].isTheCurrentLevel = true;
					}else
					{
						levelPanels[i].isTheCurrentLevel = false;
					}
				
					// Unlocking runs the panel's own Initialize, which refreshes its remaining-run
					// counts.
					levelPanels[i].isLocked = false;
				}
			}else if(i < levelPanels.Length)
			{
				levelPanels[i].isLocked = true;
			}
		}
		
		// When every level is open there is no next level to flag. This must follow the loop
		// above, because unlocking a panel clears its unlocking flag.
		if(levelsUnlocked < levelPanels.Length)
		{		
			levelPanels[levelsUnlocked-1].isTheUnlockingLevel = true;
		}
		
		lockedPanelSeparator.name = Mathd.IntAsThreeDigitString(levelsUnlocked+1) + "a";
		// The counter labels join each count with the localized LOCKED or PLAYABLE term.
		lockedSeparatorCounterLabel.text = levelsLocked.ToString() + " " + I2.Loc.LocalizationManager.GetTermTranslation("LOCKED");
		unLockedSeparatorCounterLabel.text = levelsUnlocked.ToString() + " " + I2.Loc.LocalizationManager.GetTermTranslation("PLAYABLE");
		
		
		ResetTablePositions();
	}
}
