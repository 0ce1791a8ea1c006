/*
 * Shows one level spot in the level list. Lock state switches the load button's clickability, two
 * sets of objects and the title and byline colours. When unlocked, the panel fills two labels with
 * how many saved and public runs are still needed, read from PlayerManager by levelName. Setting
 * isLocked to false is what triggers that refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelPanel : MonoBehaviour
{
	public GameObject comingSoonTextObject;
	
	public UIButtonLoadLevel buttonLoadLevel;
	public string levelName;
	public bool debugThis = false;

	public GameObject[] objectivesUI;
	
	public int totalRunsToStore;
	public int totalRunsToCopy;
	
	// saving grace
	public UILabel runsToStoreLabel;
	public UILabel runsToCopyLabel;
	
	// title and byline
	public UILabel spotTitle;
	public UILabel spotByline;
	
	public Color lockedColour;
	public Color unlockedColour;
	
	public GameObject[] lockedItems;
	public GameObject[] unlockedItems;
	
	// run bars
	public UIGrid runBarTable;
	public List<GameObject> faveRunBarList;
	public List<GameObject> publicRunBarList;

	private float _startTime;
	
	private int _favBarCount = 5;
	private int _publicBarCount = 10;

	/// <summary>
	/// objectivesUI must hold at least four entries: slots 2 and 3 swap to mark whether this is the
	/// loaded level, and slots 0 and 1 show for the level being unlocked next.
	/// </summary>
	public bool isTheCurrentLevel		{set{	objectivesUI[2].active = value; objectivesUI[3].active = !value;}}
	public bool isTheUnlockingLevel		{	set{	objectivesUI[0].active = value; objectivesUI[1].active = value;
	
			debugThis = value;
	}}
	
	/// <summary>
	/// Unlocking runs Initialize, which clears the unlocking-level flag, so callers must set
	/// isTheUnlockingLevel after isLocked.
	/// </summary>
	public bool isLocked				{			set{  SetLocked(value);   if(!value) { Initialize(); } }		}
	
	public int  publicRunBarsLeft		{ set { SetPublicRunBars(value); }	}
	public int  faveRunBarsLeft			{ set { SetFaveRunBars(value); }	}
	
	public int _faveRunsStored
	{
		get{
			return PlayerManager.GetFaveRunsStored(levelName);
		}
	}
	
	public int _publicRunsCompleted
	{
		get{
			return PlayerManager.GetPublicRunsCompleted(levelName);
		}
	}
	
	
	void Initialize()
	{
		isTheUnlockingLevel = false;

		// Remaining runs are clamped at zero so extra progress never shows a negative count; e.g.
		// totalRunsToStore 3 with 5 stored shows 0, and with 1 stored shows 2.
		SetFaveRunBars(Mathf.Clamp(totalRunsToStore - _faveRunsStored, 0, 10000000));
		SetPublicRunBars(Mathf.Clamp(totalRunsToCopy - _publicRunsCompleted, 0, 10000000));
	}
	
	public void SetComingSoon()
	{
		// Runs Initialize and locks the panel, then hides both item sets so neither shows next to
		// the coming-soon text.
		Initialize();
		isLocked = true;
		comingSoonTextObject.active = true;
		ActivateGameObjects(lockedItems, false);
		ActivateGameObjects(unlockedItems, false);
	}
	
	
	void SetFaveRunBars(int barCount)
	{
		// The label is optional; a panel without one skips the text update.
		if(runsToStoreLabel != null)
		{
			runsToStoreLabel.text = barCount.ToString();
		}
	}
	
	void SetPublicRunBars(int barCount)
	{
		if(runsToCopyLabel != null)
		{
			runsToCopyLabel.text = barCount.ToString();
		}
	}
	
	void DoIt()
	{
		// Post-decrement shows the current count and then lowers it, so the first call shows 5 and
		// 10 and the next shows 4 and 9.
		SetFaveRunBars(_favBarCount--);
		SetPublicRunBars(_publicBarCount--);
	}
	
	float _timer
	{
		get{
			// Uses unscaled real time, so pausing or slowing Time.timeScale does not affect it.
			return Time.realtimeSinceStartup - _startTime;
		}
	}

	void SetLocked(bool isLockedIn)
	{
		// hide all locked objects and show unlocked objects
		if(isLockedIn)
		{
			buttonLoadLevel.isClickable = false;
			ActivateGameObjects(lockedItems, true);
			ActivateGameObjects(unlockedItems, false);
			spotByline.color = lockedColour;
			spotTitle.color = lockedColour;
		}else
		{
			buttonLoadLevel.isClickable = true;
			ActivateGameObjects(lockedItems, false);
			ActivateGameObjects(unlockedItems, true);
			spotByline.color = unlockedColour;
			spotTitle.color = unlockedColour;
		}
	}
	
	void ActivateGameObjects(GameObject[] objectArray, bool state)
	{
		// Each entry must be non-null; a missing one throws and leaves the later entries
		// unchanged.
		foreach(GameObject go in objectArray)
		{
			go.active = state;
		}
	}
}
