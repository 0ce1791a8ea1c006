using System;
using System.Collections.Generic;
using UnityEngine;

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
    public static void OnActivityFeedEvent(ActivityFeedItemSerializable item) { }
    public static void OnInitializationCompleteEvent() { }
    public static void OnSceneInitCompleteEvent() { }
    public static void OnPurchaseBoard() { }
    public static void OnPurchaseShoes() { }
    public static void OnUserRunSlotSelected() { }
}
