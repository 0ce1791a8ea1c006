/*
 * Drives the run browser end to end on a level scene built in code. BuildScene wires every
 * manager, label, prefab and tween the browser reads, and OpenLevel sets the player profile and
 * loads the level through the host. Each test then fills user save slots and cached public slots
 * on disk, or stores runs on Parse, before BuildBars turns them into bars. Touch simulates a
 * finger down and up over a bar so the browser's own frame update makes it current and fills the
 * info panel, while Pull sets the drag offset that pull-to-refresh reads. Static player state and
 * the slot files under dataPath are shared between the scene and the asserts, so each test sets
 * them before acting.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;

// The run browser's saved and public bars, pull-to-refresh, saving a run, settling a copied
// public run, and the leaderboard, on a level scene built as the game's would be.
public class RunBrowserTests : HostTest
{
	/// <summary>
	/// Name of the registered scene, and also the prefix of every slot file name and of the
	/// levelName stored with Parse runs.
	/// </summary>
	const string Level = "Spot1";
	/// <summary>
	/// Handles filled in by BuildScene while the level loads, so they are only set after OpenLevel
	/// has run.
	/// </summary>
	UIM50Manager m50;
	RewardOverlay overlay;
	LeaderBoardManager board;
	UILabel[] browserLabels;

	/// <summary>
	/// Objects made inactive, such as the prefab holders, get all their components before anything
	/// on them wakes.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		g.SetActive(active);
		if (parent != null) g.transform.parent = parent;
		return g;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

	static UILabel Label(string name) { return Add<UILabel>(name); }

	// A prefab holder with the bar (its sprite and tween) inside, as CreateRunBar expects.
	static GameObject BarPrefab(string name)
	{
		// The holder stays inactive while the bar is assembled, and only the object returned by
		// Host.MakePrefab is switched on.
		GameObject holder = Go(name, null, false);
		GameObject bar = Go("Bar", holder.transform);
		bar.AddComponent<TweenPosition>().enabled = false;
		RunBarTest runBar = bar.AddComponent<RunBarTest>();
		runBar.runBarSprite = bar.AddComponent<UISprite>();
		// Only the "Public" prefab is a public-run bar, while "Saved" and "Empty" both count as
		// save slots.
		runBar.runCategoryEnum = name == "Public" ? RunBarTest.RunCategory.publicRun : RunBarTest.RunCategory.saveSlot;
		Host.MakePrefab(holder).SetActive(true);
		return holder;
	}

	/// <summary>
	/// The name label sits on the row itself and the score and place labels are its children, which
	/// is the layout the LeaderBoardItem fields point to.
	/// </summary>
	static LeaderBoardItem RowPrefab(string name)
	{
		GameObject row = Go(name, null, false);
		LeaderBoardItem item = row.AddComponent<LeaderBoardItem>();
		item.nameLabel = row.AddComponent<UILabel>();
		item.scoreLabel = Label("Score");
		item.scoreLabel.transform.parent = row.transform;
		item.placeLabel = Label("Place");
		item.placeLabel.transform.parent = row.transform;
		Host.MakePrefab(row).SetActive(true);
		return item;
	}

	/// <summary>
	/// Runs inside Application.LoadLevel through Host.RegisterScene, so every object below exists
	/// before the level's first frame.
	/// </summary>
	void BuildScene()
	{
		Add<Dispatcher>("Dispatcher");
		Add<DHTools>("DHTools");
		Add<GameManager>("GameManager").sceneIsReady = true;
		Add<CloudManager>("CloudManager");
		RunManager runManager = Add<RunManager>("RunManager");
		Add<PlayerController>("Player").mainCameraTransform = Add<Camera>("MainCamera").transform;

		UIManager ui = Add<UIManager>("UIManager");
		ui.uiCameraCamera = Add<Camera>("UICamera");
		ui.uiCameraCamera.gameObject.AddComponent<UICamera>();
		ui.blurPanel = Add<UIPanel>("Blur");
		ui.starsLabel = Label("Stars");
		ui.playerDetailsHeader = Add<PlayerDetailsHeader>("Header");
		ui.playerDetailsHeader.playerDetails = Label("Details");
		ui.M20Manager = Go("M20", null, false).AddComponent<UIM20MenuManager>();
		ui.M20Manager.gearTabBalance = ui.M20Manager.gameObject.AddComponent<GearTabBalance>();
		ui.M20Manager.gearTabBalance.savingsLabel = Label("Savings");
		// The three browser labels are also kept in browserLabels, and the first test reads the
		// first two for the trick count and trick names.
		ui.runBrowserDisplayLabels = browserLabels = new[] { Label("Counter"), Label("Trick"), Label("Clean") };

		TrickListManager trickList = Add<TrickListManager>("RunBrowserTricks");
		trickList.trickListType = TrickListManager.TrickListType.runBrowser;
		trickList.slotPosArray = new Transform[0];
		trickList.atlas = trickList.gameObject.AddComponent<UIAtlas>();
		trickList.trickLabelFSM = trickList.gameObject.AddComponent<PlayMakerFSM>();
		TrickManager trickManager = Add<TrickManager>("TrickManager");
		// One list serves as both the gameplay and the run browser trick list.
		trickManager.gamePlayTrickListManager = trickManager.runBrowserTrickListManager = trickList;

		Add<UIRoot>("UIRoot").tag = "UIRoot";
		m50 = Add<UIM50Manager>("M50");
		runManager.M50Manager = m50;
		// The 100-pixel name width is what the "SOMEBOD..." truncation in the first test is
		// checked against.
		m50.maxUserNamePixelWidth = 100f;
		m50.screenWidth = 1000f;
		m50.screenWidthSpacing = 150f;
		m50.runBarPrefabSaved = BarPrefab("Saved");
		m50.runBarPrefabEmpty = BarPrefab("Empty");
		m50.runBarPrefabPublic = BarPrefab("Public");
		m50.runBarNode = Go("RunBars").transform;
		m50.challengesManager = Go("M12", null, false).AddComponent<ChallengesManager>();
		m50.refreshRunsLabel = Add<TweenAlpha>("RefreshLabel");
		m50.refreshRunsTriangle = Add<TweenAlpha>("RefreshTriangle");
		m50.tweenRunBarHeaderAlpha = Add<TweenAlpha>("HeaderAlpha");
		m50.runBarPanelTweener = Add<TweenPosition>("RunBarPanel");
		m50.runBarPanelTweener.enabled = false;
		m50.runBarPanelTweener.duration = 0.1f;
		m50.pullToRefreshNode = Go("PullToRefresh").transform;
		m50.runClassNode = Go("RunClass").transform;
		// These children are looked up by name just below, so each name here must match one of the
		// Find calls.
		foreach (string name in new[] { "Stars", "Browse", "BrowseFaded", "Save", "SaveFaded", "VideoSave", "Contents", "Refreshing" })
			Go(name, m50.transform);
		Transform t = m50.transform;
		m50.starsGameObject = t.Find("Stars").gameObject;
		m50.browserButtonsBrowse = t.Find("Browse").gameObject;
		m50.browserButtonsBrowseFaded = t.Find("BrowseFaded").gameObject;
		m50.browserButtonsSave = t.Find("Save").gameObject;
		m50.browserButtonsSaveFaded = t.Find("SaveFaded").gameObject;
		m50.kamcordSaveButton = t.Find("VideoSave").gameObject;
		m50.panelContents = t.Find("Contents").gameObject;
		m50.refreshingText = t.Find("Refreshing").gameObject;
		m50.runInfoPanelDraggable = Add<UIScrollView>("RunInfoPanel");
		m50.runInfoPanelSpring = m50.runInfoPanelDraggable.gameObject.AddComponent<SpringPanel>();
		m50.runInfoPanelSpring.enabled = false;
		m50.runInfoPanelScrollView = m50.runInfoPanelDraggable.gameObject.AddComponent<UIDragScrollView>();
		m50.runInfoPanelDragCollider = m50.runInfoPanelDraggable.gameObject.AddComponent<BoxCollider>();
		m50.runPanelRunCategory = Label("Category");
		m50.runPanelOwnerName = Label("Owner");
		m50.runPanelTotalPlays = Label("Plays");
		m50.runPanelStance = Label("Stance");
		m50.runPanelWinLose = Label("WinLose");
		m50.runPanelStars = Label("RunStars");
		m50.runClassLabel = Label("RunClass");

		// One overlay is shared by the browser and UIManager, so settlement asserts can read it
		// through either of them.
		overlay = m50.rewardOverlay = ui.rewardOverlay = Add<RewardOverlay>("RewardOverlay");
		overlay.rewardOverlayFSM = overlay.gameObject.AddComponent<PlayMakerFSM>();
		overlay.starsLabel = Label("OverlayStars");
		overlay.playerScoreLabel = Label("OverlayScore");

		board = m50.leaderBoardManager = Add<LeaderBoardManager>("LeaderBoard");
		board.table = Add<UITable>("Table", board.transform);
		board.leaderBoardItemPrefab = RowPrefab("Row").gameObject;
		board.userItemPrefab = RowPrefab("UserRow").gameObject;
	}

	// Opens the level with the player's profile set, as a level load would.
	void OpenLevel(bool tutorialComplete = true)
	{
		// The static profile is set before the load so that the scene's managers find it already
		// in place.
		PlayerManager.tutorialComplete = tutorialComplete ? 1 : 0;
		PlayerManager.eloRank = 1500f;
		PlayerManager.stars = 10;
		PlayerManager.userAlias = "Me";
		PlayerPrefs.SetString("userName", "me");
		Host.RegisterScene(Level, BuildScene);
		Application.LoadLevel(Level);
		// Three frames let the loaded components wake and start before UIManager is initialised.
		Host.RunFrames(3);
		UIManager.Instance.Initialize();
	}

	/// <summary>
	/// Builds a public run with fixed stats: 7 plays, win 12.4, lose 0.3, 3 stars and rank 1500.
	/// The same trick id is added tricks times, and beaten sets hasBeenBeaten.
	/// </summary>
	static Run MakeRun(string owner, int tricks, bool beaten = false)
	{
		Run run = new Run { runType = RunType.publicRun, ownerName = owner, stance = "GOOFY", plays = 7, winPoints = 12.4f, losePoints = 0.3f, stars = 3, eloRank = 1500f, hasBeenBeaten = beaten };
		for (int i = 0; i < tricks; i++) run.trickIds.Add("030001040000");
		return run;
	}

	/// <summary>
	/// Stores a public two-trick run for Level on Parse with REGULAR stance and 4 plays. userName
	/// marks whose run it is.
	/// </summary>
	static void StoreRunOnParse(string owner, string userName)
	{
		ParseObject run = new ParseObject("Run");
		run["runString"] = MakeRun(owner, 2).Serialize();
		run["levelName"] = Level;
		run["gameMode"] = 0;
		run["isPublic"] = true;
		run["userName"] = userName;
		run["ownerName"] = owner;
		run["stance"] = "REGULAR";
		run["eloRank"] = 1500f;
		run["plays"] = 4;
		run["noOfTricks"] = 2;
		// A round-trip timestamp three hours back, which the refreshed bar's class label is
		// expected to show as " 3h".
		run["submittedAt"] = System.DateTime.UtcNow.AddHours(-3).ToString("o");
		run.SaveAsync().Wait();
	}

	// A touch on a bar: NGUI's camera reports it hovered while the finger is down.
	void Touch(RunBarTest bar)
	{
		// The bar counts as hovered only for the one frame of the Began phase and is cleared
		// before Ended. Ten frames then give the browser time to react.
		UICamera.hoveredObject = bar.gameObject;
		Host.SetTouches(new UnityEngine.Touch { phase = TouchPhase.Began });
		Host.RunFrame();
		UICamera.hoveredObject = null;
		Host.SetTouches(new UnityEngine.Touch { phase = TouchPhase.Ended });
		Host.RunFrames(10);
	}

	/// <summary>
	/// Saved bars come from the user slot files and public bars from the cached files for Level,
	/// and both kinds must be built before a touch or a pull.
	/// </summary>
	void BuildBars()
	{
		RunManager.Instance.BuildSavedRunList();
		RunManager.Instance.BuildRunListFromCachedFilesForLevel();
	}

	[Fact]
	public void SavedAndPublicBarsBuiltFromFilesAndATouchFillsThePanel()
	{
		OpenLevel();
		RunManager.Instance.BuildSavedRunList();
		m50.ActivateFirstRun(); // no public bar yet: none becomes current
		Assert.Null(m50.currentRunBar);
		// Fills saved slot 1 and cached public slots 0 and 1, the second of them already beaten.
		// Every other slot stays empty.
		RunManager.Instance.SaveRunToFileWithUserSlotNo(MakeRun("Me", 1), 1);
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun("Somebody Longname", 2), 0);
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun("Ann", 1, true), 1);
		BuildBars();

		// Bars are numbered in one sequence: saved slots take 0 to 4 and public slots continue
		// with Range(5, 15), which is 5 to 19.
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }.Select(i => "Run_Browser_Runx_" + i), m50._savedRunBars.Select(b => b.transform.parent.name));
		Assert.Equal(Enumerable.Range(5, 15).Select(i => "Run_Browser_Runx_" + i), m50._publicRunBars.Select(b => b.transform.parent.name));
		// Slot 0 has no file and reads as empty, while slot 1 holds the saved run.
		Assert.True(m50._savedRunBars[0].isRunNullOrEmpty);
		Assert.False(m50._savedRunBars[1].isRunNullOrEmpty);

		Touch(m50._publicRunBars[0]);
		// Position 5 is the first public bar, after the five saved ones.
		Assert.Equal(5, m50.currentRunPos);
		// The long owner name is upper-cased and cut to seven letters plus "...". Win 12.4 is
		// shown as +12 and lose 0.3 as -1.
		Assert.Equal("SOMEBOD...", m50.runPanelRunCategory.text);
		Assert.Equal("7 Plays", m50.runPanelTotalPlays.text);
		Assert.Equal("Goofy stance", m50.runPanelStance.text);
		Assert.Equal("Win +12 / Lose -1", m50.runPanelWinLose.text);
		Assert.Equal("3", m50.runPanelStars.text);
		// The first browser label holds the trick count and the second the run's trick names.
		Assert.Equal(new[] { "2", "KICKFLIP BS360" }, browserLabels.Take(2).Select(l => l.text));

		Touch(m50._publicRunBars[1]);
		// A beaten run shows "completed" in place of its stakes and hides the stars.
		Assert.Equal("completed", m50.runPanelWinLose.text);
		Assert.False(m50.starsGameObject.activeSelf);

		Touch(m50._savedRunBars[0]);
		// An empty slot is labelled as such, and a filled saved slot shows its owner in capitals.
		Assert.Equal("EMPTY SLOT", m50.runPanelRunCategory.text);
		Touch(m50._savedRunBars[1]);
		Assert.Equal("ME", m50.runPanelRunCategory.text);
	}

	/// <summary>
	/// Sets the panel's drag offset directly and runs one frame, so the browser reads it as a pull
	/// of height y.
	/// </summary>
	void Pull(float y)
	{
		m50.runInfoPanelDraggable.transform.localPosition = new Vector3(0f, y, 0f);
		Host.RunFrame();
	}

	[Fact]
	public void APullOf95WithAConnectionRebuildsThePublicBarsFromParse()
	{
		OpenLevel();
		StoreRunOnParse("Ann", "ann");
		// This run is stored under the player's own user name, and after the refresh only one bar
		// is filled, so the player's own run is left out.
		StoreRunOnParse("Mine", "me");
		BuildBars();
		RunBarTest firstBar = m50._publicRunBars[0];

		// Offline, a 120 pull shows no refreshing text, the panel springs back to below 0.01
		// within 600 frames, and the first bar is still the same object.
		CloudManager.connectionAvailable = false;
		Pull(120f);
		Assert.False(m50.refreshingText.activeSelf);
		Assert.True(Host.RunUntil(() => m50.runInfoPanelDraggable.transform.localPosition.y < 0.01f, 600));
		Assert.Same(firstBar, m50._publicRunBars[0]);

		// Online, the same pull enters the refreshing state, and the public bars are rebuilt once
		// the Parse answer arrives.
		CloudManager.connectionAvailable = true;
		Pull(120f);
		Assert.Equal(UIM50Manager.RunBrowserState.refreshing, m50.runBrowserState);
		Assert.True(m50.refreshingText.activeSelf);
		Assert.True(Host.RunUntil(() => !m50._publicRunBars[0].isRunNullOrEmpty, 3000));
		Assert.False(m50.refreshingText.activeSelf);
		Assert.True(Host.RunUntil(() => m50.runBrowserState == UIM50Manager.RunBrowserState.browseMode, 600));
		Touch(m50._publicRunBars[0]);
		// With both ranks at 1500, the shown stakes are 16 each way.
		Assert.Equal(new[] { "ANN", "4 Plays", "Regular stance", "Win +16 / Lose -16" }, new[] { m50.runPanelRunCategory, m50.runPanelTotalPlays, m50.runPanelStance, m50.runPanelWinLose }.Select(l => l.text));
		Assert.Equal(" 3h", m50.runClassLabel.text);
		// A refresh still yields 15 public bars, all of them empty but the first.
		Assert.Equal(15, m50._publicRunBars.Count);
		Assert.True(m50._publicRunBars.Skip(1).All(b => b.isRunNullOrEmpty));
	}

	[Fact]
	public void SaveWritesTheSlotFileAndAParseRunWhoseIdLandsOnTheSlot()
	{
		OpenLevel();
		CloudManager.connectionAvailable = true;
		// Goofy stance, so the Parse run can be checked for "GOOFY".
		PlayerManager.stance = (int)Stances.goofy;
		BuildBars();
		RunManager.Instance.recordedRun.trickIds.AddRange(new[] { "030001040000", "0400080001" });
		m50.SetSavingMode();
		// In saving mode, touching the empty slot 2 prompts "Save?".
		Touch(m50._savedRunBars[2]);
		Assert.Equal("Save?", m50.runPanelOwnerName.text);
		m50.SaveCurrentRun();

		// A slot file name is the level, then _USER_SAVE_SLOT_, then the slot number.
		string file = Path.Combine(dataPath, Level + "_USER_SAVE_SLOT_2");
		Assert.Equal(2, Run.Deserialize(File.ReadAllText(file)).trickIds.Count);
		Assert.Equal(1, PlayerManager.GetFaveRunsStored(Level));
		// The Parse save completes asynchronously. Its objectId is then written to the bar's run
		// and back into the slot file.
		Assert.True(Host.RunUntil(() => m50._savedRunBars[2].run.objectId != null, 3000));
		ParseObject saved = ParseObject.GetQuery("Run").FindAsync().Result.Single();
		Assert.Equal(saved.ObjectId, m50._savedRunBars[2].run.objectId);
		Assert.Equal(saved.ObjectId, Run.Deserialize(File.ReadAllText(file)).objectId);
		// Saving to a user slot writes no cached public file under the same number.
		Assert.False(File.Exists(Path.Combine(dataPath, Level + "_CACHED_RUN_BROWSER_RUNS_2")));
		Assert.Equal(new object[] { Level, "GOOFY", 2, "Me" }, new[] { "levelName", "stance", "noOfTricks", "ownerName" }.Select(k => saved[k]));
		Assert.Equal(UIM50Manager.RunBrowserState.browseMode, m50.runBrowserState);

		// Saving again without leaving the browser adds no second Parse run and no second
		// favourite count.
		m50.SetSavingMode();
		m50.SaveCurrentRun();
		Host.RunFrames(30);
		Assert.Single(ParseObject.GetQuery("Run").FindAsync().Result);
		Assert.Equal(1, PlayerManager.GetFaveRunsStored(Level));

		// After leaving the browser the next save goes through, giving two Parse runs and a count
		// of 2.
		m50.OnLeavingRunBrowserOrPressingButton();
		m50.SaveCurrentRun();
		Assert.True(Host.RunUntil(() => ParseObject.GetQuery("Run").FindAsync().Result.Count() == 2, 3000));
		Assert.Equal(2, PlayerManager.GetFaveRunsStored(Level));
	}

	/// <summary>
	/// Signs up three Parse users with aliases and ranks, one of them with an empty alias. It then
	/// calls the getHighScoresTable cloud function and feeds the answer to RefreshHighScores. With
	/// signUp false, the users already stored are reused.
	/// </summary>
	void Leaderboard(bool signUp = true)
	{
		foreach (string[] u in new[] { new[] { "ann", "Ann", "1600" }, new[] { "me", "Me", "1500" }, new[] { "bob", "", "1400" } })
		{
			ParseUser user = new ParseUser { Username = u[0], Password = "pw" };
			user["userAlias"] = u[1];
			user["eloRank"] = float.Parse(u[2]);
			user["profilePictureURL"] = "";
			user["gcId"] = "";
			if (signUp) user.SignUpAsync().Wait();
		}
		// .Result blocks until the cloud call answers, and the following frame lets the table lay
		// out its rows.
		m50.RefreshHighScores(ParseCloud.CallFunctionAsync<Dictionary<string, object>>("getHighScoresTable", new Dictionary<string, object>()).Result);
		Host.RunFrame();
	}

	[Fact]
	public void WinningOrLosingACopiedPublicRunSettlesEloStarsAndTheOverlay()
	{
		OpenLevel();
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun("Ann", 2), 0);
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun("Bob", 2), 1);
		BuildBars();
		Leaderboard();

		Touch(m50._publicRunBars[0]);
		// A win adds the run's win points and stars: 1500 + 12.4 = 1512.4 and 10 + 3 = 13. The
		// header, the stars label and the board's user row show the rank rounded to 1512.
		m50.UpdatePublicRunAfterRun(true);
		Assert.Equal(1512.4f, PlayerManager.eloRank, 3);
		Assert.Equal(13, PlayerManager.stars);
		Assert.Equal("13", UIManager.Instance.starsLabel.text);
		Assert.Equal("Me  •  1512", UIManager.Instance.playerDetailsHeader.playerDetails.text);
		Assert.Equal("1512", board.userItem.scoreLabel.text);
		// The overlay counters hold the gains, 3 stars and 12 points, while its labels start from
		// the old values 10 and 1500. Each count-up call moves one step, reaching 13 and 1512.
		Assert.Equal(3, overlay.rewardOverlayFSM.FsmVariables.GetFsmInt("starCounter").Value);
		Assert.Equal(12, overlay.rewardOverlayFSM.FsmVariables.GetFsmInt("playerScoreCounter").Value);
		Assert.Equal(new[] { "10", "1500" }, new[] { overlay.starsLabel.text, overlay.playerScoreLabel.text });
		for (int i = 0; i < 3; i++) overlay.CountUpStars();
		for (int i = 0; i < 12; i++) overlay.CountUpPlayerScore();
		Assert.Equal(new[] { "13", "1512" }, new[] { overlay.starsLabel.text, overlay.playerScoreLabel.text });
		Assert.True(m50._publicRunBars[0].run.hasBeenBeaten);
		// A beaten bar's sprite alpha drops to 0.4, and the flag is also written into the cached
		// file for slot 0.
		Assert.Equal(0.4f, m50._publicRunBars[0].runBarSprite.color.a, 3);
		Assert.True(Run.Deserialize(File.ReadAllText(Path.Combine(dataPath, Level + "_CACHED_RUN_BROWSER_RUNS_0"))).hasBeenBeaten);
		Assert.Equal(1, PlayerManager.GetPublicRunsCompleted(Level));
		// Assigning an unbeaten run brings alpha back to 1, so the alpha follows whatever run is
		// set on the bar.
		m50._publicRunBars[0].run = MakeRun("Cy", 1);
		Assert.Equal(1f, m50._publicRunBars[0].runBarSprite.color.a, 3);

		Touch(m50._publicRunBars[1]);
		// A loss subtracts the lose points, 1512.4 - 0.3 = 1512.1, and leaves stars alone. The
		// counter is -1, and the label starts at 1513 so one count down lands on 1512.
		m50.UpdatePublicRunAfterRun(false);
		Assert.Equal(1512.1f, PlayerManager.eloRank, 3);
		Assert.Equal(13, PlayerManager.stars);
		Assert.Equal(-1, overlay.rewardOverlayFSM.FsmVariables.GetFsmInt("playerScoreCounter").Value);
		Assert.Equal(0, overlay.rewardOverlayFSM.FsmVariables.GetFsmInt("starCounter").Value);
		Assert.Equal("1513", overlay.playerScoreLabel.text);
		overlay.CountDownPlayerScore();
		Assert.Equal("1512", overlay.playerScoreLabel.text);
		// A loss leaves the run unbeaten and the completed count unchanged at 1.
		Assert.False(m50._publicRunBars[1].run.hasBeenBeaten);
		Assert.Equal(1, PlayerManager.GetPublicRunsCompleted(Level));
	}

	[Fact]
	public void LeaderboardRowsFromParseUsersWithTheirPlacesAndThePlayersOwnRow()
	{
		OpenLevel();
		Leaderboard();
		LeaderBoardItem[] rows = board.GetComponentsInChildren<LeaderBoardItem>();
		// Rows are named by upper-cased alias, with an empty alias staying empty. They are ordered
		// by rank and numbered 1 to 3.
		Assert.Equal(new[] { "ANN", "ME", "" }, rows.Select(r => r.name));
		Assert.Equal(new[] { "1600", "1500", "1400" }, rows.Select(r => r.scoreLabel.text));
		Assert.Equal(new[] { "1", "2", "3" }, rows.Select(r => r.placeLabel.text));
		// The row for the player's own user name is kept as userItem.
		Assert.Same(rows[1], board.userItem);
		Assert.Equal("B\u0002", rows[1].gameObject.name);

		// The table is also cached in PlayerPrefs as XML, holding user names and raw scores.
		LeaderBoardItemSerializable[] cached = XMLTools.XmlDeserializeFromString<LeaderBoardItemSerializable[]>(PlayerPrefs.GetString("LeaderBoardItemList"));
		Assert.Equal(new[] { "ann", "me", "bob" }, cached.Select(c => c.userName));
		Assert.Equal(new[] { 1600f, 1500f, 1400f }, cached.Select(c => c.score));
	}

	[Fact]
	public void RefreshNeedsAFullPullAfterTheTutorialAndFlashesOnceEveryUnbeatenRunWasSeen()
	{
		// The tutorial is not yet complete, and only public slot 3 is filled, with a run that is
		// already beaten.
		OpenLevel(false);
		CloudManager.connectionAvailable = true;
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun("Ann", 1, true), 3);
		BuildBars();
		// Before the tutorial is done, even a 120 pull starts no refresh.
		Pull(120f);
		Assert.False(m50.refreshingText.activeSelf);
		Pull(0f);
		PlayerManager.tutorialComplete = 1;
		// After it, a pull of 94 still falls short, and the browser stays in browse mode.
		Pull(94f);
		Assert.Equal(UIM50Manager.RunBrowserState.browseMode, m50.runBrowserState);

		// Each unbeaten public bar is made current in turn, skipping beaten slot 3. The refresh
		// hint stays off until all 14 have been seen, then label and triangle both turn on.
		for (int i = 0; i < 15; i++)
		{
			if (i == 3) continue;
			Assert.False(m50.refreshRunsLabel.enabled);
			m50.currentRunBar = m50._publicRunBars[i];
		}
		Assert.True(m50.refreshRunsLabel.enabled && m50.refreshRunsTriangle.enabled);
	}

	[Fact]
	public void SaveModeFadesSaveOnPublicBarsAsksToOverwriteAndSavesOnlyLocallyWithCloudFeaturesOff()
	{
		OpenLevel();
		// Empty alias, and the public run in slot 0 has a null owner.
		PlayerManager.userAlias = "";
		RunManager.Instance.SaveRunToFileWithUserSlotNo(MakeRun("Me", 1), 0);
		RunManager.Instance.SavePublicRunToFileWithSlotNo(MakeRun(null, 1), 0);
		BuildBars();
		m50.SetSavingMode();
		Touch(m50._publicRunBars[0]);
		// In saving mode a public bar cannot be saved over: the save button gives way to its faded
		// copy, and a run with no owner reads "NO NAME...".
		Assert.False(m50.browserButtonsSave.activeSelf);
		Assert.True(m50.browserButtonsSaveFaded.activeSelf);
		Assert.Equal("NO NAME...", m50.runPanelRunCategory.text);

		// The player's filled slot asks to overwrite, and with no alias the owner is shown as
		// anonymous.
		Touch(m50._savedRunBars[0]);
		Assert.True(m50.browserButtonsSave.activeSelf);
		Assert.Equal("OVERWRITE?", m50.runPanelOwnerName.text);
		Assert.Equal("ANONYMOUS (YOU)", m50.runPanelRunCategory.text);

		// With cloud features off, the save replaces the slot's tricks locally and nothing reaches
		// Parse.
		CloudManager.Instance.cloudFeaturesEnabled = false;
		RunManager.Instance.recordedRun.trickIds.Add("070");
		m50.SaveCurrentRun();
		Host.RunFrames(30);
		Assert.Equal(new List<string> { "070" }, m50._savedRunBars[0].run.trickIds);
		Assert.Empty(ParseObject.GetQuery("Run").FindAsync().Result);
	}

	[Fact]
	public void WinPointsShowAtLeastOneAndABeatenRunCountsCompletedOnce()
	{
		OpenLevel();
		Run run = MakeRun("Ann", 1);
		// 0.4 win points are shown as +1, yet the rank gains only the exact 0.4, and the overlay
		// counts one point.
		run.winPoints = 0.4f;
		RunManager.Instance.SavePublicRunToFileWithSlotNo(run, 2);
		BuildBars();
		Touch(m50._publicRunBars[2]);
		Assert.Equal("Win +1 / Lose -1", m50.runPanelWinLose.text);
		m50.UpdatePublicRunAfterRun(true);
		Assert.Equal(1500.4f, PlayerManager.eloRank, 3);
		Assert.Equal(1, overlay.rewardOverlayFSM.FsmVariables.GetFsmInt("playerScoreCounter").Value);
		// Winning the same run a second time still counts it as completed only once.
		m50.UpdatePublicRunAfterRun(true);
		Assert.Equal(1, PlayerManager.GetPublicRunsCompleted(Level));
		// No leaderboard was loaded in this test, so there is no user row.
		Assert.Null(board.userItem);
	}

	[Fact]
	public void LeaderboardRefreshReplacesFlaggedRowsAndIgnoresAnAnswerWithoutRanks()
	{
		OpenLevel();
		Leaderboard();
		LeaderBoardItem kept = board.userItem;
		// A row flagged not to be destroyed survives the next refresh.
		kept.destroyOnRefresh = false;
		string cache = PlayerPrefs.GetString("LeaderBoardItemList");

		// An answer whose result list is empty leaves the three rows and the cached XML untouched.
		m50.RefreshHighScores(new Dictionary<string, object> { { "result", new List<object>() } });
		Host.RunFrame();
		Assert.Equal(3, board.GetComponentsInChildren<LeaderBoardItem>().Length);
		Assert.Equal(cache, PlayerPrefs.GetString("LeaderBoardItemList"));

		// After a full answer, the kept row stays first, the new rows follow it, and userItem
		// moves to the new ME row.
		Leaderboard(false);
		LeaderBoardItem[] rows = board.GetComponentsInChildren<LeaderBoardItem>();
		Assert.Equal(new[] { "ME", "ANN", "ME", "" }, rows.Select(r => r.name));
		Assert.Same(kept, rows[0]);
		Assert.Same(rows[2], board.userItem);
	}
}
