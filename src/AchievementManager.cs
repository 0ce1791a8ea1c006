/*
 * Unlocks achievements through the Prime31 PlayGameServices plugin when game events or challenge
 * completions reach fixed targets. On enable, each ChallengeBasedAchievement subscribes to its
 * ChallengesPanel events, and the manager subscribes its counter checks to EventManager events;
 * OnDisable removes the same handlers. Each counter check adds one to a persistent PlayerPrefs
 * tally and compares it with a target. Every path ends in TriggerAchievement, which maps a display
 * name to an id through achieveDict. Challenge achievements reach it through the static Instance,
 * which Awake sets to the first manager created.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Inspector-configured group of ChallengesPanel objects whose joint completion unlocks the
    /// achievement named by name.
    /// </summary>
    [System.Serializable]
    public class ChallengeBasedAchievement
    {
        public string name;  //Should match the achievement name in code
        public ChallengesPanel[] challenges;

        public void Init()
        {
            foreach (ChallengesPanel thisChallenge in challenges)
                thisChallenge.challengeEventE += CheckForAchievementComplete;
        }
        public void DeInit()
        {
            foreach (ChallengesPanel thisChallenge in challenges)
                thisChallenge.challengeEventE -= CheckForAchievementComplete;
        }

        /// <summary>
        /// Runs on an event from any of its panels once Init has run. The bool is ignored and the
        /// whole set is checked again, so once all panels are complete, each further event calls
        /// TriggerAchievement again.
        /// </summary>
        public void CheckForAchievementComplete(bool unused)
        {
            if (allCompleted)
                AchievementManager.Instance.TriggerAchievement(name);
        }

        /// <summary>
        /// True only if every panel reports isCompleted. An empty challenges array yields true, but
        /// then no handler is subscribed to call it.
        /// </summary>
        private bool allCompleted
        {
            get
            {
                bool _allCompleted = true;
                foreach (ChallengesPanel thisChallenge in challenges)
                    if (!thisChallenge.isCompleted)
                        _allCompleted = false;

                return _allCompleted;
            }
        }
    }//End class ChallengeBasedAchievement

    public ChallengeBasedAchievement[] challengeBasedAchievements;

    // want to cache the achievement ids so i dont have to look up the string
    // this is hard coded and possibly error prone but, I'm not sure theres a way around it
    private Dictionary<string, string> achieveDict = new Dictionary<string, string>()
    {
        {"Noob","ACHIEVEMENT_ID_NOOB"},
        {"Grom","ACHIEVEMENT_ID_GROM"},
        {"Big Boss","ACHIEVEMENT_ID_BIG_BOSS"},
        {"Flippin' Out","ACHIEVEMENT_ID_FLIPPIN_OUT"},
        {"Grind Master","ACHIEVEMENT_ID_GRIND_MASTER"},
        {"Get Bucks","ACHIEVEMENT_ID_GET_BUCKS"},
        {"Deck Collector","ACHIEVEMENT_ID_DECK_COLLECTOR"},
        {"Master of Tres","ACHIEVEMENT_ID_MASTER_OF_TRES"},
        {"Copy Cat 200","ACHIEVEMENT_ID_COPY_CAT_200"},
        {"Copy Cat 500","ACHIEVEMENT_ID_COPY_CAT_500"}
    };

    private static AchievementManager _instance = null;
    public static AchievementManager Instance
    {
        get { return _instance; }
    }

    /// <summary>
    /// OnEnable calls this on every instance, including ones that did not become Instance, so each
    /// one adds its own handlers; DeInit in OnDisable removes them.
    /// </summary>
    public void Init()
    {
        foreach (var achievement in challengeBasedAchievements)
            achievement.Init();

        EventManager.onPurchaseBoardE += BoardsUnlockedCheck;
        // Both copy checks listen to onRunCopiedE but keep separate counters, so one copy event
        // increments both.
        EventManager.onRunCopiedE += RunsCopied200Check;
        EventManager.onRunCopiedE += RunsCopied500Check;
        EventManager.onTrickActionE += TreFlipsCheck;
        EventManager.onStarsEarnedE += StarsEarned100Check;
    }

    private void DeInit()
    {
        foreach (var achievement in challengeBasedAchievements)
            achievement.DeInit();

        EventManager.onPurchaseBoardE -= BoardsUnlockedCheck;
        EventManager.onRunCopiedE -= RunsCopied200Check;
        EventManager.onRunCopiedE -= RunsCopied500Check;
        EventManager.onTrickActionE -= TreFlipsCheck;
        EventManager.onStarsEarnedE -= StarsEarned100Check;
    }

    private void StarsEarned100Check(int delta)
    {
        // Assumes stars already includes delta, so subtracting gives the count before the event.
        // For example, stars 105 and delta 10 give 95, which crosses 100 and fires; a further +10
        // gives an old count of 105 and does nothing.
        int oldStarCount = PlayerManager.stars - delta;

        if (oldStarCount < 100 && PlayerManager.stars >= 100)
            TriggerAchievement("Get Bucks");
    }

    private void TreFlipsCheck(Trick theTrick)
    {
        // The && short-circuits, so the counter grows only for this one trickId, and the
        // achievement fires only on the call that makes it exactly 1000.
        if (theTrick.trickId == "030001040000" && IteratePlayerPref("EventCounter_TreFlips") == 1000)
            TriggerAchievement("Master of Tres");
    }

    private void BoardsUnlockedCheck(bool unused)
    {
        // Every board purchase counts, and because the test is equality, only the twentieth
        // purchase fires.
        if (IteratePlayerPref("EventCounter_BoardsUnlocked") == 20)
            TriggerAchievement("Deck Collector");
    }

    private void RunsCopied200Check(bool unused)
    {
        if (IteratePlayerPref("EventCounter_RunsCopied200") == 200) 
            TriggerAchievement("Copy Cat 200");
    }

    private void RunsCopied500Check(bool unused)
    {
        if (IteratePlayerPref("EventCounter_RunsCopied500") == 500) 
            TriggerAchievement("Copy Cat 500");
    }

    int IteratePlayerPref(string name)
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the first call stores and returns 1,
        // and the tally persists across sessions.
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name) + 1);

        return PlayerPrefs.GetInt(name);
    }

    void Awake()
    {
        if (_instance == null)
        { 
            _instance = this;
        }
    }

    void OnEnable()
    {
        Init();
    }

    void OnDisable()
    {
        DeInit();
    }

    /// <summary>
    /// The lookup is exact and case-sensitive against the achieveDict keys; an unknown name only
    /// logs an error and unlocks nothing.
    /// </summary>
    public void TriggerAchievement(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            Debug.LogError("Null or empty achievement name!");
            return;
        }

        if (achieveDict.ContainsKey(name))
        {
            Debug.Log("Firing Achievement:" + name + " with id:" + achieveDict[name]);
            Prime31.PlayGameServices.unlockAchievement(achieveDict[name], true);
        }
        else
        {
            Debug.LogError("Achievement not found!");
        }
    }
}
