using UnityEngine;
using System.Collections.Generic;

//! SkillsManager which manages all skills panels and trick panels
public class SkillsManager : MonoBehaviour
{
	//! Access panel by id
	public Dictionary<string, SkillsPanel> skillsPanelDict;
	
	//! All the basic movement panel inside
	public SkillsPanel[] basicMovementPanels;

	//! All the skills panels inside
	public SkillsPanel[] skillsPanels;
	//! The skill panel prefab
	public GameObject skillsPanelPrefab;

	//! The table layout which will sort all panels
	public UITable table;

	//! Flag which represents whether it has already been initialized.
	private bool _isInitialized;
	public bool isInitialized { get { return _isInitialized; } }

	/// <summary>
	/// Only aerial tricks whose trickId is a key in the dictionary reach a panel.
	/// </summary>
	private void OnRunEvent(RunEvent newRunEvent)
	{
		//broadcast action event
		if( newRunEvent is AerialTrick && skillsPanelDict.ContainsKey((newRunEvent as AerialTrick).trickId))
		{
			Debug.Log("what the absolute fuck");
			skillsPanelDict[(newRunEvent as AerialTrick).trickId].OnSuccessfulTrick();
		}
	}

	/// <summary>
	/// Initializes this instance.
	/// </summary>
	public void Initialize()
	{
		// Repeated calls do nothing after the first.
		if (!isInitialized)
		{
			GenerateTrickPanelsInEditor();
			MakeDictionariesFromPanels();
		}
		_isInitialized = true;
	}

	/// <summary>
	/// Skill panels are left out; only trick panels are keyed by trickId.
	/// </summary>
	private void MakeDictionariesFromPanels(){
		foreach (SkillsPanel eachPanel in skillsPanels)
		{
			if (!eachPanel._isSkill)
			{
				// Duplicate trickIds throw on Add.
				skillsPanelDict.Add(eachPanel.trickId, eachPanel);
			}
		}
	}
	
	//! Generate Trick panels in editor
	private void GenerateTrickPanelsInEditor()
	{
		//search all in column
		bool isActive = transform.active;
		// The object is turned on briefly because GetComponentsInChildren skips inactive children
		// by default.
		transform.active = true;
		skillsPanels = table.GetComponentsInChildren<SkillsPanel>();
		transform.active = isActive;
		table.repositionNow = true;
		// The object is always left inactive, whatever state it had before.
		transform.active = false;
	}

	private void Awake()
	{
		skillsPanelDict = new Dictionary<string, SkillsPanel>();
		// Subscribed in Awake and removed in OnDestroy, so the handler lives as long as the
		// object.
		EventManager.onTrickActionE += OnRunEvent;
	}

	void OnDestroy()
	{
		EventManager.onTrickActionE -= OnRunEvent;
	}
}
