/*
 * Exercises the trick list, challenge panels, skills and tutorial by building one level scene and
 * pushing trick, skill and challenge events through EventManager. TrickScene.Build creates the
 * singletons, UI labels, a trick icon prefab and one challenge category with four panels. The
 * tests read back the display labels, dot sprites, PlayerPrefs counts and star totals. Progress is
 * kept in PlayerPrefs under keys made of the action and the trick id, so a test can seed counts
 * before Initialize and check them afterwards. The last test drives a 3D trick-zone marker from
 * the board's position.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The objects a level scene holds for tricks, challenges, skills and the tutorial.</summary>
class TrickScene
{
	/// <summary>
	/// Holds the three display labels that Display joins, plus the stars label.
	/// </summary>
	public UIManager ui;
	public TrickListManager list;
	public ChallengesManager challenges;
	public TutorialManager tutorial;
	public ChallengesPanel saveRun;
	/// <summary>
	/// Skill panels needing 2, 3 and 2 reps, one per dot.
	/// </summary>
	public SkillsPanel pushOff, fs180, frontAxle;
	/// <summary>
	/// Shared atlas, whose sprite names are the ones the tests expect trick icons to use.
	/// </summary>
	public UIAtlas atlas;

	/// <summary>The trick or message the player reads: counter, main label and cleanness.</summary>
	public string Display { get { return string.Join("|", ui.displayLabels.Select(l => l.text)); } }
	/// <summary>
	/// The completed-of-total challenge text on the player screen, such as 1/4.
	/// </summary>
	public string Count { get { return challenges.playerScreenChallengesCompleteLabel.text; } }

	/// <summary>
	/// Makes a new GameObject carrying one component, parented when a parent is given.
	/// </summary>
	public static T Make<T>(string name, Transform parent = null) where T : Component
	{
		T c = new GameObject(name).AddComponent<T>();
		if (parent != null) c.transform.parent = parent;
		return c;
	}

	/// <summary>
	/// Builds the singletons and UI first, then the trick list, which is initialized at once, then
	/// the tutorial and the challenge category. The challenge panels are not initialized here, so
	/// tests call Initialize themselves.
	/// </summary>
	public static TrickScene Build()
	{
		TrickScene s = new TrickScene();
		Make<DHTools>("tools");
		Make<RunManager>("runs");
		Make<PlayerController>("player").boardTransform = new GameObject("board").transform;
		GameObject house = new GameObject("house");
		house.AddComponent<CloudManager>();
		house.AddComponent<HouseKeeping>();
		// Time.timeScale is global, so it is set to 1 here rather than left as an earlier test may
		// have set it.
		Time.timeScale = 1f;

		s.atlas = Make<UIAtlas>("atlas");
		// Sprite names that the trick icons and symbols are expected to use in these tests.
		foreach (string n in new[] { "Plain-Board", "kickflip_BS360", "frontAxle", "Shuv-It" })
			s.atlas.spriteList.Add(new UISpriteData { name = n });

		s.ui = Make<UIManager>("ui");
		s.ui.displayLabels = Labels(3);
		s.ui.runBrowserDisplayLabels = Labels(3);
		s.ui.uiRoot = new GameObject("uiRoot").transform;
		s.ui.starsLabel = Make<UILabel>("stars");
		GameObject gear = new GameObject("gear");
		// Awake does not run on an inactive object, so the gear components are only wired here and
		// do not start.
		gear.SetActive(false);
		s.ui.M20Manager = gear.AddComponent<UIM20MenuManager>();
		s.ui.M20Manager.gearTabBalance = gear.AddComponent<GearTabBalance>();
		s.ui.M20Manager.gearTabBalance.savingsLabel = Make<UILabel>("savings");

		// The icon is built inactive, made a prefab, then reactivated, and the trick list receives
		// it as trickIconFSMPrefab.
		GameObject icon = new GameObject("icon");
		icon.SetActive(false);
		icon.AddComponent<PlayMakerFSM>();
		s.Symbol(icon.AddComponent<TrickSymbol>());
		Host.MakePrefab(icon);
		icon.SetActive(true);
		GameObject listObject = new GameObject("trickList");
		listObject.AddComponent<PlayMakerFSM>();
		s.list = listObject.AddComponent<TrickListManager>();
		s.list.trickIconFSMPrefab = icon;
		s.list.trickLabelFSM = Make<PlayMakerFSM>("trickLabel");
		s.list.atlas = s.atlas;
		// Seven slot transforms for the trick icons to move between.
		s.list.slotPosArray = Enumerable.Range(0, 7).Select(i => new GameObject("slot" + i).transform).ToArray();
		s.list.thisOneSetsTheGlobalVars = true;
		s.list.isPanelActive = true;
		s.list.Initialize();

		s.tutorial = Make<TutorialManager>("tutorial");
		s.tutorial.skipTutorialButton = new GameObject("skip");
		s.tutorial.tutorialPanels = new SkillsPanel[0];

		// The same ChallengesManager is also the UI's M12Manager, so UI code and the tests reach
		// one object.
		s.challenges = s.ui.M12Manager = Make<ChallengesManager>("challenges");
		s.challenges.playerScreenChallengesCompleteLabel = Make<UILabel>("count");
		s.challenges.challengesCompleteLabel = Make<UILabel>("count2");
		s.challenges.challengesPanels = new List<ChallengesPanel>();
		s.challenges.table = s.challenges.gameObject.AddComponent<UITable>();
		ChallengeCategory category = Make<ChallengeCategory>("category", s.challenges.transform);
		category.gameObject.AddComponent<UITable>();
		// Rewards of 5, 10, 20 and 30 stars. The last argument is the dot count, which is the reps
		// needed to complete.
		s.saveRun = s.Panel<ChallengesPanel>("saveRun", category.transform, 5, 0);
		s.saveRun.challengeEvent = ChallengeEvent.saveRun;
		s.saveRun.activityFeedItemOnComplete = true;
		s.saveRun.completionByline = "Save a run";
		s.pushOff = s.Panel<SkillsPanel>("pushOff", category.transform, 10, 2);
		s.pushOff.action = RunEvent.PlayerAction.skill;
		s.pushOff.challengeEvent = ChallengeEvent.pushOff;
		s.fs180 = s.Panel<SkillsPanel>("fs180", category.transform, 20, 3);
		s.fs180.action = RunEvent.PlayerAction.aerialTrick;
		s.fs180.thisTrickId = "0300000003";
		s.frontAxle = s.Panel<SkillsPanel>("frontAxle", category.transform, 30, 2);
		s.frontAxle.action = RunEvent.PlayerAction.grind;
		s.frontAxle.thisTrickId = "0400080001";
		// Four panels, so the count reads out of 4.
		category.panels = new ChallengesPanel[] { s.saveRun, s.pushOff, s.fs180, s.frontAxle };
		s.challenges.challengeCategories = new[] { category };
		return s;
	}

	static UILabel[] Labels(int count)
	{
		return Enumerable.Range(0, count).Select(i => Make<UILabel>("label" + i)).ToArray();
	}

	/// <summary>
	/// Gives a symbol its child sprite transform and its two widgets. The icon widget uses the
	/// shared atlas.
	/// </summary>
	void Symbol(TrickSymbol symbol)
	{
		symbol.sprite = new GameObject("sprite").transform;
		symbol.sprite.parent = symbol.transform;
		symbol.spriteWidget = Make<UISprite>("icon", symbol.sprite);
		symbol.spriteWidget.atlas = atlas;
		symbol.bodyRotSprite = Make<UISprite>("bodyRot", symbol.transform);
	}

	public T Panel<T>(string name, Transform parent, int reward, int dots) where T : ChallengesPanel
	{
		T p = Make<T>(name, parent);
		p.completionReward = reward;
		p.completionRewardLabel = Make<UILabel>("reward", p.transform);
		p.completedUI = new GameObject("done");
		p.notCompletedUI = new GameObject("todo");
		SkillsPanel skill = p as SkillsPanel;
		if (skill != null)
		{
			skill.dots = Enumerable.Range(0, dots).Select(i => Make<UISprite>("dot" + i, p.transform)).ToArray();
			skill.tutorialAnimations = new[] { new GameObject(name + "Anim") };
			skill.tutorialAnimations[0].SetActive(false);
			// These messages become the display text in the tutorial test: Tut.<name>, Tut.Again
			// and Tut.Done.
			skill.instructionsMessage = "Tut." + name;
			skill.successfulTrickMessage = "Tut.Again";
			skill.completionMessage = "Tut.Done";
			TrickSymbol symbol = Make<TrickSymbol>("symbol", p.transform);
			Symbol(symbol);
			// _trickSymbolScript is not public, so it is set by reflection. If the field is
			// renamed, GetField returns null and this line throws.
			typeof(SkillsPanel).GetField("_trickSymbolScript", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(skill, symbol);
		}
		return p;
	}

	/// <summary>
	/// Returns 1 for each enabled dot sprite and 0 otherwise, so enabled dots are the reps done.
	/// </summary>
	public int[] Dots(SkillsPanel p) { return p.dots.Select(d => d.enabled ? 1 : 0).ToArray(); }
}

// The trick list, challenges, skills and tutorials, and trick-zone markers.
public class TrickAndChallengeTests : HostTest
{
	[Fact]
	public void TrickEventsFillTheForwardListAndABackwardListCountsDown()
	{
		TrickScene s = TrickScene.Build();
		// Two frames let the components start before any event arrives.
		Host.RunFrames(2);

		// The display reads counter|trick name|cleanness, and the first trick counts 1.
		EventManager.OnTrickAction(new AerialTrick("030001040000") { cleannessString = "CLEAN" });
		Assert.Equal("1|KICKFLIP BS360|CLEAN", s.Display);
		Assert.Equal("kickflip_BS360", s.list.trickIconScripts[0].spriteName);
		// The new icon is told to move into the forward slot.
		Assert.Equal("MoveForwardSlot", s.list.trickIconFSM[0].Fsm.lastEvent);
		EventManager.OnTrickAction(new GrindTrick("0400080001"));
		// A grind has no cleanness, so the last part is empty. The newest icon is at index 0.
		Assert.Equal("2|FRONTSIDE FRONT AXLE GRIND|", s.Display);
		Assert.Equal("frontAxle", s.list.trickIconScripts[0].spriteName);

		Trick fs180 = new AerialTrick("0300000003");
		// A backward list of three: the counter starts at 3 and shows the first trick to do.
		s.list.SetRunBackward(new List<Trick> { fs180, new ManualTrick("0701"), fs180 }, true);
		Assert.Equal("3|FS180 OLLIE|", s.Display);
		// Three icons scale in and the fourth slot stays empty.
		Assert.Equal(new[] { "Scale_1", "Scale_1", "Scale_1", "Scale_0" }, s.list.trickIconFSM.Take(4).Select(f => f.Fsm.lastEvent));
		// A trick that is not the next one is ignored.
		EventManager.OnTrickAction(new GrindTrick("0400080001"));
		Assert.Equal("3|FS180 OLLIE|", s.Display);
		// Each matching trick counts down by one and shows the next trick.
		EventManager.OnTrickAction(new AerialTrick("0300000003"));
		Assert.Equal("2|REAR MANUAL|", s.Display);
		EventManager.OnTrickAction(new ManualTrick("0701"));
		Assert.Equal("1|FS180 OLLIE|", s.Display);
		EventManager.OnTrickAction(new AerialTrick("0300000003"));
		// After the last trick the display is blank and the list is empty.
		Assert.Equal("||", s.Display);
		Assert.Empty(s.list._trickList);
	}

	[Fact]
	public void TrickListQueuesWhileTheLabelIsBusyHidesTheCounterAfterTheTutorialAndReplaysAdvanceUntested()
	{
		TrickScene s = TrickScene.Build();
		Host.RunFrames(2);
		PlayerManager.tutorialComplete = 1;
		// While the label FSM is busy, tricks queue instead of showing.
		s.list.trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value = true;
		EventManager.OnTrickAction(new ManualTrick("0700"));
		EventManager.OnTrickAction(new ManualTrick("0701"));
		Assert.Equal("||", s.Display);
		s.list.trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value = false;
		// Each TryDoNextMove shows one queued trick. The counter stays blank because the run
		// manager is not recording.
		s.list.TryDoNextMove();
		Assert.Equal("|FRONT MANUAL|", s.Display);
		s.list.TryDoNextMove();
		Assert.Equal("|REAR MANUAL|", s.Display);
		// Once recording, the count includes the two tricks shown earlier, so it reads 3.
		RunManager.Instance.isRecording = true;
		EventManager.OnTrickAction(new ManualTrick("0701"));
		Assert.Equal("3|REAR MANUAL|", s.Display);

		// An inactive panel ignores tricks.
		s.list.SetPanelActive(false);
		EventManager.OnTrickAction(new ManualTrick("0700"));
		Assert.Equal("3|REAR MANUAL|", s.Display);

		s.list.SetRunBackward(new List<Trick> { new ManualTrick("0700"), new ManualTrick("0701") }, true);
		// Before OnReplayStart, a replay trick changes nothing.
		EventManager.OnReplayTrickAction(new ManualTrick("0701"));
		Assert.Equal("2|FRONT MANUAL|", s.Display);
		s.list.OnReplayStart();
		// During a replay any trick advances the list, even a grind that matches nothing.
		EventManager.OnReplayTrickAction(new GrindTrick("0400080001"));
		Assert.Equal("1|REAR MANUAL|", s.Display);
		// After OnReplayStop, replay tricks are ignored again.
		s.list.OnReplayStop();
		EventManager.OnReplayTrickAction(new ManualTrick("0701"));
		Assert.Equal("1|REAR MANUAL|", s.Display);
	}

	[Fact]
	public void InitializeCountsCompletedAndAChallengeEventCompletesItsPanelPaysAndPostsAFeedItem()
	{
		// Three stored reps for the fs180 trick are all it needs, so Initialize marks fs180 done.
		PlayerPrefs.SetInt("aerialTrick_0300000003", 3);
		TrickScene s = TrickScene.Build();
		ActivityFeedManager feed = FeedAndAchievementTests.MakeFeed();
		s.challenges.Initialize();
		Assert.Equal("1/4", s.Count);
		Assert.Equal("1/4", s.challenges.challengesCompleteLabel.text);
		Assert.True(s.fs180.completedUI.activeSelf);
		Assert.False(s.saveRun.completedUI.activeSelf);
		Assert.Equal("5", s.saveRun.completionRewardLabel.text);
		Assert.Equal(new[] { 1, 1, 1 }, s.Dots(s.fs180));

		// brake matches no panel in this scene, so the count stays 1/4.
		EventManager.OnChallengeAction(ChallengeEvent.brake);
		Assert.Equal("1/4", s.Count);
		// saveRun completes on one event: it is stored as 1, its 5 stars reach both star labels,
		// and one feed item carries the panel's byline.
		EventManager.OnChallengeAction(ChallengeEvent.saveRun);
		Assert.Equal(1, PlayerPrefs.GetInt("Challenge_saveRun"));
		Assert.True(s.saveRun.completedUI.activeSelf);
		Assert.Equal("2/4", s.Count);
		Assert.Equal(5, PlayerManager.stars);
		Assert.Equal("5", s.ui.starsLabel.text);
		Assert.Equal("5", s.ui.M20Manager.gearTabBalance.savingsLabel.text);
		ActivityFeedItemSerializable item = Assert.Single(feed.serializableItemList);
		Assert.Equal("Challenge Complete", item.name);
		Assert.Equal("Save a run", item.byLine);

		// A second Initialize recounts without paying again.
		s.challenges.Initialize();
		Assert.Equal("2/4", s.Count);
		Assert.Equal(5, PlayerManager.stars);
	}

	[Fact]
	public void TheTutorialGivesEachStepItsEventsStoresRepsAndEndsInFreePlay()
	{
		TrickScene s = TrickScene.Build();
		Host.RunFrames(2);
		s.pushOff.isSkippable = true;
		s.tutorial.tutorialPanels = new[] { s.pushOff, s.fs180 };
		// Initialize enters tutorial mode on the first panel: its instructions show, the panel
		// moves under the UI root, its animation plays and the trick list is switched off.
		s.tutorial.Initialize();
		Assert.True(s.challenges.isInTutorial);
		Assert.Equal("|Tut.pushOff|", s.Display);
		Assert.Same(s.ui.uiRoot, s.pushOff.transform.parent);
		Assert.True(s.pushOff.tutorialAnimations[0].activeSelf);
		Assert.False(s.list.isPanelActive);

		// Events for steps other than the current one are ignored and stored nowhere.
		EventManager.OnTrickAction(new AerialTrick("0300000003"));
		EventManager.OnSkillAction(new BasicSkillsTrick(ChallengeEvent.brake));
		Assert.Equal(0, PlayerPrefs.GetInt("skill_pushOff") + PlayerPrefs.GetInt("aerialTrick_0300000003"));
		// The current step's event stores a rep, fills one of two dots and shows the again
		// message.
		EventManager.OnSkillAction(new BasicSkillsTrick(ChallengeEvent.pushOff));
		Assert.Equal(1, PlayerPrefs.GetInt("skill_pushOff"));
		Assert.Equal(new[] { 1, 0 }, s.Dots(s.pushOff));
		Assert.Equal("|Tut.Again|", s.Display);
		// The again message lasts under 130 frames before the instructions return.
		Host.RunFrames(130);
		Assert.Equal("|Tut.pushOff|", s.Display);
		// After 1200 more frames the skip button shows, since this step is skippable.
		Host.RunFrames(20 * 60);
		Assert.True(s.tutorial.skipTutorialButton.activeSelf);

		// The second rep completes pushOff: button and animation are hidden, the panel leaves the
		// UI root, 10 stars are paid and fs180 becomes current.
		EventManager.OnSkillAction(new BasicSkillsTrick(ChallengeEvent.pushOff));
		Assert.False(s.tutorial.skipTutorialButton.activeSelf);
		Assert.False(s.pushOff.tutorialAnimations[0].activeSelf);
		Assert.NotSame(s.ui.uiRoot, s.pushOff.transform.parent);
		Assert.Same(s.fs180, s.tutorial.currentTutorial);
		Assert.Equal("|Tut.fs180|", s.Display);
		Assert.Equal(10, PlayerManager.stars);

		// Three reps complete fs180 and the tutorial: the done message shows, tutorial mode ends,
		// 10 + 20 = 30 stars are paid, and 2 of 4 challenges are done.
		for (int i = 0; i < 3; i++)
			EventManager.OnTrickAction(new AerialTrick("0300000003"));
		Assert.Equal(3, PlayerPrefs.GetInt("aerialTrick_0300000003"));
		Assert.Equal(new[] { 1, 1, 1 }, s.Dots(s.fs180));
		Assert.Equal("|Tut.Done|", s.Display);
		Assert.Equal(1, PlayerManager.tutorialComplete);
		Assert.False(s.challenges.isInTutorial);
		Assert.Equal(30, PlayerManager.stars);
		Assert.Equal("2/4", s.Count);
	}

	[Fact]
	public void FreePlayGrindsCountForBothHandsExtraRepsPayOnceAndAnFsmSkillLeavesCompletionToItsFsm()
	{
		TrickScene s = TrickScene.Build();
		ChallengeCategory category = s.challenges.challengeCategories[0];
		// A fifth panel, worth 7 stars with 2 dots, whose completion waits for its FSM.
		SkillsPanelWithFSM brake = s.Panel<SkillsPanelWithFSM>("brake", category.transform, 7, 2);
		brake.action = RunEvent.PlayerAction.skill;
		brake.challengeEvent = ChallengeEvent.brake;
		brake.completeSkillInFSM = true;
		brake.singleSkillTutFSM = TrickScene.Make<PlayMakerFSM>("brakeTutorial");
		category.panels = category.panels.Concat(new[] { brake }).ToArray();
		// A count stored under the shorter key grind_04000800 is expected to appear under the full
		// id after Initialize.
		PlayerPrefs.SetInt("grind_04000800", 1);
		s.challenges.Initialize();
		Assert.Equal(1, PlayerPrefs.GetInt("grind_0400080001"));
		// One more grind brings frontAxle to its 2 reps and pays its 30 stars, though this grind's
		// id differs from the panel's.
		EventManager.OnTrickAction(new GrindTrick("0400080000"));
		Assert.Equal(30, PlayerManager.stars);
		// Further grinds raise the stored count to 3 without paying again.
		EventManager.OnTrickAction(new GrindTrick("0400080101"));
		EventManager.OnTrickAction(new GrindTrick("0400080001"));
		Assert.Equal(3, PlayerPrefs.GetInt("grind_0400080001"));
		Assert.Equal(30, PlayerManager.stars);
		// 1 of 5, now that the brake panel is counted.
		Assert.Equal("1/5", s.Count);

		// Clicking starts the FSM tutorial and passes it the dot count.
		brake.OnPanelClick();
		Assert.Equal("StartTutorial", brake.singleSkillTutFSM.Fsm.lastEvent);
		Assert.Equal(2, brake.singleSkillTutFSM.FsmVariables.GetFsmInt("dots").Value);
		// Two reps fill both dots, but with completeSkillInFSM set nothing is paid until
		// OnSkillCompleted gives 30 + 7 = 37.
		EventManager.OnSkillAction(new BasicSkillsTrick(ChallengeEvent.brake));
		EventManager.OnSkillAction(new BasicSkillsTrick(ChallengeEvent.brake));
		Assert.Equal(new[] { 1, 1 }, s.Dots(brake));
		Assert.Equal(30, PlayerManager.stars);
		brake.OnSkillCompleted();
		Assert.Equal(37, PlayerManager.stars);
		Assert.Equal("2/5", s.Count);

		// A SkillsManager with its own table and panels, separate from the challenges.
		SkillsManager skills = TrickScene.Make<SkillsManager>("skills");
		skills.table = TrickScene.Make<UITable>("skillsTable", skills.transform);
		SkillsPanel tre = s.Panel<SkillsPanel>("tre", skills.table.transform, 10, 2);
		tre.action = RunEvent.PlayerAction.aerialTrick;
		tre.thisTrickId = "030001040000";
		s.Panel<SkillsPanel>("turn", skills.table.transform, 10, 2).action = RunEvent.PlayerAction.skill;
		// Initialize hides the manager and indexes only panels that have a trick id, so turn is
		// left out of the dictionary.
		skills.Initialize();
		Assert.False(skills.gameObject.activeSelf);
		// An aerial trick carrying tre's id fills one of its two dots.
		EventManager.OnTrickAction(new AerialTrick("030001040000"));
		Assert.Equal(new[] { 1, 0 }, s.Dots(tre));
		Assert.Equal(new[] { "030001040000" }, skills.skillsPanelDict.Keys);
	}

	[Fact]
	public void AMarkerReactsOnlyInsideTheRadiusWhileTheRunIsCopied()
	{
		TrickScene.Make<RunManager>("runs").jumpEventRadius = 4f;
		Transform board = new GameObject("board").transform;
		TrickScene.Make<PlayerController>("player").boardTransform = board;
		GameObject marker = new GameObject("marker");
		// Built inactive so the trigger and symbol are fully wired before they start.
		marker.SetActive(false);
		marker.transform.position = new Vector3(10f, 0f, 10f);
		TrickZoneTrigger zone = marker.AddComponent<TrickZoneTrigger>();
		zone.symbolOuterMesh = marker.AddComponent<MeshRenderer>();
		zone.symbolOuterMesh.materials = new[] { new Material() };
		zone.finishColor = Color.red;
		TrickSymbol3D symbol = marker.AddComponent<TrickSymbol3D>();
		symbol.trickZoneTrigger = zone;
		symbol.sprite = TrickScene.Make<UISprite>("sprite", marker.transform);
		marker.SetActive(true);
		Run run = new Run();
		symbol.run = run;
		// The material whose color the test watches.
		Material outer = zone.symbolOuterMaterial;

		// Before StartCopyRun the marker stays white wherever the board is.
		board.position = new Vector3(10f, 5f, 11.5f);
		Host.RunFrames(1);
		Assert.Equal(Color.white, outer.color);
		run.StartCopyRun();
		// While copying, the marker still stays white with the board at (10, 0, 12.5).
		board.position = new Vector3(10f, 0f, 12.5f);
		Host.RunFrames(1);
		Assert.Equal(Color.white, outer.color);
		// Back at (10, 5, 11.5) while copying, the marker turns to finishColor.
		board.position = new Vector3(10f, 5f, 11.5f);
		Host.RunFrames(1);
		Assert.Equal(Color.red, outer.color);
		// Deactivating the zone restores white and hides the outer mesh.
		zone.isActive = false;
		Assert.Equal(Color.white, outer.color);
		Assert.False(zone.symbolOuterMesh.enabled);
	}
}
