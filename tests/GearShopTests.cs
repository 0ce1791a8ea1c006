/*
 * Build makes the menu scene by hand, with deck and shoe prefabs registered as assets at their
 * gear paths. The tests then drive the shops through their managers and simulated key presses.
 * They check PlayerManager's stars, purchases and selection, the shop labels, and the materials on
 * the skater's tagged meshes. Prefab materials are named after their gear path, so the name of the
 * material a renderer wears shows which deck or shoe is on. Fill and Add do the wiring a scene
 * file would; Build activates the scene only when everything is set, then calls m20.Initialize
 * before assets.Initialize.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The deck and shoe shops, the showroom and its stars wallet, and the gear on the skater.
public class GearShopTests : HostTest
{
	/// <summary>
	/// Set by Build: the M20 menu and asset manager, plus the skater's board and left shoe, whose
	/// materials show the gear worn.
	/// </summary>
	UIM20MenuManager m20;
	AssetManager assets;
	GameObject board, leftShoe;

	// Fills a component's empty fields of stand-in types (widgets, tweens, FSMs, objects) with new objects, as a scene does.
	static T Fill<T>(T c) where T : Component
	{
		// GetFields gives T's public fields, inherited ones included; any field that already holds
		// a value is left as it is.
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			// UITweener is abstract and cannot be added, so its fields get a TweenAlpha instead.
			Type t = f.FieldType == typeof(UITweener) ? typeof(TweenAlpha) : f.FieldType;
			// && binds tighter than ||, so a field is skipped when it is set, abstract, or neither
			// a GameObject nor a component type from UILabel's assembly. A UILabel field is
			// filled; a string or int field is not.
			if (f.GetValue(c) != null || t.IsAbstract || t != typeof(GameObject) && !(typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(UILabel).Assembly)) continue;
			GameObject go = new GameObject(f.Name);
			go.transform.parent = c.transform;
			// Buttons get a BoxCollider first, because the shop tests read a purchase button's
			// Collider.enabled.
			if (t == typeof(UIButton)) go.AddComponent<BoxCollider>();
			// A GameObject field gets the child itself, a Transform field gets its transform, and
			// any other field gets a new component of its type on the child.
			f.SetValue(c, t == typeof(GameObject) ? go : t == typeof(Transform) ? go.transform : (object)go.AddComponent(t));
		}
		return c;
	}

	static T Add<T>(GameObject parent, string name = null, string tag = "Untagged") where T : Component
	{
		GameObject go = new GameObject(name ?? typeof(T).Name) { tag = tag };
		go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}

	static Material Mat(string name) { return new Material { name = name }; }

	// A deck or shoe prefab at its gear path, blank but for the display item the shop and the skater read.
	static void Deck(string path, BoardBrand brand, int price)
	{
		GameObject go = new GameObject(path);
		// Built inactive, then activated only after its display item is set and it is registered
		// at its path.
		go.SetActive(false);
		BoardDisplayItem d = go.AddComponent<BoardDisplayItem>();
		d.spinTarget = d.boardTransform = go.transform;
		d.boardBrand = brand; d.boardModel = path; d.boardPrice = price;
		// The board material is named with the gear path, which is how the tests tell which deck
		// the skater wears.
		d.boardMaterial = Mat(path); d.gripMaterial = Mat("grip"); d.truckMaterial = Mat("truck"); d.wheelMaterial = Mat("wheel");
		Host.RegisterAsset(path, go);
		go.SetActive(true);
	}

	static void Shoes(string path, int price)
	{
		GameObject go = new GameObject(path);
		go.SetActive(false);
		ShoeDisplayItem s = go.AddComponent<ShoeDisplayItem>();
		s.spinTarget = go.transform;
		s.shoeBrand = ShoeBrand.dc; s.shoeModel = path; s.shoePrice = price; s.shoeMaterial = Mat(path);
		// LoadReturnLeftShoe is expected to return this "L" child.
		s.leftShoeTransform = Add<MeshFilter>(go, "L").transform;
		s.rightShoeTransform = Add<MeshFilter>(go, "R").transform;
		Host.RegisterAsset(path, go);
		go.SetActive(true);
	}

	// The menu scene: the skater's tagged gear, the managers, and the gear tab with both shops; the player's stars and
	// stored gear ("" for none) are set first.
	void Build(int stars, string deck = "Gear/Decks/Baker/0", string shoe = "Gear/Shoes/DC/A")
	{
		// Stored before any object exists, so the managers read these values when initialized; ""
		// means no stored gear.
		PlayerManager.stars = stars;
		PlayerManager.boardSelection = deck;
		PlayerManager.shoeSelection = shoe;
		Host.SetScreen(720, 1280, 320f);
		// Decks cost 10, 30 and 10, and shoes 10 and 30. With 15 stars, Zero/0 is affordable and
		// Zero/1 is not.
		Deck("Gear/Decks/Zero/0", BoardBrand.zero, 10);
		Deck("Gear/Decks/Zero/1", BoardBrand.zero, 30);
		Deck("Gear/Decks/Baker/0", BoardBrand.baker, 10);
		Shoes("Gear/Shoes/DC/A", 10);
		Shoes("Gear/Shoes/DC/B", 30);

		GameObject scene = new GameObject("scene");
		scene.SetActive(false);
		Add<DHTools>(scene);
		Add<QualityManager>(scene);
		Add<mset.Sky>(scene, "sky", "SkyBox");
		board = Add<MeshRenderer>(scene, "board", "boardMesh").gameObject;
		// Two material slots; the deck's board material is expected in slot 1, which the tests
		// read.
		board.renderer.materials = new Material[2];
		Add<MeshRenderer>(scene, "front", "frontTruckMesh");
		Add<MeshRenderer>(scene, "rear", "rearTruckMesh");
		Add<MeshRenderer>(scene, "wheel", "wheelMesh");
		foreach (string foot in new[] { "leftShoe", "rightShoe" })
		{
			GameObject worn = Add<MeshRenderer>(scene, foot, foot).gameObject;
			worn.AddComponent<MeshFilter>();
			worn.AddComponent<MeshCollider>();
			if (foot == "leftShoe") leftShoe = worn;
		}
		assets = Add<AssetManager>(scene);

		m20 = Fill(Add<UIM20MenuManager>(scene));
		m20.gearTabBalance = Fill(Add<GearTabBalance>(scene));
		// Each time the star tween finishes, the savings label's countdown moves one step.
		m20.gearTabBalance.starAlphaTweener.onFinished.Add(new EventDelegate(m20.gearTabBalance.NextCountDownStep));
		m20.deliPhoneCam.AddComponent<Camera>();
		m20.boardMenuManager = Add<BoardMenuManager>(scene);
		// Decks are browsed in brand order (Zero/0, Zero/1, then Baker/0), and browsing wraps at
		// both ends.
		m20.boardMenuManager.boardBrands = new[] { new BoardMenuManager.BoardBrands { brand = "Zero", items = 2 }, new BoardMenuManager.BoardBrands { brand = "Baker", items = 1 } };
		m20.shoeMenuManager = Add<ShoeMenuManager>(scene);
		m20.shoeMenuManager.shoeBrands = new[] { new ShoeMenuManager.ShoeBrands { brand = "DC", shoePath = new[] { "Gear/Shoes/DC/A", "Gear/Shoes/DC/B" } } };
		foreach (ItemMenu menu in new ItemMenu[] { m20.boardMenuManager, m20.shoeMenuManager })
		{
			menu.gearMenuObjectList = new List<GameObject>();
			menu.slider = Add<SpringPanel>(menu.gameObject, "slider").transform;
			menu.springPanel = menu.slider.GetComponent<SpringPanel>();
			menu.uiPanelSlider = menu.slider.gameObject.AddComponent<UIPanel>();
			menu.draggablePanel = menu.slider.gameObject.AddComponent<UIScrollView>();
			menu.gearTabBalance = m20.gearTabBalance;
			menu.UIM20MenuFSM = m20.thisFSM;
		}
		Fill(m20.boardMenuManager).boardItemUIReal = Fill(Add<BoardItemUI>(scene));
		Fill(m20.shoeMenuManager).shoeItemUIReal = Fill(Add<ShoeItemUI>(scene));

		UIManager ui = Fill(Add<UIManager>(scene));
		ui.M20Manager = m20;
		MenuHeaderTabManager tabs = ui.menuHeaderTabManager = Fill(Add<MenuHeaderTabManager>(scene));
		tabs.m20ManagerScript = m20;
		tabs.toggledTransforms = new Transform[0];
		tabs.blurTweener.onFinished.Add(new EventDelegate(tabs.TabInitFinished));
		assets.boardMenuManager = m20.boardMenuManager;
		assets.shoeMenuManager = m20.shoeMenuManager;
		scene.SetActive(true);
		m20.Initialize();
		assets.Initialize();
	}

	static void Press(KeyCode key)
	{
		Host.SetKey(key, true);
		// The key is held for two frames so that at least one Update sees it down.
		Host.RunFrames(2);
		Host.SetKey(key, false);
	}

	[Fact]
	public void DeckShopBrowsesWrapsBuysRefusesAndSelects()
	{
		Build(15);
		BoardMenuManager decks = m20.boardMenuManager;
		BoardItemUI item = decks.boardItemUIReal;
		int bought = 0;
		Action<bool> onBought = b => bought++;
		EventManager.onPurchaseBoardE += onBought;
		m20.SetShowroomStateBoard();
		UIManager.Instance.menuHeaderTabManager.CheckTab(1);
		Host.RunFrames(70);
		decks.SetHeadToBrandInt();
		UIManager.Instance.menuHeaderTabManager.ShowRoomInitFinished();
		Host.RunFrames(2);
		Assert.Contains("InitializationFinished", m20.thisFSM.Fsm.events);
		Assert.Equal("Gear/Decks/Zero/0", item.boardModel);

		// Backspace steps back, wrapping from the first deck to the last one, Baker/0. Space steps
		// forward.
		Press(KeyCode.Backspace);
		Assert.Equal("Gear/Decks/Baker/0", item.boardModel);
		// Moving the slider to x -400 must snap the shop back to Zero/0 within two frames.
		decks.slider.localPosition = new Vector3(-400f, 0f, 0f);
		Host.RunFrames(2);
		Assert.Equal("Gear/Decks/Zero/0", item.boardModel);
		Press(KeyCode.Space);
		Assert.Equal("Gear/Decks/Zero/1", item.boardModel);
		Assert.Equal(1, PlayerPrefs.GetInt("boardMenuPos"));
		// Only the deck in view is instantiated, not one object per deck.
		Assert.Single(decks.gearMenuObjectList);
		// Zero/1 costs 30 against 15 stars, so its purchase button is off and the attempt changes
		// nothing.
		Assert.False(item.boardPurchaseButton.GetComponent<Collider>().enabled);
		decks.AttemptToPurchaseCurrentObj();
		Assert.Equal(15, PlayerManager.stars);
		Assert.False(PlayerManager.IsGearPurchased("Gear/Decks/Zero/1"));

		Press(KeyCode.Backspace);
		Assert.True(item.boardPurchaseButton.GetComponent<Collider>().enabled);
		decks.AttemptToPurchaseCurrentObj();
		EventManager.onPurchaseBoardE -= onBought;
		Assert.Equal(1, bought);
		Assert.Equal(5, PlayerManager.stars);
		// Paying 10 out of 15 drops the label only to 14 at first; it reads 5 once the countdown
		// tweens have run.
		Assert.Equal("14", m20.gearTabBalance.savingsLabel.text);
		Host.RunFrames(600);
		Assert.Equal("5", m20.gearTabBalance.savingsLabel.text);
		Assert.Equal("Gear/Decks/Zero/0", PlayerManager.boardSelection);
		// Buying also selects the deck and puts it on: slot 1 of the board renderer now has
		// Zero/0's material.
		Assert.Equal("Gear/Decks/Zero/0", board.renderer.materials[1].name);
		Press(KeyCode.Space);
		Press(KeyCode.Backspace);
		// Back on Zero/0, which is now owned, purchase is hidden and play is shown.
		Assert.False(item.boardPurchaseButton.gameObject.activeSelf);
		Assert.True(item.boardPlayButton.gameObject.activeSelf);

		Press(KeyCode.Return);
		Host.RunFrames(70);
		Assert.Contains("LeaveShowroom", m20.thisFSM.Fsm.events);
		Assert.Equal("CloseMenu", UIManager.Instance.menuFSM.Fsm.lastEvent);
		// Resetting with the same data path checks that the purchase and the balance were saved.
		Host.Reset(dataPath);
		Assert.True(PlayerManager.IsGearPurchased("Gear/Decks/Zero/0"));
		Assert.Equal(5, PlayerManager.stars);
	}

	[Fact]
	public void ShoeShopBuysWhatIsAffordableAndPutsItOn()
	{
		Build(35);
		ShoeMenuManager shoes = m20.shoeMenuManager;
		ShoeItemUI item = shoes.shoeItemUIReal;
		shoes.SetHeadToBrandInt();
		Host.RunFrames(2);
		Assert.Equal("Gear/Shoes/DC/A", item.shoeModelLabel.text);
		Press(KeyCode.Backspace);
		Assert.Equal("Gear/Shoes/DC/B", item.shoeModelLabel.text);
		// DC/B costs 30 out of 35: it is bought, selected and put on, leaving 5.
		shoes.AttemptToPurchaseCurrentObj();
		Assert.Equal(5, PlayerManager.stars);
		Assert.True(PlayerManager.IsGearPurchased("Gear/Shoes/DC/B"));
		Assert.Equal("Gear/Shoes/DC/B", PlayerManager.shoeSelection);
		Assert.Equal("Gear/Shoes/DC/B", leftShoe.renderer.material.name);

		Press(KeyCode.Space);
		Assert.Equal("Gear/Shoes/DC/A", item.shoeModelLabel.text);
		// DC/A costs 10 and only 5 stars are left, so its purchase is off.
		Assert.False(item.shoePurchaseButton.GetComponent<Collider>().enabled);
		shoes.AttemptToPurchaseCurrentObj();
		Assert.Equal(5, PlayerManager.stars);
		Assert.False(PlayerManager.IsGearPurchased("Gear/Shoes/DC/A"));
		Press(KeyCode.Space);
		Assert.True(item.shoePlayButton.gameObject.activeSelf);
		shoes.SelectObjectAtCurrentPos();
		Assert.Equal("Gear/Shoes/DC/B", PlayerManager.shoeSelection);
		Assert.Equal("CloseMenu", UIManager.Instance.menuFSM.Fsm.lastEvent);
	}

	[Fact]
	public void ShowroomSwitchesAndTheWalletAddsAndRefuses()
	{
		Build(15);
		Host.RunFrames(1);
		// The showroom starts in the shoe state, entered on the first frame.
		Assert.Equal("EnterShoeShowroom", m20.thisFSM.Fsm.lastEvent);
		m20.SetShowroomStateBoard();
		m20.EnterCurrentState();
		Assert.Equal("EnterBoardShowroom", m20.thisFSM.Fsm.lastEvent);
		m20.SetShowroomStateShoe();
		m20.EnterCurrentState();
		Assert.Equal("EnterShoeShowroom", m20.thisFSM.Fsm.lastEvent);
		// The showroom box becomes the active sky and hides the skybox object; turning the skybox
		// on reverses both.
		m20.TurnOnShowroomBox();
		Assert.Same(m20.ShowroomBox, mset.Sky.activeSky);
		Assert.False(m20.SkyBox.gameObject.activeSelf);
		m20.TurnOnSkyBox();
		Assert.Same(m20.SkyBox, mset.Sky.activeSky);
		Assert.True(m20.SkyBox.gameObject.activeSelf);

		m20.AddCurrency(20);
		Assert.Equal(35, PlayerManager.stars);
		Assert.Equal("35", m20.gearTabBalance.savingsLabel.text);
		// Removing more than the balance is refused and changes nothing. Removing exactly the
		// balance succeeds and leaves 0.
		Assert.False(m20.AttemptRemoveCurrency(36));
		Assert.Equal(35, PlayerManager.stars);
		Assert.True(m20.AttemptRemoveCurrency(35));
		Assert.Equal(0, PlayerManager.stars);

		CameraFader fader = Fill(Add<CameraFader>(m20.gameObject));
		fader.screenWipe = fader.gameObject.AddComponent<ScreenWipe>();
		fader.camera1 = fader.screenWipe.gameObject.AddComponent<Camera>();
		fader.camera2 = Add<Camera>(fader.gameObject, "camera2");
		// After a fade-in, camera1 is on and camera2's object is off; a fade-out swaps them. Each
		// fade is given 70 frames.
		fader.FadeIn();
		Host.RunFrames(70);
		Assert.True(fader.camera1.enabled);
		Assert.False(fader.camera2.gameObject.activeSelf);
		fader.FadeOut();
		Host.RunFrames(70);
		Assert.True(fader.camera2.enabled);
		Assert.False(fader.camera1.gameObject.activeSelf);
	}

	[Fact]
	public void NewPlayerGetsDefaultGearBoughtAndOnAndSeedsPickTheSameGear()
	{
		// Empty selections: the player has no stored gear, so defaults are chosen, bought and put
		// on.
		Build(0, "", "");
		string deck = PlayerManager.boardSelection, shoe = PlayerManager.shoeSelection;
		Assert.Contains(deck, m20.boardMenuManager._boardPaths);
		Assert.True(PlayerManager.IsGearPurchased(deck));
		Assert.True(PlayerManager.IsGearPurchased(shoe));
		Assert.Equal(deck, board.renderer.materials[1].name);
		Assert.Equal(shoe, leftShoe.renderer.material.name);

		BoardMenuManager decks = m20.boardMenuManager;
		// The same seed string must give the same deck and the same shoe every time.
		string seeded = decks.randomBoardPathFromSeedStr("player-42");
		Assert.Equal(seeded, decks.randomBoardPathFromSeedStr("player-42"));
		Assert.Equal(m20.shoeMenuManager.randomShoePathFromSeedStr("ab"), m20.shoeMenuManager.randomShoePathFromSeedStr("ab"));
		// LoadReturnBoard returns a pivot whose first child holds the deck chosen by the seed.
		Transform pivot = assets.LoadReturnBoard("player-42");
		Assert.Equal(seeded, pivot.GetChild(0).GetComponent<BoardDisplayItem>().boardModel);
		Assert.Equal("L", assets.LoadReturnLeftShoe("player-42").name);
	}

	[Fact]
	public void StoredGearStaysAGoneDeckFallsBackAndAnIncompleteDeckIsNotPutOn()
	{
		// Gone/0 is not registered, so the stored deck falls back to one that is and marks it
		// bought. DC/B exists and stays selected, even though it was never bought.
		Build(0, "Gear/Decks/Gone/0", "Gear/Shoes/DC/B");
		string deck = PlayerManager.boardSelection;
		Assert.NotEqual("Gear/Decks/Gone/0", deck);
		Assert.True(PlayerManager.IsGearPurchased(deck));
		Assert.Equal(deck, board.renderer.materials[1].name);
		Assert.Equal("Gear/Shoes/DC/B", PlayerManager.shoeSelection);
		Assert.False(PlayerManager.IsGearPurchased("Gear/Shoes/DC/B"));
		bool loaded = false;
		// A second Initialize reports through onAssetsLoaded and keeps the fallback deck.
		assets.onAssetsLoaded = b => loaded = true;
		assets.Initialize();
		Assert.True(loaded);
		Assert.Equal(deck, PlayerManager.boardSelection);

		new GameObject("cloud").AddComponent<CloudManager>();
		GameObject bare = new GameObject("bare");
		bare.SetActive(false);
		// With a CloudManager present, loading a display item with no materials logs a RemoteLog
		// error and leaves the worn deck as it was.
		assets.LoadUpBoard(bare.AddComponent<BoardDisplayItem>());
		Assert.Contains(Host.log, l => l.StartsWith("RemoteLog: AssetManager.LoadUpStoredPlayerGear() null boardDisplayItem.gripMaterial"));
		Assert.Equal(deck, board.renderer.materials[1].name);
	}

	[Fact]
	public void LeavingTheShopClearsItsDecksAndReturningOpensAtTheLastOne()
	{
		Build(0);
		BoardMenuManager decks = m20.boardMenuManager;
		decks.SetHeadToBrandInt();
		// Two steps forward from Zero/0 reach Baker/0.
		Press(KeyCode.Space);
		Press(KeyCode.Space);
		// Deactivating the shop must clear its list and destroy its instantiated decks; one frame
		// lets the destruction happen.
		decks.gameObject.SetActive(false);
		Host.RunFrames(1);
		Assert.Empty(decks.gearMenuObjectList);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType(typeof(BoardDisplayItem)));
		decks.gameObject.SetActive(true);
		// Reopening shows Baker/0 again, the deck last viewed.
		decks.SetHeadToBrandInt();
		Assert.Equal("Gear/Decks/Baker/0", decks.boardItemUIReal.boardModel);
		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType(typeof(BoardDisplayItem)).Length);
	}
}
