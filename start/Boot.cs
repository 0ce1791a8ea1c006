// Not part of the game: does Unity's part at the game's start. It registers the scenes by name (the first scene,
// Analytics_Final, then Loading_Final, then the levels), the prefabs the boot path loads (the gear) and the
// loading-screen pictures, and builds each scene's objects with the fields its scene file would set. Art is blank:
// empty objects, blank textures, materials and meshes.
using System.Linq;
using UnityEngine;

/// <summary>
/// Open is the only public entry besides levelLoaded; every builder here is reached through the
/// scene names and assets Open hands to Host.
/// </summary>
public static class Boot
{
	public const string firstScene = "Analytics_Final";

	/// <summary>Sets a phone's portrait screen, registers the scenes and assets; the first scene loads at the end of
	/// the next frame.</summary>
	public static void Open()
	{
		// The 640×1136 size is repeated in the loading screen's blur render textures, so the two
		// stay matched only if changed together.
		Host.SetScreen(640, 1136, 326f);
		Host.RegisterScene(firstScene, BuildServicesScene);
		Host.RegisterScene("Loading_Final", BuildLoadingScene);
		foreach (string level in UIM30MenuManager.levelNames)
		{
			Host.RegisterScene(level, BuildLevel);
			// Each level also gets a blank 4×4 picture at ScreenCaptures/ plus its name, e.g.
			// ScreenCaptures/X for a level X.
			Host.RegisterAsset("ScreenCaptures/" + level, new Texture2D(4, 4));
		}
		// Each gear object is registered under its full path string.
		foreach (string path in ShoeMenuManager.shoePaths) Host.RegisterAsset(path, Gear(path, true));
		foreach (string path in BoardMenuManager.boardPaths) Host.RegisterAsset(path, Gear(path, false));
		// Called last, so every builder and asset is registered before the first scene can ask for
		// one.
		Application.LoadLevel(firstScene);
	}

	/// <summary>True once a level has loaded and its fade-out has run.</summary>
	public static bool levelLoaded
	{
		get
		{
			// GameManager.Instance is tested for null first; LoadingScreenManager.Instance is not,
			// so it must exist whenever GameManager.Instance does, as both come from the loading
			// scene.
			return GameManager.Instance != null && GameManager.Instance.sceneIsReady && !LoadingScreenManager.Instance.stillLoading
				&& !LoadingScreenManager.Instance.isLoadingNewLevel;
		}
	}

