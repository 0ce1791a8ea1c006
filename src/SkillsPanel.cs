/*
 * Tracks practice progress for one skill or trick as a count stored in PlayerPrefs and shows it as
 * a row of dots. ChallengesManager calls OnSuccessfulTrick for each matching event. The count
 * rises by one and the dots are redrawn. When the count reaches the number of dots, the panel
 * completes through the base-class reward path. OnPanelClick starts a single-skill tutorial and
 * moves the panel under the UI root until OnSkillCompleted puts it back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SkillsPanel : ChallengesPanel {
	public bool isSkippable;
	public bool showCountOnDisplay;
	public GameObject [] tutorialAnimations;
	public string successfulTrickMessage;
	public string completionMessage;
	public string instructionsMessage;
	public float [] perfectnessLevelsNeeded;
	public SkillsPanel.SkillRequirement skillRequirement;
	public UISprite tick;
	
	public bool deactivateTrickPanel = true;
	
	public enum SkillRequirement{
		reps,
		perfectness
	}
	
	public bool isCurrentlyActiveInTut{
		get {return _isCurrentlyActiveInTut;}
	}
	
	private bool _isCurrentlyActiveInTut;

	public UISprite disclosureButton;

	/// <summary>
	/// One rep per dot. A panel with no dots counts as completed at once, since 0 &gt;= 0.
	/// </summary>
	public int repsNeeded{
		get {
			return dots.Length;
		}
	}
	
	public string nameLabel{
		set {_nameLabel.text = value;}
	}

	/// <summary>
	/// Saved under the action name, an underscore and trickId; action grind with trickId "abc12"
	/// uses "grind_abc12". An unset key reads as 0.
	/// </summary>
	public int currentLevel{
		get {return PlayerPrefs.GetInt(action + "_" + trickId);}
		set {
			PlayerPrefs.SetInt(action + "_" + trickId, value);
		}
	}

	public UISprite [] dots;

	public RunEvent.PlayerAction action;

	/// <summary>
	/// Grinds only: progress stored under the id minus its last two characters moves to the full
	/// id, and the old key is zeroed ("grind_abc" to "grind_abc12"). trickId needs at least two
	/// characters or Substring throws.
	/// </summary>
	public void MigratePlayerPref()
	{
		if (action == RunEvent.PlayerAction.grind)
		{
			if(PlayerPrefs.GetInt(action + "_" + trickId.Substring(0, trickId.Length - 2)) != 0)
			{
				PlayerPrefs.SetInt(action + "_" + trickId, PlayerPrefs.GetInt(action + "_" + trickId.Substring(0, trickId.Length - 2)));
				PlayerPrefs.SetInt(action + "_" + trickId.Substring(0, trickId.Length - 2), 0);
			}
		}
	}

	public Action<bool> onSkillCompletedE;

	/// <summary>
	/// Skills are identified by their challenge event name, and everything else by thisTrickId.
	/// </summary>
	public string trickId {
		get {
			if(_isSkill)
				return challengeEvent.ToString();
			else
				return thisTrickId;
		}
	}

	public string thisTrickId;
	
	//for tutorial
	public Transform cachedParent;
	
	[SerializeField] private UILabel _nameLabel;
	[SerializeField] private TrickSymbol _trickSymbolScript;
	
	private bool _tickEarned;
	
	bool basedOnReps{
		get {
			return skillRequirement == SkillRequirement.reps;
		}
	}
	
	bool basedOnPerfectness{
		get {
			return skillRequirement == SkillRequirement.perfectness;
		}
	}
	
	#region Utilities

	/// <summary>
	/// Called by name through Invoke from OnPanelClick after 20 seconds when the panel is
	/// skippable.
	/// </summary>
	void SkipButtonAppear ()
	{
	
		TutorialManager.Instance.skipTutorialButton.active = true;
	
	}
	
	private bool trickEarned{
		set {_tickEarned = value;}
	}
	
	public void DeletePlayerProgress(){
		PlayerPrefs.DeleteKey(action + "_" + trickId);
	}
	
	public void TurnOffAnim(){
		
		foreach(GameObject go in tutorialAnimations){
			
			if(go != null)
				go.active = false;
			
		}
		
	}
	
	/// <summary>
	/// Cancels every pending Invoke on this component, including a scheduled skip button, and hides
	/// the button if it has already appeared.
	/// </summary>
	public void ClearInvokes(){
		
		CancelInvoke();
		TutorialManager.Instance.skipTutorialButton.active = false;
		
	}
	
	#endregion
	
	public bool _isSkill{
		get {
			return action == RunEvent.PlayerAction.skill;
		}
	}
	
	/// <summary>
	/// Anything that is not a skill counts as a trick, so grind, manual and aerial all qualify.
	/// </summary>
	public bool _isTrick{
		get {
			return !_isSkill;
		}
	}
	
	public bool _isAerialTrick{
		get {
			return action == RunEvent.PlayerAction.aerialTrick;
		}
	}
	
	public bool _isGrindTrick{
		get {
			return action == RunEvent.PlayerAction.grind;
		}
	}
	
	public bool _isManualTrick{
		get {
			return action == RunEvent.PlayerAction.manual;
		}
	}
	
	public override bool challengeCompleted{
		get {
			return currentLevel >= repsNeeded;
		}
	}
	
	/// <summary>
	/// If the tutorial is not yet finished, saved progress is wiped so this run starts from zero.
	/// The original parent is cached before the panel moves under the UI root, so ResetParent can
	/// restore it.
	/// </summary>
	public virtual void OnPanelClick(){
		
		if(isSkippable)
			Invoke("SkipButtonAppear", 20f);
		
		_isCurrentlyActiveInTut = true;

		if(PlayerManager.tutorialComplete != 1)
		{
			DeletePlayerProgress();
		}

		List<Trick> tutorialTrick = new List<Trick>();
		
		for(int i = 0; i < repsNeeded; i++){
			if(_isSkill)
			tutorialTrick.Add(new BasicSkillsTrick(challengeEvent));
			
			if(_isAerialTrick)
				tutorialTrick.Add(new AerialTrick(trickId));	
		}
		
		TrickListManager.Instance.SetRunForward();

		if(deactivateTrickPanel)
			TrickListManager.Instance.SetPanelActive(false);

		cachedParent = transform.parent;
		transform.parent = UIManager.Instance.uiRoot;
		
		TutorialManager.Instance.DoGenericSingleSkillsTutorial(tutorialAnimations);
		
		UIManager.Instance.NewDisplayItem("", I2.Loc.LocalizationManager.GetTermTranslation(instructionsMessage, false), "");

	}
	
	/// <summary>
	/// Clears the tutorial flag, notifies listeners with true, returns the panel to its cached
	/// parent, then runs the shared reward path.
	/// </summary>
	public virtual void OnSkillCompleted(){
		
		_isCurrentlyActiveInTut = false;
		
		if(onSkillCompletedE != null)
			onSkillCompletedE(true);
		
		ResetParent();
		OnChallengeCompleted();

	}
	
	public void ResetParent(){
		if(cachedParent != null){
				
			transform.parent = cachedParent;
			
			
		}	
	}

	public void SetSprite(string spriteName, string bodyRotSpriteName, bool horzFlip, bool vertFlip, bool bodyRotHorzFlip)
	{
		_trickSymbolScript.SetSprite(spriteName, bodyRotSpriteName, horzFlip, vertFlip, bodyRotHorzFlip);
	}

	public void SetTrickIconNaturalOrGoofy(bool isNatural)
	{
		_trickSymbolScript.SetStanceIsNatural(isNatural);
	}

	/// <summary>
	/// Equality, not &gt;=, decides completion, so only the rep that lands exactly on repsNeeded
	/// completes. With 3 dots, reps 1 and 2 show the success message in tutorial, rep 3 completes,
	/// and a 4th only raises the count. No message is shown when successfulTrickMessage is empty.
	/// </summary>
	public virtual void OnSuccessfulTrick(){
		currentLevel += 1;

		if(_isCurrentlyActiveInTut && _isTrick)
			TrickListManager.Instance.DoTrickEvent(trickId);

		if(currentLevel == repsNeeded){
			if(_isCurrentlyActiveInTut)
				UIManager.Instance.NewDisplayItem("", I2.Loc.LocalizationManager.GetTermTranslation(completionMessage, false), "", true);
			
			OnSkillCompleted();
		}
		else if(successfulTrickMessage != string.Empty){
			if(_isCurrentlyActiveInTut)
				UIManager.Instance.NewDisplayItem("", I2.Loc.LocalizationManager.GetTermTranslation(successfulTrickMessage, false), "", true, true);

			if(_isCurrentlyActiveInTut)
				UIManager.Instance.SetPreviousDisplayItem("", I2.Loc.LocalizationManager.GetTermTranslation(instructionsMessage, false), "");
		}	
		
		RefreshDots();

	}
	
	/// <summary>
	/// Dot i is on when i is below the level, so level 2 lights dots 0 and 1. A level above the dot
	/// count lights them all.
	/// </summary>
	public void RefreshDots(){
		for(int i = 0; i < dots.Length; i++)
		{
			if(i < currentLevel)
			{
				dots[i].enabled = true;
			}
			else
			{
				dots[i].enabled = false;
			}
		}
	}
}
