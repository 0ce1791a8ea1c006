/*
 * Shows one activity feed entry through NGUI widgets and copies each value set on it into
 * serializableItem, a plain data object that can be serialized. serializableItem must be assigned
 * before any of the name, byLine, itemType or targetChallenge setters run, because each one writes
 * into it. Setting itemType to active turns on the click button and the white highlighted look. A
 * click opens the named challenge's panel when it is a SkillsPanel, then asks ActivityFeedManager
 * to destroy this entry.
 */
using UnityEngine;
using System;

public class ActivityFeedItem : MonoBehaviour {
	public UIButton buttonScript;

	public bool hasBeenSeen;
	public UISprite checkMark;
	public UISprite disclosureButton;
	public UILabel nameLabel;
	public UILabel byLineLabel;
	public TweenColor activeColorTweener;
	public UILabel ageLabel;

	
	public string name
	{ 
		set
		{
			nameLabel.text = value;
			serializableItem.name = value;
		}
	}
	
	public string byLine 
	{ 
		set
		{
			byLineLabel.text = value;
			serializableItem.byLine = value;
		}
	}
	
	public DateTime _timeMade;
	/// <summary>
	/// Stores the creation time and redraws the age label at once.
	/// </summary>
	public DateTime timeMade
	{
		set
		{
			_timeMade = value;
			RefreshAgeLabel();
		}
	}
	
	//only verbose type will be active type. all active type have live click buttons
	public ActivityFeedItemType itemType 
	{
		set
		{
			// Only the active case changes the look: it hides the check mark, shows the disclosure
			// arrow, turns all three labels white and plays the colour tween. Other types only
			// switch the button off and leave the widgets as they are.
			if (value == ActivityFeedItemType.active){
				checkMark.enabled = false;
				disclosureButton.enabled = true;
				nameLabel.color = Color.white;
				byLineLabel.color = Color.white;
				ageLabel.color = Color.white;
				activeColorTweener.Play();
	
				buttonScript.enabled = true;
			}else{
				buttonScript.enabled = false;
			}
			serializableItem.itemType = value;
		}
	}
	
	private string _targetChallenge;
	
	public string targetChallenge{
		set{
			_targetChallenge = value;
			serializableItem.targetChallenge = value;
		}
	}
	
	public ActivityFeedItemSerializable serializableItem;
	
	/// <summary>
	/// Compares calendar fields one at a time, from year down to minute, and shows the first
	/// positive difference. It does not measure the elapsed span. For example, an item made on 3
	/// March and shown on 5 March of the same year has a year diff of 0 and a month diff of 0, then
	/// a day diff of 2, so the label reads "2 Days".
	/// </summary>
	public void RefreshAgeLabel(){
		int diff = DateTime.Now.Year - _timeMade.Year;
		if (diff > 0){
			ageLabel.text = diff + " Yrs";
		}else{	
			diff = DateTime.Now.Month - _timeMade.Month;
			if (diff > 0){
				ageLabel.text = diff + " Mths";
			}else{
				diff = DateTime.Now.Day - _timeMade.Day;
				
				if (diff > 0){
					ageLabel.text = diff + " Days";
				}else{
					
					diff = DateTime.Now.Hour - _timeMade.Hour;
					if (diff > 0){
						ageLabel.text = diff + " Hrs";
					}else{
						
						diff = DateTime.Now.Minute - _timeMade.Minute;
						ageLabel.text = diff + " Mins";
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Opens and selects the challenge corresponding to the activity feed item
	/// then deletes the ActivityFeedItem
	/// </summary>
	public void OnClick(){
		// Both the empty string and null mean no target, so only the destroy below runs.
		if (_targetChallenge != string.Empty && _targetChallenge != null){
			// The dictionary indexer needs the key to be present, so any non-empty target must be
			// a registered panel id.
			ChallengesPanel thePanel = UIManager.Instance.M12Manager.challengesPanelDict[_targetChallenge] as ChallengesPanel;
			
			if (thePanel is SkillsPanel){
				((SkillsPanel)thePanel).OnPanelClick();
			}
		}
		// The entry is removed whether or not a panel was opened.
		ActivityFeedManager.Instance.DestroyItem(gameObject);
	}
}

[System.Serializable]
public class ActivityFeedItemSerializable{

	public bool hasBeenSeen;
	public string name;	
	public string byLine;
	public string targetChallenge;
	public DateTime timeMade;
	public ActivityFeedItemType itemType;
	
	public ActivityFeedItemSerializable(){}
	
	/// <summary>
	/// Stamps timeMade with the local time at construction, not a time passed in.
	/// </summary>
	public ActivityFeedItemSerializable(bool hasBeenSeenIn, string nameIn, string byLineIn, ActivityFeedItemType itemTypeIn, string targetChallengeIn){
		hasBeenSeen = hasBeenSeenIn;
		name = nameIn;	
		byLine = byLineIn;
		timeMade = DateTime.Now;
		itemType = itemTypeIn;
		targetChallenge = targetChallengeIn;
	}
	
	/// <summary>
	/// Same as the constructor above, but leaves targetChallenge at its default of null.
	/// </summary>
	public ActivityFeedItemSerializable(bool hasBeenSeenIn, string nameIn, string byLineIn, ActivityFeedItemType itemTypeIn){
		hasBeenSeen = hasBeenSeenIn;
		name = nameIn;	
		byLine = byLineIn;
		timeMade = DateTime.Now;
		itemType = itemTypeIn;
	}
}
