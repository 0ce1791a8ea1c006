/*
 * A SkillsPanel whose tutorial is driven by a state machine. The click passes the machine the dot
 * count and sends StartTutorial, and completion can be left to the machine.
 */
using UnityEngine;

public class SkillsPanelWithFSM : SkillsPanel {

	public PlayMakerFSM singleSkillTutFSM;
	public bool completeSkillInFSM;
	/// <summary>
	/// Unlike the base class, this neither marks the panel active in tutorial nor shows instruction
	/// text. It also calls ResetTablePositions after reparenting the panel.
	/// </summary>
	public override void OnPanelClick(){
		
		if(isSkippable)
			Invoke("SkipButtonAppear", 20f);

		if(PlayerManager.tutorialComplete != 1)
			PlayerPrefs.DeleteKey(action + "_" + trickId);

		singleSkillTutFSM.FsmVariables.GetFsmInt("dots").Value = repsNeeded;

		var tutorialTrick = new System.Collections.Generic.List<Trick>();
		
		for(int i = 0; i < repsNeeded; i++){
			if(_isSkill)
			tutorialTrick.Add(new BasicSkillsTrick(challengeEvent));
			
			if(_isAerialTrick)
				tutorialTrick.Add(new AerialTrick(trickId));	
			
			if(_isGrindTrick)
				tutorialTrick.Add(new GrindTrick(trickId));	
			
			if(_isManualTrick)
				tutorialTrick.Add(new ManualTrick(trickId));	

		}
		
		TrickListManager.Instance.SetRunForward();

		if(deactivateTrickPanel)
			TrickListManager.Instance.SetPanelActive(false);

		cachedParent = transform.parent;
		transform.parent = UIManager.Instance.uiRoot;
		UIManager.Instance.M12Manager.ResetTablePositions();

		singleSkillTutFSM.Fsm.Event("StartTutorial");
	}
	
	/// <summary>
	/// When completeSkillInFSM is set, the count still rises but OnSkillCompleted is not called
	/// here. No tutorial messages are shown.
	/// </summary>
	public override void OnSuccessfulTrick(){
		currentLevel += 1;

		if(!completeSkillInFSM && currentLevel == repsNeeded){
			OnSkillCompleted();
		}
		RefreshDots();
	}
}
