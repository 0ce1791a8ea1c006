/*
 * Routes challenge, trick and skill events to the matching challenge panels and keeps the
 * completed-challenges count. Initialize must run first. Its first call subscribes to the
 * EventManager events, gathers every category's panels into one list and a dictionary keyed by
 * event name or trick id, then initializes the panels; later calls only re-initialize them.
 * Outside tutorial mode the handlers look the incoming key up in that dictionary; in tutorial mode
 * they compare it with the current tutorial's trick id instead. OnDestroy removes the
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengesManager : MonoBehaviour
{
	public static readonly List<string> challengeStrings = new List<string> {
        "aerialTrick_0300000003",
        "Challenge_pushOff",
        "Challenge_brake",
        "Challenge_turn45Deg",
        "Challenge_dropPin",
        "Challenge_saveRun",
        "grind_0400080001",
        "manual_070",

        "aerialTrick_0300000000",
        "aerialTrick_0300000200",
        "aerialTrick_0300000100",
        "aerialTrick_0300000400",
        "aerialTrick_0300010000",
        "aerialTrick_0300020000",
        "aerialTrick_0301000000",
        "aerialTrick_0300010100",
        "aerialTrick_0300010400",
        "aerialTrick_0300010004",
        "aerialTrick_0300000204",
        "aerialTrick_0300010204",
        "aerialTrick_0300020200",
        "aerialTrick_0300020300",
        "grind_0400020001",
        "grind_0400070001",
        "grind_0400080100",
    };

    /// <summary>
    /// Stays false until the end of the first Initialize call, so InitializePanels still sees false
    /// during that call.
    /// </summary>
    private bool _isInitialized;

    public bool isInitialized
    {
        get { return this._isInitialized; }
    }
	
	public UILabel playerScreenChallengesCompleteLabel;
	public UILabel challengesCompleteLabel;
	
	public ChallengeCategory [] challengeCategories;
	public int challengesComplete;
	public int totalChallenges;

	/// <summary>
	/// Keys are challenge event names or SkillsPanel trick ids. Add throws on a repeated key, so no
	/// two panels may share one.
	/// </summary>
	public Dictionary<string, ChallengesPanel> challengesPanelDict = new Dictionary<string, ChallengesPanel>();
    /// <summary>
    /// Only ever appended to, never cleared, so any entries already present stay in both the count
    /// and the dictionary pass.
    /// </summary>
    public List<ChallengesPanel> challengesPanels;

	public UITable table;

	public void Initialize()
	{
        if(!this.isInitialized)
        {
            // The object is made active only around the subscriptions and then restored to its
            // previous state.
            var currentState = this.transform.active;

            // Set active so that the panels will properly register on event handlers
            this.transform.active = true;

            EventManager.onChallengeActionE += new System.Action<ChallengeEvent>(OnChallengeEvent);
            EventManager.onTrickActionE += new System.Action<Trick>(OnRunEvent);
            EventManager.onSkillActionE += new System.Action<Trick>(OnRunEvent);

            this.transform.active = currentState;

            // This must run before InitializePanels, which iterates challengesPanels.
            MakeDictionariesFromPanels();
            this.InitializePanels();
        }
        else
        {
            this.InitializePanels();
        }

        // Set only after InitializePanels, so the one-time progress reset in that method happens
        // on the first call only.
        this._isInitialized = true;

    }

    /// <summary>
    /// Initializes all of the challenges panels
    /// </summary>
    private void InitializePanels()
    {
        challengesComplete = 0;

        totalChallenges = challengesPanels.Count;

        foreach (var panel in challengesPanels)
        {
            panel.Initialize();

            if (panel is SkillsPanel)
            {
                // Only on the first Initialize, and only when HouseKeeping requests it, is saved
                // skill progress deleted. The dots are then redrawn from the emptied level.
                if (!this.isInitialized && HouseKeeping.Instance.resetChallenges)
                    ((SkillsPanel)panel).DeletePlayerProgress();

                ((SkillsPanel)panel).RefreshDots();

                // Trick panels, meaning any action other than skill, have their icon set to the
                // player's stance.
                if (!((SkillsPanel)panel)._isSkill)
                    ((SkillsPanel)panel).SetTrickIconNaturalOrGoofy(PlayerController.Instance.isNatural);
            }

            if (panel.isCompleted)
                challengesComplete++;
        }

        // The total is the panel count; 25 panels with 3 completed show "3/25" on both labels.
        playerScreenChallengesCompleteLabel.text = challengesComplete + "/" + totalChallenges;
        challengesCompleteLabel.text = playerScreenChallengesCompleteLabel.text;

        // Initialize all the panels
        foreach (var category in this.challengeCategories)
        {
            category.Initialize();
        }
    }

    /// <summary>
    /// Flags every category's UITable and the outer table to lay out again. Each category object
    /// needs a UITable component.
    /// </summary>
    public void ResetTablePositions()
	{
		foreach(var category in this.challengeCategories){
			category.GetComponent<UITable>().repositionNow = true;
		}
			
		table.repositionNow = true;
		
	}
	
	//This whole class is very confusing. A Challenge is for not repeatable trickEvents from challengeStrings list
	//However SkillsPanel extends the Challenge class and isn't necesarily a challenge
	//It is not in challengeStrings but must have a trickEvent defined
	
	public bool isInTutorial{
		get {return _isInTutorial;}
	}
		
	/// <summary>
	/// These switch where events go: in tutorial mode the handlers skip the dictionary and feed
	/// only the current tutorial.
	/// </summary>
	public void SetFreePlay(){
		_isInTutorial = false;
	}
	
	public void SetTutorial(){
		_isInTutorial = true;
	}

	/// <summary>
	/// Builds the flat list from the categories in order, then keys each panel. The first test
	/// matches every panel, since a SkillsPanel is a ChallengesPanel too. Any panel whose
	/// challengeEvent is not none, skill panels included, is keyed by event name. Only panels with
	/// none reach the SkillsPanel branch, which migrates saved progress and keys by trickId.
	/// </summary>
	void MakeDictionariesFromPanels()
	{
		//Create list
		for(int i= 0; i < challengeCategories.Length; i++)
		{
			for(int x=0; x<challengeCategories[i].panels.Length; x++){			
				challengesPanels.Add(challengeCategories[i].panels[x]);
			}
		}
		
		//fill dictionaries from list
		foreach(var challengesPanel in challengesPanels)
		{
			if((challengesPanel is ChallengesPanel) && challengesPanel.challengeEvent != ChallengeEvent.none)
			{	
				challengesPanelDict.Add(challengesPanel.challengeEvent.ToString(), challengesPanel);
				
			}
			else if(challengesPanel is SkillsPanel)
			{
				((SkillsPanel)challengesPanel).MigratePlayerPref();
				challengesPanelDict.Add(((SkillsPanel)challengesPanel).trickId, challengesPanel);
			}
		}
		

	}
	
	
	/// <summary>
	/// Outside tutorial mode, an event with no registered panel is ignored. In tutorial mode the
	/// event name is compared with the current tutorial's trickId, so a current tutorial must be
	/// set.
	/// </summary>
	void OnChallengeEvent(ChallengeEvent newChallengeEvent)
	{
		//delegates challenges events to appropriate panels
		
		if(!_isInTutorial)
		{
			if(challengesPanelDict.ContainsKey(newChallengeEvent.ToString()))
			{
				challengesPanelDict[newChallengeEvent.ToString()].OnChallengeCompleted();
			}
		}
		else
		{	
			if(TutorialManager.Instance.currentTutorial.trickId == newChallengeEvent.ToString()){

				TutorialManager.Instance.currentTutorial.OnChallengeCompleted();

            }
		}
	}
	
	private bool _isInTutorial;
	
	/// <summary>
	/// Subscribed to both trick and skill events. Basic skills tricks are keyed by their challenge
	/// event name and other tricks by trickId. The entry found is cast to SkillsPanel, so these
	/// keys must belong to SkillsPanel instances or the cast throws InvalidCastException.
	/// </summary>
	void OnRunEvent(RunEvent newRunEvent)
	{
		if(newRunEvent is Trick)
		{
			if(newRunEvent is BasicSkillsTrick)
			{
				if(!_isInTutorial)
				{
				
					if(challengesPanelDict.ContainsKey(((BasicSkillsTrick)newRunEvent).challengeEvent.ToString()))
					{
                        ((SkillsPanel)challengesPanelDict[((BasicSkillsTrick)newRunEvent).challengeEvent.ToString()]).OnSuccessfulTrick();
					}
					
				}
				else
				{	
					if(TutorialManager.Instance.currentTutorial.trickId == ((BasicSkillsTrick)newRunEvent).challengeEvent.ToString())
					{
						TutorialManager.Instance.currentTutorial.OnSuccessfulTrick();				
					}
				}
			}
			else
			{
				if(!_isInTutorial)
				{

					// A grind can credit two panels, one under its own id and one under its
					// flipped-hand id; each is checked separately.
					if(newRunEvent is GrindTrick)
					{
						if(challengesPanelDict.ContainsKey(((GrindTrick)newRunEvent).trickId))
						{
							((SkillsPanel)challengesPanelDict[((GrindTrick)newRunEvent).trickId]).OnSuccessfulTrick();
						}
						if(challengesPanelDict.ContainsKey(((GrindTrick)newRunEvent).flippedHandTrickId))
						{
							((SkillsPanel)challengesPanelDict[((GrindTrick)newRunEvent).flippedHandTrickId]).OnSuccessfulTrick();
						}
					}
					else
					{
						if(challengesPanelDict.ContainsKey(((Trick)newRunEvent).trickId))
						{
							((SkillsPanel)challengesPanelDict[((Trick)newRunEvent).trickId]).OnSuccessfulTrick();
						}
					}
				}
				else
				{	
					// In tutorial mode, grinds are matched on trickId only, not on the
					// flipped-hand id.
					if(TutorialManager.Instance.currentTutorial.trickId == ((Trick)newRunEvent).trickId)
					{
						TutorialManager.Instance.currentTutorial.OnSuccessfulTrick();				
					}
				}
			}	
		}
	}
	
	/// <summary>
	/// Removing a newly created delegate works because delegates compare equal by target and
	/// method, so this undoes the subscriptions made in Initialize.
	/// </summary>
	void OnDestroy()
	{
        EventManager.onChallengeActionE -= new System.Action<ChallengeEvent>(OnChallengeEvent);
		EventManager.onTrickActionE -= new System.Action<Trick>(OnRunEvent);
		EventManager.onSkillActionE -= new System.Action<Trick>(OnRunEvent);
	}

}
