/*
 * Each test starts the game in-process with Boot.Open, steps it frame by frame through Host, and
 * checks public state and the lines the game writes to Host.log. Load is the shared wait: it
 * records each loading percentage shown while a level loads, then fails on any logged exception.
 * Host.Reset with the same data path keeps what was stored, and ParseServer.Reset makes the server
 * forget its users. Tests combine the two to model a returning player, a wiped server or a fresh
 * install.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// Opening the game and loading the first level, switching level, and challenges, the tutorial, achievements and
// menu tabs from the start, through the first scene the start builds.
public class BootTests : HostTest
{
	/// <summary>
	/// Percentages in the order they were seen; cleared at the start of each Load.
	/// </summary>
	readonly List<int> shown = new List<int>();

	/// <summary>Opens the game as a new process would: the services' state starts empty.</summary>
	static void Launch()
	{
		Mixpanel.SuperProperties.Clear();
		Boot.Open();
	}

	void Open()
	{
		Launch();
		Load();
	}

	/// <summary>Runs frames until the level's fade-out has run, keeping each loading percentage shown.</summary>
	void Load()
	{
		shown.Clear();
		Assert.True(Host.RunUntil(() =>
		{
			// Before UIManager exists the text counts as empty. "37%" is trimmed to 37, and a
			// value is recorded only while isLoadingNewLevel is set, so text left on the label
			// between loads is skipped.
			string text = UIManager.Instance == null ? "" : UIManager.Instance.loadingPercentageLabel.text;
			if (text != "" && LoadingScreenManager.Instance.isLoadingNewLevel) shown.Add(int.Parse(text.TrimEnd('%')));
			// Stops once at least one value was seen and Boot.levelLoaded is set. After 5000
			// frames RunUntil gives false, which fails the assert.
			return shown.Count > 0 && Boot.levelLoaded;
		}, 5000));
		Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception"));
	}

	static void Click(string level)
	{
		UIManager.Instance.menuHeaderTabManager.SnapToTab(2);
		// First throws when no panel's levelName matches, so a misspelt level fails the test here.
		UIManager.Instance.M30Manager.levelPanels.First(p => p.levelName == level).buttonLoadLevel.gameObject.SendMessage("OnClick");
	}

	/// <summary>
	/// Counts log lines exactly equal to "ScreenRecorder.Initialize"; the tests read this as the
	/// number of fade-outs run so far.
	/// </summary>
	static int FadeOuts { get { return Host.log.Count(l => l == "ScreenRecorder.Initialize"); } }

	[Fact]
	public void FirstOpenSignsUpAndLoadsTheTutorialSecondOpenLogsInWithTheKeptIds()
	{
		Open();
		Assert.Equal("Tutorial_Final", Application.loadedLevelName);
		Assert.True(UIManager.Instance.M12Manager.isInTutorial);
		// Comparing the list with its sorted copy checks that the percentage never goes down: 0,
		// 40, 40, 100 passes, while 0, 60, 40, 100 fails.
		Assert.Equal(shown.OrderBy(p => p), shown);
		Assert.Equal(0, shown[0]);
		Assert.Equal(100, shown.Last());
		Assert.False(LoadingScreenManager.Instance.stillLoading);
		Assert.Equal(1, FadeOuts);
		ParseUser user = ParseUser.CurrentUser;
		Assert.Equal(PlayerPrefs.GetString("userName"), user.Username);
		Assert.Equal(LoginCookieManager.previousLoggedInObjectId, user.ObjectId);
		Assert.Contains("CloudManager: signed up as " + user.Username, Host.log);
		foreach (string started in new[] { "AppsFlyer.init", "FlurryAgent.onStartSession", "Mixpanel.SendEvent App opened", "LoadNewSceneCoroutine after thisIsFirstLoadedScene" })
			Assert.Single(Host.log, l => l.StartsWith(started));

		// 120 more frames must not start a second fade-out for the level already loaded.
		Host.RunFrames(120);
		Assert.Equal(1, FadeOuts);
		// Same data path, server not reset: the second open finds the stored ids and logs in with
		// them instead of signing up.
		Host.Reset(dataPath);
		Open();
		Assert.Equal(user.ObjectId, ParseUser.CurrentUser.ObjectId);
		Assert.Contains("CloudManager: logged in as " + user.Username, Host.log);
		Assert.DoesNotContain(Host.log, l => l.Contains("signed up"));
	}

	[Fact]
	public void OpensTheLastPlayedLevelOnceTheTutorialIsDone()
	{
		// Each row is tutorialComplete, lastPlayedLevel and the expected level. A finished
		// tutorial reopens the last level, unless that level was the tutorial, which gives
		// StonerPlaza_Final. An unfinished tutorial always opens the tutorial.
		string[,] cases = { { "1", "CarlsbadGap_Final", "CarlsbadGap_Final" }, { "1", "Tutorial_Final", "StonerPlaza_Final" }, { "0", "CarlsbadGap_Final", "Tutorial_Final" } };
		for (int i = 0; i < cases.GetLength(0); i++)
		{
			// A data path per row keeps one case's prefs and user out of the next.
			Host.Reset(Path.Combine(dataPath, "case" + i));
			ParseServer.Reset();
			PlayerManager.tutorialComplete = int.Parse(cases[i, 0]);
			PlayerManager.lastPlayedLevel = cases[i, 1];
			Open();
			Assert.Equal(cases[i, 2], Application.loadedLevelName);
			Assert.Equal(cases[i, 2], PlayerManager.lastPlayedLevel);
			Assert.Equal(cases[i, 0] == "0", UIManager.Instance.M12Manager.isInTutorial);
			Assert.Equal(shown.OrderBy(p => p), shown);
			Assert.Equal(100, shown.Last());
		}
	}

	[Fact]
	public void SpotButtonLoadsItsLevelAndStoresItButNotTheLoadedOrALockedOne()
	{
		PlayerManager.tutorialComplete = 1;
		PlayerManager.lastPlayedLevel = "StonerPlaza_Final";
		Open();
		Assert.Equal("StonerPlaza_Final", Application.loadedLevelName);
		HouseKeeping.Instance.menuToggleContent[4] = null; // an empty page slot; the next fade-out still ends

		Click("Tutorial_Final");
		Load();
		Assert.Equal("Tutorial_Final", Application.loadedLevelName);
		Assert.Equal("Tutorial_Final", PlayerPrefsManager.Instance.lastPlayedLevel);
		Assert.Equal(0, PlayerManager.tutorialComplete);
		Assert.Equal(new[] { 0, 100 }, new[] { shown[0], shown.Last() });
		Assert.Equal(2, FadeOuts);
		// The first-scene branch still ran only once; the second load took the branch for an
		// existing UIManager.
		Assert.Single(Host.log, l => l.StartsWith("LoadNewSceneCoroutine after thisIsFirstLoadedScene"));
		Assert.Single(Host.log, l => l.StartsWith("LoadNewSceneCoroutine after UIManager.Instance!=null"));

		// Pressing the loaded level and then StonerPlaza_Final must start no load and leave the
		// stored last level unchanged.
		Click("Tutorial_Final");
		Click("StonerPlaza_Final");
		Host.RunFrames(60);
		Assert.False(LoadingScreenManager.Instance.isLoadingNewLevel);
		Assert.Equal("Tutorial_Final", PlayerPrefsManager.Instance.lastPlayedLevel);
	}

	[Fact]
	public void KeptIdsTheServerNoLongerKnowsSignUpAgainAndCloudOffLoadsWithoutParse()
	{
		Open();
		string first = ParseUser.CurrentUser.ObjectId;
		// The ids are kept but the server has forgotten them, so log-in fails and a new user is
		// signed up and stored.
		Host.Reset(dataPath);
		ParseServer.Reset();
		Open();
		Assert.Contains(Host.log, l => l.StartsWith("CloudManager: log-in with the stored ids failed"));
		Assert.NotEqual(first, ParseUser.CurrentUser.ObjectId);
		Assert.Equal(ParseUser.CurrentUser.ObjectId, LoginCookieManager.previousLoggedInObjectId);

		Host.Reset(Path.Combine(dataPath, "offline"));
		ParseServer.Reset();
		PlayerManager.tutorialComplete = 1;
		PlayerManager.lastPlayedLevel = "LovePark_Final";
		// Cloud features are turned off two frames after launch, before Load waits for the level.
		Launch();
		Host.RunFrames(2);
		CloudManager.Instance.cloudFeaturesEnabled = false;
		Load();
		Assert.Equal("LovePark_Final", Application.loadedLevelName);
		Assert.Null(ParseUser.CurrentUser);
		Assert.Equal(100, shown.Last());
	}

	[Fact]
	public void FromTheStartTheFirstStepStaysShownAndSkillEventsRunTheTutorialToFreePlay()
	{
		Open();
		Host.RunFrames(5);
		Assert.Equal("Tutorial.pushOff", UIManager.Instance.displayLabels[1].text);
		foreach (ChallengeEvent step in new[] { ChallengeEvent.pushOff, ChallengeEvent.brake, ChallengeEvent.turn45Deg })
		{
			Assert.Equal(step, TutorialManager.Instance.currentTutorial.challengeEvent);
			// Three skill actions finish a step. The loop's next pass checks that the tutorial has
			// moved on to the following step.
			for (int i = 0; i < 3; i++) EventManager.OnSkillAction(new BasicSkillsTrick(step));
			Assert.Equal(3, PlayerPrefs.GetInt("skill_" + step));
		}
		Assert.Equal(1, PlayerManager.tutorialComplete);
		Assert.False(UIManager.Instance.M12Manager.isInTutorial);
		Assert.Equal(15, PlayerManager.stars);
	}

	[Fact]
	public void FromTheStartAChallengePaysPostsItsFeedItemAndCrossingAHundredStarsUnlocksGetBucksOnce()
	{
		PlayerManager.tutorialComplete = 1;
		PlayerManager.lastPlayedLevel = "StonerPlaza_Final";
		// Starting at 90 lets the first challenge's reward cross 100: the stars go 90, 105, then
		// 110.
		PlayerManager.stars = 90;
		List<ActivityFeedItemSerializable> posted = new List<ActivityFeedItemSerializable>();
		EventManager.onActivityFeedActionE += posted.Add;
		Open();
		UILabel count = UIManager.Instance.M12Manager.playerScreenChallengesCompleteLabel;
		Assert.Equal("0/4", count.text);
		EventManager.OnChallengeAction(ChallengeEvent.saveRun);
		// Unsubscribed before the second challenge, so Assert.Single sees only the first
		// challenge's item.
		EventManager.onActivityFeedActionE -= posted.Add;
		Assert.Equal(1, PlayerPrefs.GetInt("Challenge_saveRun"));
		Assert.Equal("1/4", count.text);
		Assert.Equal("105", UIManager.Instance.starsLabel.text);
		Assert.Equal(new[] { "Challenge Complete", "Save a run" }, new[] { Assert.Single(posted).name, posted[0].byLine });
		EventManager.OnChallengeAction(ChallengeEvent.pushOff);
		Assert.Equal(110, PlayerManager.stars);
		// Both 105 and 110 are above 100, but the unlock happens only on crossing, so exactly one
		// line is expected.
		Assert.Single(Host.log, l => l.StartsWith("PlayGameServices.unlockAchievement ACHIEVEMENT_ID_GET_BUCKS "));
	}

	[Fact]
	public void FromTheStartATabPressShowsItsPageAfterTheFadeWithOnlyItsToggleOn()
	{
		Open();
		MenuHeaderTabManager tabs = UIManager.Instance.menuHeaderTabManager;
		foreach (int tab in new[] { 1, 2, 4 })
		{
			tabs.CheckTab(tab);
			Assert.True(Host.RunUntil(() => tabs.currentTab == tab && !tabs.blurTweener.enabled, 600));
			// Only the pressed tab's toggle and page are on. For example, tab 2 gives false,
			// false, true, false, false.
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i == tab), tabs.uiToggleTabs.Select(t => t.value));
			Assert.Equal(Enumerable.Range(0, 5).Select(i => i == tab), tabs.toggledTransforms.Select(t => t.gameObject.activeSelf));
			if (tab != 1) continue;
			// On tab 1 the test reports the showroom init as finished and waits for the blur again
			// before pressing the next tab.
			tabs.ShowRoomInitFinished();
			Host.RunUntil(() => !tabs.blurTweener.enabled, 600);
		}
		// Leaving tab 1 sent LeaveShowroom to the M20 FSM, and tabs 2 and 4 sent it nothing
		// afterwards.
		Assert.Equal("LeaveShowroom", UIManager.Instance.M20Manager.thisFSM.Fsm.lastEvent);
	}
}
