/*
 * Shows one challenge as done or not done and records its completion in PlayerPrefs. Initialize
 * reads the saved state and toggles the two UI roots. OnChallengeCompleted saves the flag, pays
 * the reward and notifies listeners.
 */
using UnityEngine;
using System;

public class ChallengesPanel : MonoBehaviour {

	public bool achievementOnComplete;
	public string achievementName;

	public bool activityFeedItemOnComplete;

	public string completionTitle;
	public string completionByline;
	
	public int completionReward;
	public UILabel completionRewardLabel;

	public ChallengeEvent challengeEvent;
    public Action<bool> challengeEventE;
	
	public bool isCompleted;
	
	public GameObject completedUI;
	public GameObject notCompletedUI;
	
	public virtual bool challengeCompleted{
		get {
			
			// The key is "Challenge_" plus the event name. A missing key reads as 0, so only a
			// stored value above 0 counts.
			return PlayerPrefs.GetInt("Challenge_" + challengeEvent.ToString()) > 0;
			
		}
	}
	
	/// <summary>
	/// The reward label is refreshed only while the challenge is still open.
	/// </summary>
	public void Initialize()
	{
		if(!challengeCompleted)
		{
			isCompleted = false;
			completedUI.active = false;
			notCompletedUI.active = true;
			completionRewardLabel.text = completionReward.ToString();
		}
		else
		{	
			isCompleted = true;
			completedUI.active = true;
			notCompletedUI.active = false;
		}
		
	}
    
	/// <summary>
	/// The flag is saved before the re-initialization and currency calls, so anything that reads
	/// challengeCompleted afterwards sees it. Nothing here checks the saved flag first, so each
	/// call adds the reward again.
	/// </summary>
	public void OnChallengeCompleted(){
		
		TrickListManager.Instance.SetPanelActive(true);	
		
		PlayerPrefs.SetInt("Challenge_" + challengeEvent.ToString(), 1);
		
		if(activityFeedItemOnComplete)
			EventManager.OnActivityFeedEvent(new ActivityFeedItemSerializable(false, I2.Loc.LocalizationManager.GetTermTranslation("Player.ChallengeComplete", false), completionByline, ActivityFeedItemType.passive));
		
		if(achievementOnComplete){
			AchievementManager.Instance.TriggerAchievement(achievementName);
		}
		
		UIManager.Instance.M12Manager.Initialize();
		
		UIManager.Instance.M20Manager.AddCurrency(completionReward);
		UIManager.Instance.SetPlayerCurrency();

		// Listeners receive false, whereas SkillsPanel's own completion event fires with true.
		if(challengeEventE != null)	challengeEventE(false);
		
	}
}
