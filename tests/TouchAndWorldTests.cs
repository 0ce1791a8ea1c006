/*
 * Drives the game's touch, replay, slider, screen and world components through the test host,
 * which sets touches, screen size and frame time and steps frames on demand. Each test builds its
 * own scene from bare GameObjects and wires the fields the components read. It then runs frames
 * and checks events, positions and values against hand-worked numbers. The touch tests share the
 * list of event names in seen, which the handlers TouchScene attaches to Gesture3D's static events
 * fill. Dispose clears those static events, so no handler outlives its test and writes into
 * another test's list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Touch controls, touch record and replay, body-spin slider, screen and device, world helpers.
public class TouchAndWorldTests : HostTest
{
	/// <summary>
	/// Event names in arrival order, such as "board down 0". Tests compare the whole list, so order
	/// matters and a repeated event shows up as an extra entry.
	/// </summary>
	readonly List<string> seen = new List<string>();

	/// <summary>
	/// The Gesture3D handlers are static fields, so they would survive into the next test. They are
	/// cleared before base.Dispose runs.
	/// </summary>
	public override void Dispose()
	{
		Gesture3D.onTouchDownE = Gesture3D.onTouchUpE = Gesture3D.onBoardPlaneDownE = Gesture3D.onBoardPlaneHoldE =
			Gesture3D.onBoardPlaneUpE = Gesture3D.onGroundPlaneDownE = Gesture3D.onGroundPlaneUpE = null;
		base.Dispose();
	}

	/// <summary>
	/// Builds a touch for Host.SetTouches. Its position is in screen pixels, with the origin at the
	/// bottom left as usual for Unity touches.
	/// </summary>
	static Touch T(int id, float x, float y, TouchPhase phase)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	/// <summary>
	/// Makes a box collider on the given layer for the touch rays to hit. A box 0.1 deep centred at
	/// z 5 has its near face at 4.95.
	/// </summary>
	static GameObject Box(string name, int layer, Vector3 pos, Vector3 size)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = pos;
		go.AddComponent<BoxCollider>().size = size;
		return go;
	}

	// The main camera at the origin looks along +z (PlayerController.mainCamera); the three touch detectors; a board
	// plane (layer 10) 5 ahead covering only the middle of the screen.
	void TouchScene()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		PlayerController pc = new GameObject("Player").AddComponent<PlayerController>();
		pc.mainCamera = cam.AddComponent<Camera>();
		pc.mainCameraTransform = cam.transform;
		GameObject input = new GameObject("Input");
		input.AddComponent<BasicTouchDetectorFenretec>();
		input.AddComponent<InputTouch3Ds>();
		input.AddComponent<BasicTouch3DDetector>();
		// Only 2 by 2 at distance 5, so a ray through the screen middle (640, 360) hits it while
		// one through (20, 20) passes beside it.
		Box("BoardPlane", 10, new Vector3(0, 0, 5), new Vector3(2, 2, 0.1f));
		// Every handler appends "<kind> <direction> <fingerId>" to seen, so the assertions read as
		// an event log.
		Gesture3D.onTouchDownE = t => seen.Add("touch down " + t.fingerId);
		Gesture3D.onTouchUpE = t => seen.Add("touch up " + t.fingerId);
		Gesture3D.onBoardPlaneDownE = t => seen.Add("board down " + t.fingerId);
		Gesture3D.onBoardPlaneHoldE = t => seen.Add("board hold " + t.fingerId);
		Gesture3D.onBoardPlaneUpE = t => seen.Add("board up " + t.fingerId);
	}

	[Fact]
	public void TouchOverTheBoardPlaneRaisesItsDownHoldAndUp()
	{
		TouchScene();
		float holdZ = 0;
		// Added after TouchScene's handler, so both run on each hold; it records where the board
		// ray struck, which is the near face at 5 - 0.05 = 4.95.
		Gesture3D.onBoardPlaneHoldE += t => holdZ = t.GetLayerTouchPos(Touch3D.Layers.boardPlane).z;
		// The same Began touch is fed for three frames: the first raises both downs and the next
		// two each raise one board hold.
		Host.SetTouches(T(0, 640, 360, TouchPhase.Began));
		Host.RunFrames(3);
		Host.SetTouches(T(0, 640, 360, TouchPhase.Ended));
		Host.RunFrame();

		// Board events wrap the plain touch events, with board down before touch down and board up
		// after touch up.
		Assert.Equal(new[] { "board down 0", "touch down 0", "board hold 0", "board hold 0", "touch up 0", "board up 0" }, seen);
		Assert.Equal(4.95f, holdZ, 3);
		// Once released, the finger leaves no Touch3D behind.
		Assert.Empty(InputTouch3Ds.Instance.touches3D);

		seen.Clear();
		// A corner touch misses the board, so only the plain touch events fire.
		Host.SetTouches(T(1, 20, 20, TouchPhase.Began));
		Host.RunFrames(2);
		Host.SetTouches(T(1, 20, 20, TouchPhase.Ended));
		Host.RunFrame();
		Assert.Equal(new[] { "touch down 1", "touch up 1" }, seen);
	}

	[Fact]
	public void MissedPhasesStillPairEachDownWithAnUpAndEachLayerIsTrackedOnItsOwn()
	{
		TouchScene();
		// The ground box sits at z 6, behind the board, and is wide enough to lie under both (640,
		// 360) and (1200, 360). Finger 2 still gets a ground down though the board is nearer,
		// because each layer is tested on its own.
		Box("Ground", 9, new Vector3(3, 0, 6), new Vector3(10, 10, 0.1f));
		Gesture3D.onGroundPlaneDownE = t => seen.Add("ground down " + t.fingerId);
		Gesture3D.onGroundPlaneUpE = t => seen.Add("ground up " + t.fingerId);

		// Never seen Began: down then hold in the same frame. Gone without Ended: still released.
		Host.SetTouches(T(2, 640, 360, TouchPhase.Moved), T(3, 1200, 360, TouchPhase.Stationary));
		Host.RunFrame();
		Assert.Equal(2, InputTouch3Ds.Instance.touchCount);
		// With exactly two fingers down, GetOtherTouch on the first returns the second.
		Assert.Same(InputTouch3Ds.Instance.touches3D[1], InputTouch3Ds.Instance.GetOtherTouch(InputTouch3Ds.Instance.touches3D[0]));
		// Finger 2 starts mid-gesture as Moved, so its down and its first hold both fall in this
		// one frame. Finger 3 at (1200, 360) is off the board, so it gets only ground and touch
		// downs.
		Assert.Equal(new[] { "ground down 2", "board down 2", "touch down 2", "ground down 3", "touch down 3", "board hold 2" }, seen);

		seen.Clear();
		// Finger 2 is simply left out, with no Ended phase. Finger 3 stays Stationary and raises
		// nothing.
		Host.SetTouches(T(3, 1200, 360, TouchPhase.Stationary));
		Host.RunFrame();
		// The vanished finger is still released, with touch up first, then ground, then board.
		Assert.Equal(new[] { "touch up 2", "ground up 2", "board up 2" }, seen);

		// A disabled InputTouch3Ds hears nothing.
		seen.Clear();
		// With the component disabled, the whole Began, hold and release cycle below raises no
		// event.
		InputTouch3Ds.Instance.enabled = false;
		Host.SetTouches(T(4, 640, 360, TouchPhase.Began));
		Host.RunFrames(2);
		// An empty call means no fingers are down.
		Host.SetTouches();
		Host.RunFrame();
		Assert.Empty(seen);
	}

	// The UI camera is orthographic and screen-sized, so a marker's world point is its screen point less the screen's middle.
	TouchRecorder RecorderScene()
	{
		TouchScene();
		GameObject ui = new GameObject("UI");
		UIManager uim = ui.AddComponent<UIManager>();
		Camera uiCam = new GameObject("UICamera").AddComponent<Camera>();
		uiCam.orthographic = true;
		// Half the screen height as orthographic size makes one world unit equal one pixel. That
		// is why AssertMarker can simply subtract half the screen.
		uiCam.orthographicSize = Screen.height / 2;
		uim.uiCameraCamera = uiCam;
		// Two markers and two materials, one per followed finger: index 0 for the first finger,
		// index 1 for the second.
		uim.replayTouches = new[] { new GameObject("Touch1").transform, new GameObject("Touch2").transform };
		uim.replayTouchMats = new[] { new Material(), new Material() };
		// 0.8 is the alpha the replay tests expect on a replayed marker, while a live marker shows
		// at full alpha.
		uim.touchRecorderAlpha = 0.8f;
		uim.touchRecorderAlphaThresh = 0.4f;
		TouchRecorder rec = ui.AddComponent<TouchRecorder>();
		rec.touchesCrumbs = new List<TouchRecorder.TouchesCrumb>();
		return rec;
	}

	/// <summary>
	/// Checks a marker's world position against the screen point it should mark, and the alpha of
	/// its _TintColor.
	/// </summary>
	static void AssertMarker(int i, float x, float y, float alpha)
	{
		Vector3 p = UIManager.Instance.replayTouches[i].position;
		// Screen.width / 2 is integer division. It is exact for the even sizes used here.
		Assert.Equal(x - Screen.width / 2, p.x, 2);
		Assert.Equal(y - Screen.height / 2, p.y, 2);
		Assert.Equal(alpha, UIManager.Instance.replayTouchMats[i].GetColor("_TintColor").a, 3);
	}

	[Fact]
	public void RecordedCrumbsReplayTheMarkersWhereTheFingersWere()
	{
		// A 750 by 1334 screen. The next test shows crumbs are stored in 750 by 1334 units, so
		// here recorded and replayed points match one to one.
		Host.SetScreen(750, 1334, 326);
		TouchRecorder rec = RecorderScene();
		rec.StartRecording();
		Host.SetTouches(T(0, 375, 667, TouchPhase.Began));
		Host.RunFrame();
		// A live finger's marker sits under it at full alpha, while the unused second marker is
		// hidden at alpha 0.
		AssertMarker(0, 375, 667, 1);
		Assert.Equal(0f, UIManager.Instance.replayTouchMats[1].GetColor("_TintColor").a);
		rec.StoreCrumbAtTime(0);
		Host.SetTouches(T(0, 187.5f, 333.5f, TouchPhase.Moved), T(1, 562.5f, 1000.5f, TouchPhase.Began));
		Host.RunFrame();
		AssertMarker(1, 562.5f, 1000.5f, 1);
		rec.StoreCrumbAtTime(1);
		rec.StopRecording();
		Assert.Equal(2, rec.crumbsCount);
		Assert.Equal(3, rec.touchesCrumbs[1].touchesDown);

		Host.SetTouches();
		Host.RunFrame();
		// Each frame now advances playback by half a second, which is halfway between the crumbs
		// at times 0 and 1.
		Host.frameSeconds = 0.5f;
		rec.PlayReplay();
		// At time 0 the first marker sits on the first crumb at replay alpha 0.8. The second
		// marker has no finger yet, so it sits at screen (0, 0), hidden.
		AssertMarker(0, 375, 667, 0.8f);
		AssertMarker(1, 0, 0, 0);
		Host.RunFrame();
		// At 0.5 s each marker is midway: (375 + 187.5) / 2 = 281.25 and (667 + 333.5) / 2 =
		// 500.25. The second marker slides from (0, 0) toward (562.5, 1000.5) and lands on the
		// same point.
		AssertMarker(0, 281.25f, 500.25f, 0.8f);
		AssertMarker(1, 281.25f, 500.25f, 0.8f);
		Host.RunFrame();
		// At time 1 both markers sit exactly on the last crumb.
		AssertMarker(0, 187.5f, 333.5f, 0.8f);
		AssertMarker(1, 562.5f, 1000.5f, 0.8f);
	}

	[Fact]
	public void ReplayScalesToTheScreenSkipsOtherFingersAndLoops()
	{
		// No SetScreen here, so this runs on the host's default screen, whose middle is the touch
		// at (640, 360).
		TouchRecorder rec = RecorderScene();
		rec.StartRecording();
		// Finger 5 comes down beside finger 0, yet the crumb keeps no second position for it.
		Host.SetTouches(T(0, 640, 360, TouchPhase.Began), T(5, 100, 100, TouchPhase.Began));
		Host.RunFrame();
		AssertMarker(0, 640, 360, 1);
		rec.StoreCrumbAtTime(0);
		Host.SetTouches(T(0, 1280, 720, TouchPhase.Moved));
		Host.RunFrame();
		rec.StoreCrumbAtTime(1);
		rec.StopRecording();
		// Crumbs are stored scaled to 750 by 1334 from this 1280 by 720 screen: 640 × 750 / 1280 =
		// 375 and 360 × 1334 / 720 = 667.
		Assert.Equal(new Vector2(375, 667), rec.touchesCrumbs[0].touch1pos);
		Assert.Equal(2, rec.touchesCrumbs[0].touchesDown);
		Assert.Equal(Vector2.zero, rec.touchesCrumbs[0].touch2pos);

		// Three-quarter-second steps: 640 + 0.75 × 640 = 1120 and 360 + 0.75 × 360 = 630.
		Host.frameSeconds = 0.75f;
		rec.PlayReplay();
		AssertMarker(0, 640, 360, 0.8f);
		Host.RunFrame();
		AssertMarker(0, 1120, 630, 0.8f);
		Host.RunFrame();
		// This step passes time 1, so the marker shows the last crumb.
		AssertMarker(0, 1280, 720, 0.8f);
		Host.RunFrame();
		// Playback has started over, so the next step lands on 1120, 630 again.
		AssertMarker(0, 1120, 630, 0.8f);
	}

	[Fact]
	public void SliderSitsAtTheFingerAndEasesTowardItsTarget()
	{
		Host.SetScreen(750, 1334, 326);
		new GameObject("Quality").AddComponent<QualityManager>();
		// This damping of 6 yields the one-step eased value checked below.
		new GameObject("Player").AddComponent<PlayerController>().bodySpinCatchDamp = 6;
		GameObject go = new GameObject("BodyRotSlider");
		BodyRotSlider s = go.AddComponent<BodyRotSlider>();
		s.uiRoot = new GameObject("UIRoot").AddComponent<UIRoot>();
		s.uiRoot.manualHeight = 1138;
		s.slider = go.AddComponent<UISlider>();
		s.controllerThumb = new GameObject("Thumb").transform;

		// A spin of -190 shows the slider, sets the value to 0.5 and moves the thumb to x -190.
		// Scale stays normal because the spin is negative.
		s.UpdateBodyRotSlider(-190);
		Assert.True(go.activeSelf);
		Assert.Equal(0.5f, s.slider.sliderValue);
		Assert.Equal(new Vector3(-190, 0, 0), s.controllerThumb.localPosition);
		Assert.Equal(new Vector3(1, 1, 1), go.transform.localScale);
		// The expected local positions follow from the screen point, the 750 by 1334 screen and
		// the UI root's 1138 manual height.
		s.SetScreenPos(new Vector2(375, 667));
		Assert.Equal(190f, go.transform.localPosition.x, 3);
		Assert.Equal(-569f, go.transform.localPosition.y, 3);
		s.SetScreenPos(new Vector2(0, 1300));
		Assert.Equal(-130f, go.transform.localPosition.x, 3);
		Assert.Equal(-180f, go.transform.localPosition.y, 3);

		Host.RunFrame();
		// One eased step toward 0 moves the value from 0.5 to 171 / 380, about 0.45.
		s.LerpBodyRotSlider(0);
		Assert.Equal(171f / 380, s.slider.sliderValue, 4);
		// A positive spin mirrors the slider with an x scale of -1.
		s.UpdateBodyRotSlider(100);
		Assert.Equal(new Vector3(-1, 1, 1), go.transform.localScale);
		// Twenty eased steps toward 0 go all the way: the slider hides itself and its value ends
		// at 0.
		for (int i = 0; i < 20; i++) s.LerpBodyRotSlider(0);
		Assert.False(go.activeSelf);
		Assert.Equal(0f, s.slider.sliderValue);
	}

	[Fact]
	public void PhoneOrTabletDpiAndSizesComeFromTheScreen()
	{
		// A 1536 by 2048 screen at 264 dpi counts as an Android tablet and keeps a scale factor of
		// 1.
		Host.SetScreen(1536, 2048, 264);
		// SetFrameRate's rate reaches Application.targetFrameRate after one frame.
		new GameObject("FrameRate").AddComponent<SetFrameRate>().rate = 30;
		QualityManager q = new GameObject("Quality").AddComponent<QualityManager>();
		Host.RunFrame();
		Assert.Equal(30, Application.targetFrameRate);
		Assert.True(AndroidResolutionSingleton.Instance.isAndroidTablet);
		Assert.Equal(264f, AndroidResolutionSingleton.Instance.dpi, 2);
		DHScreen.Instance.SetAndroidRes();
		Assert.Equal(1f, DHScreen.Instance.scaleFact);
		Assert.Equal(1536, Screen.width);
		Assert.Equal(new Vector2(1536, 2048), q.editorScreenRes);
		// Sizes are rebased on a width of 640, so the height is 640 × 2048 / 1536 = 853.33.
		Assert.Equal(640f, q.newScreenWidth);
		Assert.Equal(853.33f, q.newScreenHeight, 2);
		Assert.False(q.isSlowDevice);

		// The singleton is destroyed and a frame is run, so the next Instance read reflects the
		// new screen.
		Object.Destroy(AndroidResolutionSingleton.Instance.gameObject);
		Host.RunFrame();
		Host.SetScreen(1080, 2160, 480);
		Assert.True(AndroidResolutionSingleton.Instance.isAndroidPhone);
		Assert.Equal(480f, AndroidResolutionSingleton.Instance.dpi, 2);
		DHScreen.Instance.SetAndroidRes();
		// A 480 dpi phone is scaled down to 365 dpi with factor 365 / 480. So 1080 × 365 / 480 =
		// 821.25 and 2160 × 365 / 480 = 1642.5, which end up as 821 and 1642.
		Assert.Equal(365f / 480, DHScreen.Instance.scaleFact, 5);
		Assert.Equal(365f, DHScreen.Instance.dpi, 2);
		Assert.Equal(821, Screen.width);
		Assert.Equal(1642, Screen.height);

		// A 480 by 800 screen at 240 dpi is taken as a slow device, and its rebased height is 640
		// × 800 / 480 = 1066.67.
		Host.SetScreen(480, 800, 240);
		q.SetQualityLevelAndScreenSize();
		Assert.True(q.isSlowDevice);
		Assert.Equal(1066.67f, q.newScreenHeight, 2);
	}

	[Fact]
	public void WorldHelpersMoveTurnAndFindAsTheirCodeSays()
	{
		// The same 480 by 800 screen the previous test shows as slow, which is why the tile below
		// gets the low quality material.
		Host.SetScreen(480, 800, 240);
		new GameObject("Quality").AddComponent<QualityManager>();
		GameObject player = new GameObject("Skater");
		player.tag = "Player";
		player.AddComponent<Rigidbody>();
		// SetInertiaTensor gives the rigidbody the small tensor and unbounded angular speed
		// checked below.
		player.AddComponent<SetInertiaTensor>();
		player.transform.position = new Vector3(12, 1, -13);
		InfinityPlane plane = new GameObject("Plane").AddComponent<InfinityPlane>();
		// A play area of 10 makes the plane shift a stray player back by 10 on each axis it has
		// left.
		plane.playAreaSize = 10;
		plane.lowQualMaterial = new Material();
		GameObject tile = new GameObject("Tile");
		tile.transform.parent = plane.transform;
		MeshRenderer mr = tile.AddComponent<MeshRenderer>();
		plane.Initialize();
		Assert.Same(plane.lowQualMaterial, mr.material);
		Assert.Equal(new Vector3(0.000416666f, 0.000416666f, 0.000416666f), player.rigidbody.inertiaTensor);
		Assert.Equal(float.PositiveInfinity, player.rigidbody.maxAngularVelocity);

		GameObject cam = new GameObject("Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 5, 0);
		// Pitched down 45 and turned 90, so the camera looks along +x and downward.
		cam.transform.rotation = Quaternion.Euler(45, 90, 0);
		PlayerController pc = new GameObject("PC").AddComponent<PlayerController>();
		pc.mainCameraTransform = cam.transform;
		pc.mainCamera = cam.AddComponent<Camera>();
		ResetMarkerBob marker = new GameObject("Marker").AddComponent<ResetMarkerBob>();
		// The marker is expected to raise markerPos by heightOffset.
		marker.heightOffset = 2;
		marker.markerPos = new Vector3(0, 0, -3);
		CameraFacingSprite_Lights sprite = new GameObject("Sprite").AddComponent<CameraFacingSprite_Lights>();
		GameObject doomed = new GameObject("Doomed");
		doomed.AddComponent<DestroyThisSoon>();
		Host.RunFrame();
		Assert.Same(player.transform, plane.playerObject);
		// (12, 1, -13) is moved by -10 in x and +10 in z to (2, 1, -3), keeping its height.
		Assert.Equal(new Vector3(2, 1, -3), player.transform.position);
		Assert.Equal(new Vector3(0, 2, -3), marker.markerPos);
		// The marker, lifted to (0, 2, -3), faces the camera at (0, 5, 0), which is along (0, 3,
		// 3).
		Assert.True((marker.transform.forward - new Vector3(0, 3, 3).normalized).magnitude < 1e-4f);
		// The sprite takes only the horizontal part of the camera's heading, which is +x.
		Assert.True((sprite.transform.forward - Vector3.right).magnitude < 1e-4f);
		// Unity's overloaded == reports a destroyed object as null.
		Assert.True(doomed == null);
		player.transform.position = new Vector3(-12, 1, 13);
		Host.RunFrame();
		// The mirror case: (-12, 1, 13) comes back to (-2, 1, 3).
		Assert.Equal(new Vector3(-2, 1, 3), player.transform.position);

		GameObject rail = new GameObject("Rail");
		// RailPointer sits on an object tagged Environment. FindTheRail is expected to copy its
		// rail into the board's FSM variable theRail.
		new GameObject("Env") { tag = "Environment" }.AddComponent<RailPointer>().theRail = rail;
		FindRail finder = new GameObject("Board").AddComponent<FindRail>();
		PlayMakerFSM fsm = finder.gameObject.AddComponent<PlayMakerFSM>();
		finder.FindTheRail();
		Assert.Same(rail, fsm.FsmVariables.GetFsmGameObject("theRail").Value);

		FenretecSpline spline = new GameObject("Spline").AddComponent<FenretecSpline>();
		spline.transform.position = new Vector3(10, 0, 0);
		FenretecSplineNode node = new FenretecSplineNode { spline = spline };
		// Set while the spline sits at (10, 0, 0), which gives an offset of (1, 2, 0).
		node.Position = new Vector3(11, 2, 0);
		node.Rotation = Quaternion.Euler(0, 90, 0);
		spline.transform.position = new Vector3(20, 0, 0);
		spline.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Moving the spline to (20, 0, 0) carries that offset along to (21, 2, 0).
		Assert.Equal(new Vector3(21, 2, 0), node.Position);
		// The node's 90 degree turn adds to the spline's 90, so the node's forward ends up along
		// -z.
		Assert.True((node.Rotation * Vector3.forward - Vector3.back).magnitude < 1e-4f);
		// A rotation set while the spline is turned reads back as the same world rotation.
		node.Rotation = Quaternion.Euler(20, 0, 0);
		Assert.True((node.Rotation * Vector3.forward - Quaternion.Euler(20, 0, 0) * Vector3.forward).magnitude < 1e-4f);
	}
}
