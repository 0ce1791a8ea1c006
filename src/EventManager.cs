using System;

/// <summary>
/// The game's event hub: each event is raised by its On... method. Tricks, skills, challenges,
/// combos, stacks, copied runs, stars earned and built runs come from gameplay, which raises them
/// through the same methods.
/// </summary>
public static class EventManager
{
	public static event Action<Trick> onTrickActionE;
	public static event Action<Trick> onSkillActionE;
	public static event Action<Trick> onReplayTrickActionE;
	public static event Action<ChallengeEvent> onChallengeActionE;
	public static event Action<ActivityFeedItemSerializable> onActivityFeedActionE;
	public static event Action<bool> onComboCompleteE;
	public static event Action<bool> onStackE;
	public static event Action<bool> onRunBuiltE;
	public static event Action<bool> onRunCopiedE;
	public static event Action<bool> onPurchaseBoardE;
	public static event Action<int> onStarsEarnedE;

	public static void OnTrickAction(Trick trick)
	{
		if(onTrickActionE != null) onTrickActionE(trick);
	}

	public static void OnSkillAction(Trick trick)
	{
		if(onSkillActionE != null) onSkillActionE(trick);
	}

	/// <summary>
	/// A trick met while a recorded run replays.
	/// </summary>
	public static void OnReplayTrickAction(Trick trick)
	{
		if(onReplayTrickActionE != null) onReplayTrickActionE(trick);
	}

	public static void OnChallengeAction(ChallengeEvent challengeEvent)
	{
		if(onChallengeActionE != null) onChallengeActionE(challengeEvent);
	}

	public static void OnActivityFeedEvent(ActivityFeedItemSerializable item)
	{
		if(onActivityFeedActionE != null) onActivityFeedActionE(item);
	}

	public static void OnComboComplete(bool succeeded)
	{
		if(onComboCompleteE != null) onComboCompleteE(succeeded);
	}

	public static void OnStack(bool stacked)
	{
		if(onStackE != null) onStackE(stacked);
	}

	/// <summary>
	/// One run built from a file or from the cloud; the loading bar counts them.
	/// </summary>
	public static void OnRunBuilt(bool built)
	{
		if(onRunBuiltE != null) onRunBuiltE(built);
	}

	public static void OnRunCopied(bool copied)
	{
		if(onRunCopiedE != null) onRunCopiedE(copied);
	}

	/// <summary>
	/// Raised after PlayerManager.stars has grown by delta.
	/// </summary>
	public static void OnStarsEarned(int delta)
	{
		if(onStarsEarnedE != null) onStarsEarnedE(delta);
	}

	public static void OnPurchaseBoard()
	{
		if(onPurchaseBoardE != null) onPurchaseBoardE(true);
	}

	/// <summary>
	/// Nothing in the game listens for the four notices below.
	/// </summary>
	public static void OnPurchaseShoes()
	{
	}

	public static void OnInitializationCompleteEvent()
	{
	}

	public static void OnSceneInitCompleteEvent()
	{
	}

	public static void OnUserRunSlotSelected()
	{
	}
}
