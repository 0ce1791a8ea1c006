/*
 * Drives the spot-select, menu-tab, Pass 'n' Play, S.K.A.T.E. letter and match-panel components
 * through Host. Each scene is built by hand from new GameObjects, and the tests assert on active
 * flags, label text, colours and the events recorded on PlayMaker FSMs. The helpers fill in every
 * field a component reads when it starts. Several helpers also hold the component's object
 * inactive until that wiring is finished. Each test then calls the public entry points in game
 * order, runs frames wherever a tween or coroutine must finish, and ends by checking the host log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Spot select, menu tabs, Pass 'n' Play, S.K.A.T.E. letters and match panels.
public class MenuAndMatchTests : HostTest
{
	static UILabel Label(string name = "label") { return new GameObject(name).AddComponent<UILabel>(); }

	/// <summary>
	/// Objects are named item0 to item(n-1). The components index into these arrays, so n must
	/// cover every slot they touch: four objectives per panel and five tab pages.
	/// </summary>
	static GameObject[] Objects(int n) { return Enumerable.Range(0, n).Select(i => new GameObject("item" + i)).ToArray(); }

	/// <summary>
	/// Failures raised during frames and callbacks show up as log lines starting with "Exception"
	/// rather than as thrown errors, so each test ends with this check.
	/// </summary>
	static void NoExceptions() { Assert.DoesNotContain(Host.log, l => l.StartsWith("Exception")); }

	// A component on a new object that wakes only once its fields are set.
	static T Inactive<T>(string name, out GameObject go) where T : Component
	{
		go = new GameObject(name);
		// Deactivating before AddComponent holds back Awake and OnEnable until the caller calls
		// SetActive(true).
		go.SetActive(false);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Builds a panel with one locked item, one unlocked item, four objective slots and red as its
	/// locked colour. The store and copy labels show what is still needed against toStore and
	/// toCopy. The load button points back at its panel so a click can check the lock state.
	/// </summary>
	static LevelPanel Panel(string level, int toStore, int toCopy)
	{
		LevelPanel p = new GameObject(level).AddComponent<LevelPanel>();
		p.levelName = level;
		p.totalRunsToStore = toStore;
		p.totalRunsToCopy = toCopy;
		p.objectivesUI = Objects(4);
		p.lockedItems = Objects(1);
		p.unlockedItems = Objects(1);
		p.comingSoonTextObject = new GameObject("soon");
		p.spotTitle = Label();
		p.spotByline = Label();
		p.runsToStoreLabel = Label();
		p.runsToCopyLabel = Label();
		p.lockedColour = Color.red;
		p.buttonLoadLevel = p.gameObject.AddComponent<UIButtonLoadLevel>();
		p.buttonLoadLevel.levelPanel = p;
		return p;
	}

	static UIM30MenuManager Spots(params LevelPanel[] panels)
	{
		GameObject go;
		UIM30MenuManager m30 = Inactive<UIM30MenuManager>("spots", out go);
		m30.levelPanels = panels;
		m30.lockedPanelSeparator = new GameObject("separator");
		m30.lockedSeparatorCounterLabel = Label();
		m30.unLockedSeparatorCounterLabel = Label();
		m30.table = go.AddComponent<UITable>();
		go.SetActive(true);
		return m30;
	}

	/// <summary>
	/// A panel counts as unlocked only when its unlocked item shows and its locked item is hidden.
	/// The coming-soon panel has both hidden, so it is neither.
	/// </summary>
	static bool Unlocked(LevelPanel p) { return p.unlockedItems[0].activeSelf && !p.lockedItems[0].activeSelf; }

	[Fact]
	public void SpotsUnlockFromRunCountsAndTheUnlockPostsOneFeedItem()
	{
		// Loads an empty scene under the second spot's name, so Stoner is the loaded level
		// throughout the test.
		Host.RegisterScene("StonerPlaza_Final", () => { });
		Application.LoadLevel("StonerPlaza_Final");
		Host.RunFrame();
		LevelPanel tutorial = Panel("Tutorial_Final", 2, 1), stoner = Panel("StonerPlaza_Final", 3, 3), gap = Panel("CarlsbadGap_Final", 3, 3);
		UIM30MenuManager m30 = Spots(tutorial, stoner, gap);
		List<ActivityFeedItemSerializable> feed = new List<ActivityFeedItemSerializable>();
		System.Action<ActivityFeedItemSerializable> onFeed = feed.Add;
		EventManager.onActivityFeedActionE += onFeed;
		// One stored run against the tutorial's target of 2 leaves 1 to store, and no copies
		// against its target of 1 leaves 1 to copy. The tutorial's targets gate the next spot, so
		// only the tutorial is playable and two spots are locked.
		PlayerManager.AddFaveRunStored("Tutorial_Final");
		UIManager ui = new GameObject("ui").AddComponent<UIManager>();
		ui.M30Manager = m30;
		ui.InitSpotsScreen();
		Assert.Equal(1, m30.levelsUnlocked);
		Assert.True(Unlocked(tutorial) && tutorial.buttonLoadLevel.isClickable);
		Assert.False(Unlocked(stoner) || Unlocked(gap) || stoner.buttonLoadLevel.isClickable);
		Assert.Equal(Color.red, stoner.spotTitle.color);
		Assert.Equal("1", tutorial.runsToStoreLabel.text);
		Assert.Equal("1", tutorial.runsToCopyLabel.text);
		Assert.True(tutorial.objectivesUI[0].activeSelf);
		Assert.Equal("2 LOCKED", m30.lockedSeparatorCounterLabel.text);
		Assert.Equal("1 PLAYABLE", m30.unLockedSeparatorCounterLabel.text);
		Assert.Equal("002a", m30.lockedPanelSeparator.name);

		// A locked spot's button loads nothing.
		stoner.gameObject.SendMessage("OnClick");
		// Checking before the tutorial's targets are met posts nothing to the feed.
		m30.CheckForNewLevelUnlock();
		Assert.Empty(feed);

		// A second stored run and a first copied run meet the tutorial's 2 and 1, which unlocks
		// Stoner. Checking twice proves the unlock is posted once, not twice.
		PlayerManager.AddFaveRunStored("Tutorial_Final");
		PlayerManager.AddPublicRunCompleted("Tutorial_Final");
		m30.CheckForNewLevelUnlock();
		m30.CheckForNewLevelUnlock();
		// The handler is removed before asserting, so later raises of the event cannot append to
		// this list.
		EventManager.onActivityFeedActionE -= onFeed;
		Assert.Equal(2, m30.levelsUnlocked);
		Assert.True(Unlocked(stoner) && stoner.buttonLoadLevel.isClickable && !Unlocked(gap));
		Assert.Equal("3", stoner.runsToStoreLabel.text);
		Assert.True(stoner.objectivesUI[0].activeSelf);
		// Objective slot 0 moves from the tutorial to Stoner, and slots 2 and 3 end up set
		// opposite ways on the two panels.
		Assert.False(tutorial.objectivesUI[0].activeSelf);
		Assert.True(stoner.objectivesUI[2].activeSelf && !stoner.objectivesUI[3].activeSelf);
		Assert.True(!tutorial.objectivesUI[2].activeSelf && tutorial.objectivesUI[3].activeSelf);
		// Nor does the loaded spot's.
		stoner.gameObject.SendMessage("OnClick");
		Assert.Equal("1 LOCKED", m30.lockedSeparatorCounterLabel.text);
		// Both the feed item and the log line use the display name "Stoner Park", not the scene
		// name.
		ActivityFeedItemSerializable item = Assert.Single(feed);
		Assert.Equal("Stoner Park", item.byLine);
		Assert.Equal("Spot Unlocked", item.name);
		Assert.Contains(Host.log, l => l.Contains("LevelUnlock:Stoner Park"));
		NoExceptions();
	}

	[Fact]
	public void TheLastSpotsTargetUnlocksNothingMoreAndComingSoonShowsOnlyItsText()
	{
		// A target of zero requires nothing, and LES needs one stored run. MACBA appears only as
		// the coming-soon panel, not in the spot list.
		LevelPanel tutorial = Panel("Tutorial_Final", 0, 0), les = Panel("LES_Final", 1, 0), soon = Panel("MACBA_Final", 0, 0);
		UIM30MenuManager m30 = Spots(tutorial, les);
		m30.comingSoonLevel = soon;
		// Because the tutorial's targets are 0 and 0, Initialize unlocks LES at once.
		m30.Initialize();
		Assert.Equal(2, m30.levelsUnlocked);
		// Meeting LES's target leaves no further spot to unlock, so the count stays at 2, no
		// objectives show and nothing is logged.
		PlayerManager.AddFaveRunStored("LES_Final");
		m30.CheckForNewLevelUnlock();
		Assert.Equal(2, m30.levelsUnlocked);
		Assert.Equal(0, m30.levelsLocked);
		Assert.True(Unlocked(tutorial) && Unlocked(les));
		Assert.False(tutorial.objectivesUI[0].activeSelf || les.objectivesUI[0].activeSelf);
		Assert.Equal("0", les.runsToStoreLabel.text);
		// The coming-soon panel shows only its text: no locked or unlocked item, and a button that
		// cannot be clicked.
		Assert.True(soon.comingSoonTextObject.activeSelf);
		Assert.False(soon.lockedItems[0].activeSelf || soon.unlockedItems[0].activeSelf || soon.buttonLoadLevel.isClickable);
		Assert.DoesNotContain(Host.log, l => l.Contains("LevelUnlock"));
		NoExceptions();
	}

	/// <summary>
	/// Wires a UIManager with a menu FSM, three display labels, an M20 manager with its own FSM and
	/// a tab manager with five pages and toggles. The UIManager is activated last, after everything
	/// it reads is set.
	/// </summary>
	static MenuHeaderTabManager Tabs(out UIManager ui)
	{
		new GameObject("tools").AddComponent<DHTools>();
		GameObject go;
		ui = Inactive<UIManager>("ui", out go);
		ui.menuFSM = go.AddComponent<PlayMakerFSM>();
		ui.displayLabels = new[] { Label(), Label(), Label() };
		ui.M20Manager = new GameObject("m20").AddComponent<UIM20MenuManager>();
		ui.M20Manager.thisFSM = ui.M20Manager.gameObject.AddComponent<PlayMakerFSM>();
		MenuHeaderTabManager tabs = ui.menuHeaderTabManager = new GameObject("tabs").AddComponent<MenuHeaderTabManager>();
		GameObject blur = new GameObject("blur");
		blur.AddComponent<UITexture>();
		tabs.blurTweener = blur.AddComponent<TweenAlpha>();
		tabs.blurTweener.enabled = false;
		tabs.blurTweener.duration = 0.25f;
		// The page swap hangs on this callback, so the new page appears only when the blur fade-in
		// has finished.
		tabs.blurTweener.onFinished.Add(new EventDelegate(tabs, "TabInitFinished"));
		tabs.blurBackground = new GameObject("blurBackground").transform;
		tabs.toggledTransforms = Objects(5).Select(o => o.transform).ToArray();
		tabs.uiToggleTabs = Objects(5).Select(o => o.AddComponent<UIToggle>()).ToArray();
		tabs.m20ManagerScript = ui.M20Manager;
		go.SetActive(true);
		return tabs;
	}

	static int Shown(MenuHeaderTabManager tabs)
	{
		int[] shown = Enumerable.Range(0, 5).Where(i => tabs.toggledTransforms[i].gameObject.activeSelf).ToArray();
		// Returns the page index when exactly one page is active, and -1 otherwise, so two pages
		// at once or none both fail.
		return shown.Length == 1 ? shown[0] : -1;
	}

	/// <summary>
	/// Steps frames until the 0.25 s blur tween disables itself, giving up after a limit of 100.
	/// </summary>
	static void Fade(MenuHeaderTabManager tabs) { Host.RunUntil(() => !tabs.blurTweener.enabled, 100); }

	[Fact]
	public void TabsChangePageAfterTheFadeAndLeavingTheGearTabLeavesTheShowroom()
	{
		UIManager ui;
		MenuHeaderTabManager tabs = Tabs(out ui);
		ui.SetFirstMenuTab();
		Assert.Equal(0, Shown(tabs));

		// Requesting the second tab (index 1) starts the fade, and the old page is still shown one
		// frame later.
		tabs.CheckTab2();
		Host.RunFrame();
		Assert.Equal(0, Shown(tabs));
		Fade(tabs);
		Assert.Equal(1, Shown(tabs));
		Assert.True(tabs.uiToggleTabs[1].value);
		Assert.Equal(1, tabs.currentTab);
		// Index 1 is the gear tab, so entering it sends EnterShoeShowroom to the M20 FSM.
		Assert.Equal("EnterShoeShowroom", ui.M20Manager.thisFSM.Fsm.lastEvent);
		// The overlay stays up over the showroom until it has started.
		Assert.Equal(1f, tabs.blurTweener.tweenFactor);
		// Only ShowRoomInitFinished fades the overlay back to 0.
		tabs.ShowRoomInitFinished();
		Fade(tabs);
		Assert.Equal(0f, tabs.blurTweener.tweenFactor);

		// Leaving the gear tab for page index 4 sends LeaveShowroom, and the blur background
		// object stays active.
		tabs.CheckTab5();
		Fade(tabs);
		Assert.Equal(4, Shown(tabs));
		Assert.Equal("LeaveShowroom", ui.M20Manager.thisFSM.Fsm.lastEvent);
		Assert.Equal("5 Runs Screen", tabs.GetCurrentPageName());
		Fade(tabs);
		Assert.Equal(0f, tabs.blurTweener.tweenFactor);
		Assert.True(tabs.blurBackground.gameObject.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void ClosingTheMenuFromTheGearTabLeavesTheShowroomFirstAndAPressMidFadeOnlyRetargets()
	{
		UIManager ui;
		MenuHeaderTabManager tabs = Tabs(out ui);
		// SnapToTab changes pages without a fade. From page index 2, closing the menu sends
		// CloseMenu straight away.
		tabs.SnapToTab(2);
		ui.OnCloseMenuPushed();
		Assert.Equal("CloseMenu", ui.menuFSM.Fsm.lastEvent);

		ui.menuFSM.Fsm.events.Clear();
		// From the gear page, the close waits for the fade. It then sends CloseMenu once, after
		// LeaveShowroom, leaves the gear page shown and clears isLeavingShowroom.
		tabs.SnapToTab(1);
		ui.OnCloseMenuPushed();
		Assert.Empty(ui.menuFSM.Fsm.events);
		Fade(tabs);
		Assert.Equal(new[] { "CloseMenu" }, ui.menuFSM.Fsm.events);
		Assert.Contains("LeaveShowroom", ui.M20Manager.thisFSM.Fsm.events);
		Assert.Equal(1, Shown(tabs));
		Assert.False(ui.isLeavingShowroom);

		// Tab 3 is requested, then tab 2 three frames into that fade. Page 2 is what finally
		// shows.
		Fade(tabs);
		tabs.CheckTab(3);
		Host.RunFrames(3);
		tabs.CheckTab(2);
		Fade(tabs);
		Assert.Equal(2, Shown(tabs));
		NoExceptions();
	}

	/// <summary>
	/// Reuses the tab scene and adds a RunManager so RunManager.Instance exists. The manager is
	/// wired while inactive and then activated.
	/// </summary>
	static PassNPlayManager PassNPlay(out UIManager ui)
	{
		Tabs(out ui);
		new GameObject("runs").AddComponent<RunManager>();
		GameObject go;
		PassNPlayManager pnp = Inactive<PassNPlayManager>("pnp", out go);
		pnp.passNPlayFSM = go.AddComponent<PlayMakerFSM>();
		pnp.table = go.AddComponent<UITable>();
		go.SetActive(true);
		return pnp;
	}

	[Fact]
	public void PassNPlayTurnsSendTheirEventsToTheFsm()
	{
		UIManager ui;
		PassNPlayManager pnp = PassNPlay(out ui);
		List<string> events = pnp.passNPlayFSM.Fsm.events;
		// Starting a game also asks the table to reposition.
		pnp.StartPassNPlayGame();
		Assert.True(pnp.table.repositionNow);

		// While subscribed, each combo result becomes OnSetRunSucceed or OnSetRunFail.
		pnp.SubscribeComboEvents();
		pnp.PassNPlayBeginSetRun();
		EventManager.OnComboComplete(true);
		EventManager.OnComboComplete(false);
		pnp.UnSubscribeComboEvents();

		// The copy run reports its outcome through passNPlaySetRun. A stack while subscribed is
		// also a failed copy, which is why OnCopyRunFail appears twice.
		pnp.PassNPlayBeginCopyRun();
		RunManager.Instance.passNPlaySetRun.StartCopyRun();
		RunManager.Instance.passNPlaySetRun.OnRunComplete(true);
		RunManager.Instance.passNPlaySetRun.OnRunComplete(false);
		pnp.SubscribeForPNPStackEvent();
		EventManager.OnStack(false);
		Assert.Equal(new[] { "OnStartPassNPlayGame", "OnPassNPlaySetRun", "OnSetRunSucceed", "OnSetRunFail", "OnPassNPlayCopyRun",
			"OnCopyRunSucceed", "OnCopyRunFail", "OnCopyRunFail" }, events);

		// Ending the game returns the header to page index 3 and leaves the FSM enabled.
		pnp.EndPassNPlayGame();
		Assert.Equal(3, Shown(ui.menuHeaderTabManager));
		Assert.True(pnp.passNPlayFSM.enabled);
		NoExceptions();
	}

	[Fact]
	public void AfterUnsubscribingOrLeavingNoTurnEventReachesTheFsm()
	{
		UIManager ui;
		PassNPlayManager pnp = PassNPlay(out ui);
		pnp.SubscribeComboEvents();
		pnp.SubscribeForPNPStackEvent();
		pnp.PassNPlayBeginCopyRun();
		// Unsubscribing twice must not fail. Afterwards no combo, stack or run-complete signal
		// adds anything beyond the copy-run event.
		pnp.UnSubscribeAllEvents();
		pnp.UnSubscribeAllEvents();
		EventManager.OnComboComplete(true);
		EventManager.OnStack(true);
		RunManager.Instance.passNPlaySetRun.OnRunComplete(true);
		Assert.Equal(new[] { "OnPassNPlayCopyRun" }, pnp.passNPlayFSM.Fsm.events);

		pnp.SubscribeComboEvents();
		pnp.SubscribeForPNPStackEvent();
		// Deactivating the manager's object also stops the listeners, so the event list stays at
		// one.
		pnp.gameObject.SetActive(false);
		EventManager.OnComboComplete(false);
		EventManager.OnStack(true);
		Assert.Single(pnp.passNPlayFSM.Fsm.events);
		NoExceptions();
	}

	/// <summary>
	/// A label with a disabled ping-pong colour tween to black. Blinks reports whether SKATELabel
	/// has enabled it.
	/// </summary>
	static UILabel Blinker(string name)
	{
		UILabel label = Label(name);
		TweenColor blink = label.gameObject.AddComponent<TweenColor>();
		blink.style = UITweener.Style.PingPong;
		blink.to = Color.black;
		blink.enabled = false;
		return label;
	}

	static bool Blinks(UILabel label) { return label.GetComponent<TweenColor>().enabled; }

	[Fact]
	public void SkateLettersShowTheSpelledLettersAndBlinkTheLastWhenAsked()
	{
		SKATELabel skate = new GameObject("skate").AddComponent<SKATELabel>();
		skate.SKATE = "SKATE".Select(c => Blinker(c.ToString())).ToArray();
		skate.DOTS = Enumerable.Range(0, 4).Select(i => Blinker(".")).ToArray();
		skate.colorLight = Color.white;
		skate.colorDark = Color.black;
		// Encodes which labels are lit (white) as a string of 1s and 0s.
		System.Func<UILabel[], string> lit = labels => string.Concat(labels.Select(l => l.color == Color.white ? "1" : "0"));

		// With 3 letters, S, K, A and the two dots between them are lit, and the dot at index 2
		// blinks.
		skate.SetSKATELetters(3, true);
		Assert.Equal("11100", lit(skate.SKATE));
		Assert.Equal("1100", lit(skate.DOTS));
		Assert.Equal(new[] { false, false, true, false }, skate.DOTS.Select(Blinks));
		Assert.False(Blinks(skate.SKATE[0]));
		// After 30 frames the blinking dot's red channel sits between white and black.
		Host.RunFrames(30);
		Assert.InRange(skate.DOTS[2].color.r, 0.1f, 0.9f);

		// With zero letters nothing is lit, and the first letter blinks instead of a dot.
		skate.SetSKATELetters(0, true);
		Assert.Equal("00000", lit(skate.SKATE));
		Assert.True(Blinks(skate.SKATE[0]));
		Assert.DoesNotContain(skate.DOTS, Blinks);

		// With all five letters lit there is nothing left to blink.
		skate.SetSKATELetters(5, true);
		Assert.Equal("11111", lit(skate.SKATE));
		Assert.Equal("1111", lit(skate.DOTS));
		Assert.False(Blinks(skate.SKATE[0]) || skate.DOTS.Any(Blinks));

		// Passing false lights the letters without any blink.
		skate.SetSKATELetters(2, false);
		Assert.Equal("11000", lit(skate.SKATE));
		Assert.False(Blinks(skate.SKATE[0]) || skate.DOTS.Any(Blinks));
		NoExceptions();
	}

	[Fact]
	public void TheGamesPageListsTheOpponentsOfItsInvitations()
	{
		// The stored id "me" is how each match tells the local player from the opponent.
		PlayerPrefs.SetString("previousLoggedInObjectId", "me");
		UIManager ui = new GameObject("ui").AddComponent<UIManager>();
		ui.M40Manager = new GameObject("m40").AddComponent<UIM40Manager>();
		ui.M40Manager.table = ui.M40Manager.gameObject.AddComponent<UITable>();
		// The null entry adds a plain MatchPanel whose match has no players, so the refresh has to
		// cope with a panel that is not an invitation.
		foreach (string opponent in new[] { "Ann", "Bob", null })
		{
			GameObject go = new GameObject("panel");
			go.transform.parent = ui.M40Manager.table.transform;
			if (opponent == null) { go.AddComponent<MatchPanel>().match = new Match(); continue; }
			InvitationToPlayPanel panel = go.AddComponent<InvitationToPlayPanel>();
			panel.SPRNode = new GameObject("spr").transform;
			panel.nameLabel = Label();
			panel.openPanelCollider = go.AddComponent<BoxCollider>();
			panel.opponentName = opponent;
			panel.match = new Match { players = new List<Player> { new Player { objectId = "me" }, new Player { objectId = opponent, name = opponent } } };
		}
		// After one frame the invitation panels have started: the SPR node is hidden and the label
		// shows the opponent.
		Host.RunFrame();
		InvitationToPlayPanel first = ui.M40Manager.table.GetComponentInChildren<InvitationToPlayPanel>();
		Assert.False(first.SPRNode.gameObject.activeSelf);
		Assert.Equal("Ann", first.nameLabel.text);
		first.OnReject();
		Assert.False(first.openPanelCollider.enabled);

		// Refreshing twice still lists each opponent only once. The rejected invitation's opponent
		// is still listed.
		ui.RefreshWhichFriendsAreInGames();
		ui.RefreshWhichFriendsAreInGames();
		Assert.Equal(new[] { "Ann", "Bob" }, ui.friendsInGames);
		NoExceptions();
	}
}