	/// <summary>
	/// A null parent makes a scene root; the default tag is Unity's built-in Untagged.
	/// </summary>
	static GameObject Node(Transform parent, string name, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Each call makes a new named child, so one name used twice gives two siblings.
	/// </summary>
	static T Add<T>(Transform parent, string name, string tag = "Untagged") where T : Component
	{
		return Node(parent, name, tag).AddComponent<T>();
	}

	/// <summary>A root built inactive, so its scripts wake once their fields are set, as a scene's do.</summary>
	static Transform Root(string name, string tag = "Untagged")
	{
		// Callers must switch the root on once its fields are set, or nothing under it ever wakes.
		GameObject go = Node(null, name, tag);
		go.SetActive(false);
		return go.transform;
	}

	/// <summary>A fade on its own widget or panel, still until played.</summary>
	static TweenAlpha Tween<T>(Transform parent, string name) where T : UIRect
	{
		// The rect is added beside the tween on the same object, where the tween's alpha finds and
		// drives it through GetComponent<UIRect>.
		TweenAlpha tween = Add<TweenAlpha>(parent, name);
		tween.gameObject.AddComponent<T>();
		tween.enabled = false;
		return tween;
	}

	static UILabel[] Labels(Transform parent, string name, int count)
	{
		// Names are the prefix plus index, e.g. Labels(t, "Label", 4) gives Label0 to Label3,
		// returned in that order so callers can pick them by index.
		return Enumerable.Range(0, count).Select(i => Add<UILabel>(parent, name + i)).ToArray();
	}

	/// <summary>
	/// Gives as many material slots as asked (the deck asks for 2) and an empty mesh through a new
	/// MeshFilter.
	/// </summary>
	static MeshRenderer Mesh(Transform parent, string name, string tag, int materials = 1)
	{
		MeshRenderer renderer = Add<MeshRenderer>(parent, name, tag);
		renderer.materials = new Material[materials];
		renderer.gameObject.AddComponent<MeshFilter>().mesh = new Mesh();
		return renderer;
	}

	/// <summary>A blank shoe pair or deck carrying its display item.</summary>
	static GameObject Gear(string path, bool isShoe)
	{
		// Named after the path's last segment, e.g. a path a/b/c gives an object called c.
		GameObject go = new GameObject(path.Split('/').Last());
		go.SetActive(false);
		if (isShoe)
		{
			ShoeDisplayItem shoe = go.AddComponent<ShoeDisplayItem>();
			shoe.spinTarget = go.transform;
			shoe.shoeMaterial = new Material();
			shoe.leftShoeTransform = Mesh(go.transform, "LeftShoe", "Untagged").transform;
			shoe.rightShoeTransform = Mesh(go.transform, "RightShoe", "Untagged").transform;
		}
		else
		{
			BoardDisplayItem deck = go.AddComponent<BoardDisplayItem>();
			// spinTarget and boardTransform are one Board node with no mesh, whereas a shoe pair's
			// spinTarget is its root.
			deck.spinTarget = deck.boardTransform = Node(go.transform, "Board").transform;
			deck.boardMaterial = new Material();
			deck.gripMaterial = new Material();
			deck.wheelMaterial = new Material();
			deck.truckMaterial = new Material();
		}
		// Whatever Host.MakePrefab returns is switched on, and go itself goes back to Open to be
		// registered under its path.
		Host.MakePrefab(go).SetActive(true);
		return go;
	}

	/// <summary>A level: its geometry is art; the boot path finds its ambient sounds and sky.</summary>
	static void BuildLevel()
	{
		// The root takes the name of the level being loaded, which lets this one builder serve
		// every level Open registers.
		GameObject level = new GameObject(Application.loadedLevelName);
		// The filter sits on a Filter child one level below the tagged AmbientSounds node.
		Add<AudioLowPassFilter>(Node(level.transform, "AmbientSounds", "AmbientSounds").transform, "Filter");
		Add<mset.Sky>(level.transform, "SkyBox", "SkyBox");
	}

	/// <summary>The app's first scene: the services start (blank keys), then it goes on to the loading scene.</summary>
	static void BuildServicesScene()
	{
		// This root is active from the start, so Unity wakes each script as it is added; none has
		// fields to set.
		GameObject services = new GameObject("Services");
		services.AddComponent<StartUp>();
		services.AddComponent<FlurryInit>();
		services.AddComponent<MixPanelInitialiser>();
		services.AddComponent<FirstSceneLoader>();
	}

	/// <summary>The loading screen (with its first-launch intro) and cloud, the dispatcher, the skater
	/// ("PlayerController") and the managers with the UI ("SceneComponents"); each root is kept across level loads by
	/// its own scripts.</summary>
	static void BuildLoadingScene()
	{
		// Every field of the loading screen is filled before its root is switched on below, so
		// LoadingScreenManager's Awake sees them.
		Transform loading = Root("LoadingScreen");
		LoadingScreenManager loadingScreen = loading.gameObject.AddComponent<LoadingScreenManager>();
		loading.gameObject.AddComponent<CloudManager>();
		loading.gameObject.AddComponent<LoadingScreenAspectRatio>();
		// LoadingPercentage0 to 2 fill the level fields (plain, 3_2, 4_3), 3 to 5 the skater
		// banner's in the same order.
		UILabel[] percentages = Labels(loading, "LoadingPercentage", 6);
		loadingScreen.levelLoadingPercentage = percentages[0];
		loadingScreen.levelLoadingPercentage3_2 = percentages[1];
		loadingScreen.levelLoadingPercentage4_3 = percentages[2];
		loadingScreen.skaterBannerLoadingPercentage = percentages[3];
		loadingScreen.skaterBannerLoadingPercentage3_2 = percentages[4];
		loadingScreen.skaterBannerLoadingPercentage4_3 = percentages[5];
		// Both blur targets match the 640×1136 screen Open sets; the third argument 0 means no
		// depth buffer.
		loadingScreen.blurRenderTex = new RenderTexture(640, 1136, 0);
		loadingScreen.blurUnderlayRenderTex = new RenderTexture(640, 1136, 0);
		loadingScreen.blurSourceTexture16_9 = Add<UITexture>(loading, "BlurSource16_9");
		loadingScreen.blurSourceTexture3_2 = Add<UITexture>(loading, "BlurSource3_2");
		loadingScreen.blurSourceTexture4_3 = Add<UITexture>(loading, "BlurSource4_3");
		loadingScreen.blurEffectsCamera = Add<Camera>(loading, "BlurEffectsCamera").gameObject;
		loadingScreen.blurEffectsCamera.AddComponent<BlurEffect2>();
		loadingScreen.blurEffectsCamera.AddComponent<BlurEffect2>();
		loadingScreen.skaterBannerCamera = Add<BlurEffect2>(loading, "SkaterBannerCamera");
		loadingScreen.skaterBanner = Add<UIPanel>(loading, "SkaterBanner");
		loadingScreen.levelBlurSource = Add<UIPanel>(loading, "LevelBlurSource");
		loadingScreen.skateBannedBlurTweenAlpha = Tween<UIPanel>(loading, "SkaterBannerBlur");
		loadingScreen.loadingPercentageTweenAlpha = Tween<UIPanel>(loading, "PercentageFade");
		loadingScreen.levelBlurTweenAlpha = Tween<UIPanel>(loading, "LevelBlur");
		loading.gameObject.SetActive(true);

		// The dispatcher has no fields to set, so its root is switched on as soon as the component
		// is in place.
		Root("Dispatcher").gameObject.AddComponent<Dispatcher>().gameObject.SetActive(true);

		// The player is built first because GameManager below finds its Skater and Skateboard
		// children by name.
		Transform player = BuildPlayer();
		Transform components = Root("SceneComponents", "SceneComponents");
		HouseKeeping houseKeeping = components.gameObject.AddComponent<HouseKeeping>();
		houseKeeping.timeScale = 1f;
		houseKeeping.frameRate = 60;
		houseKeeping.blurBackgrounds = new UITexture[0];
		houseKeeping.trickTutAnimationsCharObj = Node(components, "TrickTutAnimationsChar").transform;
		houseKeeping.trickTutAnimationsCamObj = Node(components, "TrickTutAnimationsCam").transform;
		houseKeeping.stackedAnim = Node(components, "StackedAnim").transform;
		// These five go straight onto the SceneComponents root, which is how BuildTrickLists later
		// finds the TrickManager with GetComponent.
		foreach (System.Type manager in new[] { typeof(DHTools), typeof(QualityManager), typeof(PlayerPrefsManager), typeof(RunManager), typeof(TrickManager) })
			components.gameObject.AddComponent(manager);
		Add<AchievementManager>(components, "AchievementManager").challengeBasedAchievements = new AchievementManager.ChallengeBasedAchievement[0];
		// Transform.Find matches the child names BuildPlayer gives; renaming Skater or Skateboard
		// there makes Find return null and this line throw.
		components.gameObject.AddComponent<GameManager>().characterComponents = new[] { player.Find("Skater").gameObject, player.Find("Skateboard").gameObject };

		AudioManager audio = Add<AudioManager>(components, "AudioManager");
		MusicPlayer music = Add<MusicPlayer>(audio.transform, "Music");
		music.musicSource = music.gameObject.AddComponent<AudioSource>();
		music.tracks = new[] { new AudioClip() };
		audio.lowPassFilterMusic = music.gameObject.AddComponent<AudioLowPassFilter>();
		audio.filterFloor = 500f;

		// BuildUI must come before the AssetManager below, which takes its shoe and board menu
		// managers from the M20Manager that BuildUI makes.
		UIManager ui = BuildUI(components, houseKeeping);
		BuildTrickLists(components.GetComponent<TrickManager>());

		AssetManager assets = Add<AssetManager>(components, "AssetManager");
		assets.stockLeftShoeColliderMesh = new Mesh();
		assets.stockRightShoeColliderMesh = new Mesh();
		assets.shoeMenuManager = ui.M20Manager.shoeMenuManager;
		assets.boardMenuManager = ui.M20Manager.boardMenuManager;

		// The player root wakes before the components root, so the player's scripts have run Awake
		// when the managers wake.
		player.gameObject.SetActive(true);
		components.gameObject.SetActive(true);
	}

	/// <summary>
	/// Builds the inactive PlayerController root: camera, a Skateboard of deck, two trucks and four
	/// wheels, and a Skater with two shoe colliders.
	/// </summary>
	static Transform BuildPlayer()
	{
		Transform root = Root("PlayerController", "PlayerController");
		PlayerController player = root.gameObject.AddComponent<PlayerController>();
		player.mainCamera = Add<Camera>(root, "Main Camera", "MainCamera");
		player.mainCamera.gameObject.AddComponent<AudioLowPassFilter>();
		player.mainCameraTransform = player.mainCamera.transform;
		player.trickTutAnimationsCharNode = Node(root, "TrickTutAnimationsCharNode").transform;
		player.trickTutAnimationsCamNode = Node(root, "TrickTutAnimationsCamNode").transform;
		Transform board = player.boardTransform = Node(root, "Skateboard").transform;
		// The deck alone has two material slots; all four wheels share the wheelMesh tag.
		Mesh(board, "Deck", "boardMesh", 2);
		Mesh(board, "FrontTruck", "frontTruckMesh");
		Mesh(board, "RearTruck", "rearTruckMesh");
		for (int i = 0; i < 4; i++) Mesh(board, "Wheel" + i, "wheelMesh");
		DeckSounds sounds = board.gameObject.AddComponent<DeckSounds>();
		sounds.rollingSound = board.gameObject.AddComponent<AudioSource>();
		Transform skater = Node(root, "Skater").transform;
		foreach (string shoe in new[] { "leftShoe", "rightShoe" }) Mesh(skater, shoe, shoe).gameObject.AddComponent<MeshCollider>();
		return root;
	}

	/// <summary>The UI root: the loading overlay, underlay and percentage, the play labels and the menu's five
	/// pages (player with challenges, gear, spots, games, runs), of which the first is shown.</summary>
	static UIManager BuildUI(Transform components, HouseKeeping houseKeeping)
	{
		// The UI Root is a child of SceneComponents, so it wakes only when BuildLoadingScene
		// switches that root on.
		Transform root = Add<UIRoot>(components, "UI Root").transform;
		UIManager ui = root.gameObject.AddComponent<UIManager>();
		ui.uiRoot = root;
		ui.uiCameraCamera = Add<Camera>(root, "UICamera");
		ui.uiCameraCamera.gameObject.AddComponent<UICamera>();
		ui.blurPanel = Add<UIPanel>(root, "BlurPanel");
		ui.loadingOverlayAlphaTween = Tween<UIPanel>(root, "LoadingOverlay");
		ui.loadingOverlayTargetTex = Add<UITexture>(ui.loadingOverlayAlphaTween.transform, "Blur");
		ui.loadingUnderlayAlphaTween = Tween<UIPanel>(root, "LoadingUnderlay");
		ui.loadingUnderlayTargetTex = Add<UITexture>(ui.loadingUnderlayAlphaTween.transform, "Blur");
		ui.loadingUnderlaySourceTex = Add<UITexture>(ui.loadingUnderlayAlphaTween.transform, "LevelPicture");
		ui.underlayBlurCamera = Add<Camera>(ui.loadingUnderlayAlphaTween.transform, "BlurCamera");
		ui.loadingTextAlphaTween = Tween<UIPanel>(root, "LoadingText");
		ui.loadingPercentageLabel = Add<UILabel>(ui.loadingTextAlphaTween.transform, "Percentage");
		ui.displayLabels = Labels(root, "Display", 3);
		ui.runBrowserDisplayLabels = Labels(root, "RunBrowserDisplay", 3);
		ui.starsLabel = Add<UILabel>(root, "Stars");
		ui.playerDetailsHeader = Add<PlayerDetailsHeader>(root, "PlayerDetails");
		ui.playerDetailsHeader.playerDetails = ui.playerDetailsHeader.gameObject.AddComponent<UILabel>();

		Transform menu = Node(root, "Menu").transform;
		ui.menuFSM = menu.gameObject.AddComponent<PlayMakerFSM>();
		MenuHeaderTabManager tabs = ui.menuHeaderTabManager = menu.gameObject.AddComponent<MenuHeaderTabManager>();
		tabs.blurTweener = Tween<UITexture>(menu, "TabBlur");
		// onFinished calls TabInitFinished on the tab manager by name, through reflection when the
		// fade ends, so renaming that method only fails at that moment.
		tabs.blurTweener.onFinished.Add(new EventDelegate(tabs, "TabInitFinished"));
		tabs.blurBackground = Node(menu, "BlurBackground").transform;
		GameObject[] pages = Enumerable.Range(0, 5).Select(i => Node(menu, "Page" + i)).ToArray();
		// Page0 stays on and Page1 to Page4 are switched off, matching tab 0, which is set on
		// below.
		for (int i = 1; i < pages.Length; i++) pages[i].SetActive(false);
		tabs.toggledTransforms = pages.Select(p => p.transform).ToArray();
		tabs.uiToggleTabs = Enumerable.Range(0, 5).Select(i => Add<UIToggle>(menu, "Tab" + i)).ToArray();
		// All five toggles share group 1, so setting one clears the others; group is set before
		// tab 0's value because the setter reads it.
		foreach (UIToggle toggle in tabs.uiToggleTabs) toggle.group = 1;
		tabs.uiToggleTabs[0].value = true;
		// HouseKeeping gets the page array, one false saved-state flag per page, and Menu as the
		// only object turned off for scene init.
		houseKeeping.menuToggleContent = pages;
		houseKeeping.savedMenuToggleContentStates = new bool[pages.Length];
		houseKeeping.thingsToTurnOffForSceneInit = new[] { menu.gameObject };
		houseKeeping.thingsToTurnOnForSceneInit = new GameObject[0];

		// Pages map in order: Page0 challenges, Page1 gear, Page2 spots, Page3 games.
		ui.M12Manager = BuildChallenges(pages[0].transform, components);
		ui.M20Manager = tabs.m20ManagerScript = BuildGear(pages[1].transform);
		ui.M30Manager = Add<UIM30MenuManager>(pages[2].transform, "Spots");
		ui.M30Manager.table = ui.M30Manager.gameObject.AddComponent<UITable>();
		// One LevelPanel per name in levelNames, in that order; Spot reads levelNameDict[level]
		// for the title, so every level name needs an entry there.
		ui.M30Manager.levelPanels = UIM30MenuManager.levelNames.Select(level => Spot(ui.M30Manager.transform, level)).ToArray();
		ui.M30Manager.lockedPanelSeparator = Node(ui.M30Manager.transform, "LockedSeparator");
		ui.M30Manager.lockedSeparatorCounterLabel = Add<UILabel>(ui.M30Manager.lockedPanelSeparator.transform, "Locked");
		ui.M30Manager.unLockedSeparatorCounterLabel = Add<UILabel>(ui.M30Manager.transform, "Playable");
		ui.M40Manager = Add<UIM40Manager>(pages[3].transform, "Games");
		ui.M40Manager.table = ui.M40Manager.gameObject.AddComponent<UITable>();
		return ui;
	}

	/// <summary>The challenges page: its skills category holds the tutorial's steps, its challenges category the
	/// saved-run challenge.</summary>
	static ChallengesManager BuildChallenges(Transform page, Transform components)
	{
		ChallengesManager challenges = Add<ChallengesManager>(page, "Challenges");
		challenges.table = challenges.gameObject.AddComponent<UITable>();
		challenges.challengesPanels = new System.Collections.Generic.List<ChallengesPanel>();
		challenges.playerScreenChallengesCompleteLabel = Add<UILabel>(page, "ChallengesComplete");
		challenges.challengesCompleteLabel = Add<UILabel>(challenges.transform, "Complete");
		ChallengeCategory skills = Add<ChallengeCategory>(challenges.transform, "Skills");
		skills.gameObject.AddComponent<UITable>();
		// The tutorial's three steps in order, pushOff, brake, turn45Deg; the same array serves as
		// the Skills category's panels and as TutorialManager's tutorialPanels.
		SkillsPanel[] steps = new[] { ChallengeEvent.pushOff, ChallengeEvent.brake, ChallengeEvent.turn45Deg }.Select(e => TutorialStep(skills.transform, e)).ToArray();
		skills.panels = steps;
		ChallengeCategory daily = Add<ChallengeCategory>(challenges.transform, "Challenges");
		daily.gameObject.AddComponent<UITable>();
		ChallengesPanel saveRun = Challenge<ChallengesPanel>(daily.transform, ChallengeEvent.saveRun, 15);
		saveRun.activityFeedItemOnComplete = true;
		saveRun.completionByline = "Save a run";
		daily.panels = new[] { saveRun };
		challenges.challengeCategories = new[] { skills, daily };
		// TutorialManager lives on the components root, while its skip button is on the challenges
		// page.
		TutorialManager tutorial = Add<TutorialManager>(components, "TutorialManager");
		tutorial.skipTutorialButton = Node(page, "SkipTutorialButton");
		tutorial.tutorialPanels = steps;
		return challenges;
	}

	/// <summary>
	/// The panel is named after the event, e.g. ChallengeEvent.saveRun gives a child called
	/// saveRun, with Completed and NotCompleted nodes and a Reward label under it.
	/// </summary>
	static T Challenge<T>(Transform parent, ChallengeEvent challengeEvent, int reward) where T : ChallengesPanel
	{
		T panel = Add<T>(parent, challengeEvent.ToString());
		panel.challengeEvent = challengeEvent;
		panel.completionReward = reward;
		panel.completedUI = Node(panel.transform, "Completed");
		panel.notCompletedUI = Node(panel.transform, "NotCompleted");
		panel.completionRewardLabel = Add<UILabel>(panel.transform, "Reward");
		return panel;
	}

	static SkillsPanel TutorialStep(Transform parent, ChallengeEvent step)
	{
		SkillsPanel panel = Challenge<SkillsPanel>(parent, step, 5);
		panel.action = RunEvent.PlayerAction.skill;
		// An enum joined to a string gives its name, e.g. Tutorial.brake for ChallengeEvent.brake.
		panel.instructionsMessage = "Tutorial." + step;
		panel.dots = Enumerable.Range(0, 3).Select(i => Add<UISprite>(panel.transform, "Dot" + i)).ToArray();
		panel.tutorialAnimations = new GameObject[0];
		return panel;
	}

	/// <summary>The gear page: the balance and the deck and shoe menus with every brand of the gear lists.</summary>
	static UIM20MenuManager BuildGear(Transform page)
	{
		UIM20MenuManager gear = Add<UIM20MenuManager>(page, "Gear");
		gear.thisFSM = gear.gameObject.AddComponent<PlayMakerFSM>();
		GearTabBalance balance = gear.gearTabBalance = Add<GearTabBalance>(gear.transform, "Balance");
		balance.gearMenuManager = gear;
		balance.savingsLabel = Add<UILabel>(balance.transform, "Savings");
		balance.starAlphaTweener = Tween<UILabel>(balance.transform, "Star");
		balance.savingsAlphaTweener = Tween<UILabel>(balance.transform, "SavingsFade");
		gear.boardMenuManager = Add<BoardMenuManager>(gear.transform, "Decks");
		// Brands are the third path segment, grouped in order of first appearance; e.g. paths
		// a/b/X/1 and a/b/X/2 make one brand X with items 2. Every path needs at least three
		// segments.
		gear.boardMenuManager.boardBrands = BoardMenuManager.boardPaths.GroupBy(p => p.Split('/')[2])
			.Select(g => new BoardMenuManager.BoardBrands { brand = g.Key, items = g.Count() }).ToArray();
		gear.shoeMenuManager = Add<ShoeMenuManager>(gear.transform, "Shoes");
		// Shoes group the same way but keep each brand's full paths instead of a count.
		gear.shoeMenuManager.shoeBrands = ShoeMenuManager.shoePaths.GroupBy(p => p.Split('/')[2])
			.Select(g => new ShoeMenuManager.ShoeBrands { brand = g.Key, shoePath = g.ToArray() }).ToArray();
		// Both menus are ItemMenus, so one loop gives each the gear manager, the shared balance
		// and an empty object list.
		foreach (ItemMenu menu in new ItemMenu[] { gear.boardMenuManager, gear.shoeMenuManager })
		{
			menu.gearMenuManager = gear;
			menu.gearTabBalance = balance;
			menu.gearMenuObjectList = new System.Collections.Generic.List<GameObject>();
		}
		return gear;
	}

	/// <summary>A spot on the spots page, with its button that loads the level.</summary>
	static LevelPanel Spot(Transform parent, string level)
	{
		LevelPanel panel = Add<LevelPanel>(parent, level);
		Transform t = panel.transform;
		panel.levelName = level;
		panel.totalRunsToStore = 5;
		panel.totalRunsToCopy = 10;
		panel.buttonLoadLevel = Add<UIButtonLoadLevel>(t, "Button");
		panel.buttonLoadLevel.levelPanel = panel;
		panel.objectivesUI = Enumerable.Range(0, 4).Select(i => Node(t, "Objective" + i)).ToArray();
		panel.lockedItems = new[] { Node(t, "Locked") };
		panel.unlockedItems = new[] { Node(t, "Unlocked") };
		panel.comingSoonTextObject = Node(t, "ComingSoon");
		// Label0 to Label3 become runs-to-store, runs-to-copy, title and byline in that order;
		// only the title's text is set here.
		UILabel[] labels = Labels(t, "Label", 4);
		panel.runsToStoreLabel = labels[0];
		panel.runsToCopyLabel = labels[1];
		panel.spotTitle = labels[2];
		panel.spotByline = labels[3];
		panel.spotTitle.text = UIM30MenuManager.levelNameDict[level];
		return panel;
	}

	/// <summary>The play and run-browser trick lists: seven icon slots each, icons made from one blank prefab.</summary>
	static void BuildTrickLists(TrickManager trickManager)
	{
		UIAtlas atlas = Add<UIAtlas>(trickManager.transform, "TrickAtlas");
		// The atlas holds only these three entries, with zero size; looking up any other name
		// through GetSprite gives null.
		foreach (string sprite in new[] { "Plain-Board", "Shuv", "Shuv-Flip" }) atlas.spriteList.Add(new UISpriteData { name = sprite });
		// The icon template is built inactive and registered through Host.MakePrefab; both lists
		// take icon as their prefab.
		GameObject icon = new GameObject("TrickIcon");
		icon.SetActive(false);
		icon.AddComponent<PlayMakerFSM>();
		TrickSymbol symbol = icon.AddComponent<TrickSymbol>();
		symbol.spriteWidget = Add<UISprite>(icon.transform, "Sprite");
		symbol.spriteWidget.atlas = atlas;
		symbol.sprite = symbol.spriteWidget.transform;
		symbol.bodyRotSprite = Add<UISprite>(icon.transform, "BodyRot");
		Host.MakePrefab(icon).SetActive(true);
		TrickListManager[] lists = new[] { TrickListManager.TrickListType.gamePlay, TrickListManager.TrickListType.runBrowser }.Select(type =>
		{
			TrickListManager list = Add<TrickListManager>(trickManager.transform, type + "TrickList");
			list.gameObject.AddComponent<PlayMakerFSM>();
			list.trickListType = type;
			list.thisOneSetsTheGlobalVars = type == TrickListManager.TrickListType.gamePlay;
			list.atlas = atlas;
			list.trickIconFSMPrefab = icon;
			list.trickLabelFSM = Add<PlayMakerFSM>(list.transform, "TrickLabel");
			list.slotPosArray = Enumerable.Range(0, 7).Select(i => Node(list.transform, "Slot" + i).transform).ToArray();
			// Slots sit 60 apart on x: Slot0 at 0, Slot3 at 180, Slot6 at 360.
			for (int i = 0; i < 7; i++) list.slotPosArray[i].localPosition = new Vector3(60f * i, 0f, 0f);
			return list;
		}).ToArray();
		// lists follows the order of the type array, so index 0 is gamePlay and 1 runBrowser.
		trickManager.gamePlayTrickListManager = lists[0];
		trickManager.runBrowserTrickListManager = lists[1];
	}
}
