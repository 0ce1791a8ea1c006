using UnityEngine;

/// <summary>
/// Runs the first-play tutorial: its skill panels one after the other, each started as a click on
/// the panel starts it. While it runs, ChallengesManager hands events only to currentTutorial.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public static TutorialManager Instance;
	public SkillsPanel[] tutorialPanels;
	public SkillsPanel currentTutorial;
	public GameObject skipTutorialButton;

	private int _tutorialStep;
	private GameObject[] _shownAnimations = new GameObject[0];

	/// <summary>
	/// Runs at each level load: the challenges, the tutorial's steps among them, take their events;
	/// in a level with tutorial steps the tutorial starts until it is complete; otherwise challenges
	/// are in free play.
	/// </summary>
	public void Initialize()
	{
		UIManager.Instance.M12Manager.Initialize();
		skipTutorialButton.active = false;

		if(PlayerManager.tutorialComplete != 1 && tutorialPanels.Length > 0)
		{
			UIManager.Instance.M12Manager.SetTutorial();
			StartTutorialStep(0);
		}
		else
		{
			UIManager.Instance.M12Manager.SetFreePlay();
		}
	}

	/// <summary>
	/// Marks the tutorial not done, so it runs again from its first step, with its progress wiped,
	/// when the next level has loaded.
	/// </summary>
	public void RedoTutOnLevelLoad()
	{
		PlayerManager.tutorialComplete = 0;
	}

	/// <summary>
	/// Shows one skill's tutorial animations, in place of those shown before.
	/// </summary>
	public void DoGenericSingleSkillsTutorial(GameObject[] tutorialAnimations)
	{
		SetAnimationsActive(false);
		_shownAnimations = tutorialAnimations;
		SetAnimationsActive(true);
	}

	void SetAnimationsActive(bool active)
	{
		foreach(GameObject go in _shownAnimations)
		{
			if(go != null)
				go.active = active;
		}
	}

	/// <summary>
	/// A step left unfinished by a level load no longer advances the tutorial.
	/// </summary>
	void StartTutorialStep(int step)
	{
		if(currentTutorial != null)
			currentTutorial.challengeEventE -= OnTutorialStepCompleted;

		_tutorialStep = step;
		currentTutorial = tutorialPanels[step];
		currentTutorial.challengeEventE += OnTutorialStepCompleted;
		currentTutorial.OnPanelClick();
	}

	/// <summary>
	/// A step ends when its panel completes; after the last one the tutorial is complete.
	/// </summary>
	void OnTutorialStepCompleted(bool unused)
	{
		currentTutorial.challengeEventE -= OnTutorialStepCompleted;
		currentTutorial.ClearInvokes();
		currentTutorial.TurnOffAnim();

		if(_tutorialStep + 1 < tutorialPanels.Length)
		{
			StartTutorialStep(_tutorialStep + 1);
		}
		else
		{
			PlayerManager.tutorialComplete = 1;
			UIManager.Instance.M12Manager.SetFreePlay();
		}
	}

	void Awake()
	{
		if(Instance == null)
			Instance = this;
	}
}
