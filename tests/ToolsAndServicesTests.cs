/*
 * Covers the code around the game rather than its play: crash capture in a child process, stored
 * login and level preferences, the zip, XML and binary helpers, service start-up, the Android
 * video-capture and permission bridges, and demo scripts. Main doubles as the assembly's entry
 * point, so the crash test can start this same assembly with "crash" and a folder. Add applies a
 * setup to a component before it wakes, and Logged searches Host.log while holding its lock.
 * Android traffic is checked through AndroidJavaObject's recorded calls, preset answers and
 * proxies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Parse;
using UnityEngine;
using Xunit;

// Crash capture, saved login and settings, zip and serialisation, service start-up, video capture and Android
// bridges, developer demo scripts.
public class ToolsAndServicesTests : HostTest
{
	/// <summary>The test assembly's entry point: "crash folder" plays the crash capture in a process of its own, since an
	/// exception nothing catches ends the process.</summary>
	public static int Main(string[] args)
	{
		// Any other arguments return 0 at once.
		if (args.Length == 2 && args[0] == "crash")
		{
			// Resetting to the folder the parent passed makes the crash record land where the
			// parent reads it back.
			Host.Reset(args[1]);
			GameObject go = new GameObject("Crash");
			go.AddComponent<CrashLogger>();
			go.AddComponent<CrashCreator>();
			go.AddComponent<TestExceptionThrow>();
			Host.ClickButton("Crash");
			Host.RunFrame();
			Host.ClickButton("Throw Exception");
			Host.RunFrame();
			// This exception reaches no catch, so the process ends here and the parent sees a
			// non-zero exit code.
			Thread thread = new Thread(() => { throw new InvalidOperationException("thread crash"); });
			thread.Start();
			thread.Join();
		}
		return 0;
	}

	/// <summary>A script on its own object, set up before it wakes, as a scene holds it.</summary>
	internal static T Add<T>(Action<T> set = null, GameObject go = null) where T : Component
	{
		// With no object given, one is made and named after the type.
		if (go == null) go = new GameObject(typeof(T).Name);
		bool active = go.activeSelf;
		// The earlier active state is restored afterwards, so a component put on an inactive
		// object still waits to wake.
		go.SetActive(false);
		T component = go.AddComponent<T>();
		if (set != null) set(component);
		go.SetActive(active);
		return component;
	}

	internal static bool Logged(string text) { lock (Host.log) return Host.log.Any(l => l.Contains(text)); }

	[Fact]
	public void ExceptionNothingCatchesIsStoredAsJsonCrashLog()
	{
		// The crash record's Player field is expected to carry this alias.
		PlayerManager.userAlias = "Ann";
		// Starts the same dotnet host with this assembly as the program, so Main takes the crash
		// branch.
		ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
		{ RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		start.ArgumentList.Add(typeof(ToolsAndServicesTests).Assembly.Location);
		start.ArgumentList.Add("crash");
		start.ArgumentList.Add(dataPath);
		string output;
		using (Process child = Process.Start(start))
		{
			// Standard error is drained in the background, so a full error pipe cannot stall the
			// child while standard output is read to the end.
			child.StandardError.ReadToEndAsync();
			output = child.StandardOutput.ReadToEnd();
			child.WaitForExit();
			Assert.NotEqual(0, child.ExitCode);
		}
		// The clicks' exceptions were caught and logged by the loop, as Unity does; only the thread's was stored.
		Assert.Contains("Exception: NullReferenceException", output);
		Assert.Contains("Exception: Exception: Unhandled Exception yoyoyo!", output);
		// Resetting to the same folder reads back what the child stored under
		// ManagedCodeCrashLogs.
		Host.Reset(dataPath);
		Dictionary<string, object> crash = (Dictionary<string, object>)MiniJSONFenretec.jsonDecode(PlayerPrefs.GetString("ManagedCodeCrashLogs"));
		Assert.Contains("InvalidOperationException: thread crash", (string)crash["CrashLog"]);
		Assert.DoesNotContain("NullReference", (string)crash["CrashLog"]);
		Assert.DoesNotContain("yoyoyo", (string)crash["CrashLog"]);
		// Besides the log, the record carries the alias, the build version, the device model and
		// free space in MB as a positive number string.
		Assert.Equal("Ann", crash["Player"]);
		Assert.Equal(CurrentBundleVersion.version, crash["Build"]);
		Assert.Equal(SystemInfo.deviceModel, crash["Device"]);
		Assert.True(long.Parse((string)crash["FreeSpaceMB"]) > 0);
	}

	[Fact]
	public void LoginIdsAndLastLevelReadBackAndEditorResetDeletesSaves()
	{
		// A fresh folder has no previous login and an empty token.
		Assert.False(LoginCookieManager.deviceHasPreviousLoggedInUser);
		Assert.Equal("", LoginCookieManager.previousLoggedInSessionToken);
		LoginCookieManager.previousLoggedInObjectId = "u1";
		LoginCookieManager.previousLoggedInSessionToken = "secret";
		LoginCookieManager.loginMethodUsed = "Anonymous";
		// The values survive a host reset, so they are persisted.
		Host.Reset(dataPath);
		Assert.True(LoginCookieManager.deviceHasPreviousLoggedInUser);
		Assert.Equal("u1", LoginCookieManager.previousLoggedInObjectId);
		Assert.Equal("secret", LoginCookieManager.previousLoggedInSessionToken);
		Assert.Equal("Anonymous", LoginCookieManager.loginMethodUsed);

		// Loading the level gives PlayerPrefsManager a current level name to store.
		Host.RegisterScene("StonerPlaza_Final", () => new GameObject("Prefs").AddComponent<PlayerPrefsManager>());
		Application.LoadLevel("StonerPlaza_Final");
		Host.RunFrame();
		PlayerPrefsManager.Instance.StoreLastPlayedLevel();
		Assert.Equal("StonerPlaza_Final", PlayerPrefsManager.Instance.lastPlayedLevel);
		Assert.Equal("StonerPlaza_Final", PlayerManager.lastPlayedLevel);

		// Five save slots and fifteen cached public slots for the level, which is the set of files
		// the full reset deletes.
		string[] saves = Enumerable.Range(0, 5).Select(i => dataPath + "/StonerPlaza_Final_USER_SAVE_SLOT_" + i)
			.Concat(Enumerable.Range(0, 15).Select(i => dataPath + "/StonerPlaza_Final_CACHED_RUN_BROWSER_RUNS_" + i)).ToArray();
		foreach (string save in saves) File.WriteAllText(save, new Run().Serialize());
		PlayerManager.tutorialComplete = 1;
		Action<PlayerPrefsDelete> all = d => d.deleteAllPlayerPrefsOnAwakeInEditor = d.resetTutComplete = d.resetLastLevel = true;
		Add(all);
		Assert.True(saves.All(File.Exists));   // only the macOS editor resets
		Assert.Equal(1, PlayerManager.tutorialComplete);
		// On the macOS editor, resetLastLevel alone turns Tutorial_Final back into
		// StonerPlaza_Final and leaves the tutorial flag. All three flags together delete the save
		// files and clear the login and tutorial keys.
		Host.platform = RuntimePlatform.OSXEditor;
		PlayerManager.lastPlayedLevel = "Tutorial_Final";
		Add<PlayerPrefsDelete>(d => d.resetLastLevel = true);
		Assert.Equal("StonerPlaza_Final", PlayerManager.lastPlayedLevel);
		Assert.Equal(1, PlayerManager.tutorialComplete);
		Add(all);
		Assert.False(saves.Any(File.Exists));
		Assert.False(PlayerPrefs.HasKey("previousLoggedInObjectId") || PlayerPrefs.HasKey("Tutorial_Complete"));
	}

	[Fact]
	public void ZipXmlBinaryAndProxyRoundTrips()
	{
		// About 3000 lines compress and restore exactly, and so does accented text.
		string text = string.Concat(Enumerable.Range(0, 3000).Select(i => "kickflip " + i + "\n"));
		Assert.Equal(text, ZipHelper.UncompressString(ZipHelper.CompressString(text)));
		Assert.Equal("Crème brûlée façade", ZipHelper.UncompressString(ZipHelper.CompressString("Crème brûlée façade")));

		// TestZip writes its file relative to the working directory, so the directory is switched
		// for its frame and restored in finally.
		string cwd = Directory.GetCurrentDirectory();
		Directory.SetCurrentDirectory(dataPath);
		try
		{
			Add<TestZip>(z => z.test = "ollie ollie ollie");
			Host.RunFrame();
			// The file holds the compressed bytes as an XML-serialised byte array.
			byte[] zipped = XMLTools.XmlDeserializeFromString<byte[]>(File.ReadAllText("testerrr.cs"));
			Assert.Equal("ollie ollie ollie", ZipHelper.UncompressString(zipped));
		}
		finally { Directory.SetCurrentDirectory(cwd); }

		Run run = new Run { objectId = "r1", ownerName = "Ann", eloRank = 1450.5f, plays = 3, trickIds = new List<string> { "070", "0400080001" } };
		run.ToXmlFile(dataPath + "/run.xml");
		Run back = XMLTools.XmlDeserializeFromString<Run>(File.ReadAllText(dataPath + "/run.xml"));
		Assert.Equal(new object[] { "r1", "Ann", 1450.5f, 3 }, new object[] { back.objectId, back.ownerName, back.eloRank, back.plays });
		Assert.Equal(run.trickIds, back.trickIds);
		// XmlCanDeserializeFromString tells a run's XML apart from XML for another type.
		Assert.True(XMLTools.XmlCanDeserializeFromString<Run>(run.Serialize()));
		Assert.False(XMLTools.XmlCanDeserializeFromString<LeaderBoardItemSerializable>(run.Serialize()));

		ParseObject parseRun = new ParseObject("Run");
		parseRun["name"] = "line";
		parseRun["plays"] = 4;
		parseRun["tested"] = true;
		parseRun["data"] = new byte[] { 1, 2, 3 };
		parseRun["eloRank"] = 1400.5;
		parseRun["owner"] = new ParseUser { Username = "ann" };
		// The wrapped ParseObject goes through binary serialisation to a string and back.
		ParseProxyObject proxy = XMLTools.BinarySerializeFromString<ParseProxyObject>(XMLTools.BinarySerializeToString(new ParseProxyObject(parseRun)));
		Assert.Equal("line", proxy.getString("name"));
		Assert.Equal(4, proxy.getInt("plays"));
		Assert.True(proxy.getBoolean("tested"));
		Assert.Equal(new byte[] { 1, 2, 3 }, proxy.getBytes("data"));
		Assert.False(proxy.has("eloRank"));   // only strings, ints, bools, bytes and users are carried
		Assert.Equal("ann", proxy.getParseUser("owner").getString("username"));
		// Missing keys give defaults: an empty string, 0, false, an empty byte array and null.
		Assert.Equal(new object[] { "", 0, false, 0, null }, new object[] { proxy.getString("x"), proxy.getInt("x"), proxy.getBoolean("x"), proxy.getBytes("x").Length, proxy.getParseUser("x") });
		XMLTools.SerializeBinaryToFile(run.trickIds, dataPath + "/tricks.bin");
		// SerializeBinaryToFile writes the same bytes that BinarySerializeToString returns as
		// Base64.
		Assert.Equal(XMLTools.BinarySerializeToString(run.trickIds), Convert.ToBase64String(File.ReadAllBytes(dataPath + "/tricks.bin")));
	}

	[Fact]
	public void EachStartUpReachesItsService()
	{
		// Super properties are static, so they are cleared first and the device id checked below
		// must come from this start-up.
		Mixpanel.SuperProperties.Clear();
		Host.RegisterScene("Analytics_Final", () => { });
		Host.RegisterScene("Loading_Final", () => { });
		GameObject go = new GameObject("Services");
		// All start-up scripts share one object, as in the first scene.
		Add<StartUp>(s => { s.devKey = "dev"; s.appID = "app"; }, go);
		Add<FlurryInit>(f => f.flurryAPIKey = "flurry", go);
		Add<MixPanelInitialiser>(m => { m.Token = "tok"; m.DistinctID = "me"; }, go);
		Add<ParseAnalyticsManager>(null, go);
		Add<AppLauncherEvent>(null, go);
		Add<YoutubeCallbacks>(null, go);
		Host.RunFrame();
		// Each expected line is one service call logged by the host, and a failure names the
		// missing line.
		foreach (string call in new[] { "FlurryAgent.onStartSession flurry", "AppsFlyer.init dev", "AppsFlyer.setIsDebug true", "AppsFlyer.setAppID app",
			"AppsFlyer.loadConversionData AppsFlyerTrackerCallbacks didReceiveConversionData didReceiveConversionDataWithError",
			"AppsFlyer.createValidateInAppListener AppsFlyerTrackerCallbacks onInAppBillingSuccess onInAppBillingFailure", "AppsFlyerId = ", "Mixpanel.SendEvent App opened" })
			Assert.True(Logged(call), call);
		Assert.Equal(new object[] { "tok", "me", SystemInfo.deviceUniqueIdentifier }, new object[] { Mixpanel.Token, Mixpanel.DistinctID, Mixpanel.SuperProperties["deviceUniqueIdentifier"] });

		string success = null, error = null;
		AppLauncherEvent.onSuccess = m => success = m;
		AppLauncherEvent.onError = m => error = m;
		go.SendMessage("OnSuccess", "opened");
		go.SendMessage("OnError", "refused");
		// OnFailed only logs, so the error handler still holds "refused".
		go.SendMessage("OnFailed", "quota");
		// The static handlers are cleared so that later tests never call into this one.
		AppLauncherEvent.onSuccess = AppLauncherEvent.onError = null;
		Assert.Equal(new[] { "opened", "refused" }, new[] { success, error });
		Assert.True(Logged("OnSuccessopened:AppLaunchEvent") && Logged("CB Error quota"));

		// Kept from the first level only; a later level's start-up goes with its level.
		Application.LoadLevel("Loading_Final");
		Host.RunFrame();
		// go == null uses Unity's overloaded equality, which is true once the object has been
		// destroyed.
		Assert.False(go == null);
		StartUp later = Add<StartUp>();
		Host.RunFrame();
		Application.LoadLevel("Analytics_Final");
		Host.RunFrame();
		Assert.True(later == null);
		Assert.False(go == null);
	}

	[Fact]
	public void StartUpsSkipTheEditorAndAnOverrideKeyWins()
	{
		// An Android override key replaces the main key.
		Add<FlurryInit>(f => { f.flurryAPIKey = "flurry"; f.flurryAndroidOverridingKey = "droid"; });
		Assert.True(Logged("FlurryAgent.onStartSession droid"));
		Assert.False(Logged("FlurryAgent.onStartSession flurry"));
		// In the editor neither FlurryInit nor StartUp logs any service call.
		Host.platform = RuntimePlatform.OSXEditor;
		Host.log.Clear();
		Add<FlurryInit>(f => f.flurryAPIKey = "flurry");
		Add<StartUp>();
		Host.RunFrame();
		Assert.False(Logged("FlurryAgent") || Logged("AppsFlyer"));
	}

	[Fact]
	public void VideoCaptureReachesAndroidAndCallbacksRaiseTheirEvents()
	{
		const string activity = "AndroidJava CallStatic com.example.sampledev.videocapture.MainActivity.";
		List<bool> results = new List<bool>();
		// Preset answer for the supported check. Each step registers a new proxy, which is invoked
		// by hand to move the check on: connect, supported, file-mode result, availability.
		AndroidJavaObject.answers["isCaptureSupported"] = true;
		VideoCaptureWrapper.checkCapture(results.Add);
		Assert.Contains(activity + "Init(currentActivity, VideoCaptureWrapper+ConnectedStatusCallback)", AndroidJavaObject.calls);
		AndroidJavaObject.proxies.Last().Invoke("onConnected", new object[0]);
		Assert.Contains(activity + "isCaptureSupported()", AndroidJavaObject.calls);
		AndroidJavaObject.proxies.Last().Invoke("onResult", new object[] { true });
		Assert.Contains(activity + "isCaptureAvailable(VideoCaptureWrapper+AvailableCallback)", AndroidJavaObject.calls);
		AndroidJavaObject.proxies.Last().Invoke("onAvailabilityChanged", new object[] { true });
		// Only the final availability answer reaches the callback, once and as true.
		Assert.Equal(new[] { true }, results);

		VideoCaptureWrapper.startRecording();
		// The state value 2 is logged as STARTED.
		AndroidJavaObject.proxies.Last().Invoke("onStateChanged", new object[] { 2 });
		Assert.True(Logged("state changed to STARTED"));
		AndroidJavaObject.answers["isInstagramAvailable"] = true;
		Assert.True(VideoCaptureWrapper.isInstagramAvailable());
		VideoCaptureWrapper.openInstagram();
		Assert.Contains(activity + "openInstagram()", AndroidJavaObject.calls);

		List<string> events = new List<string>();
		PermissionCallback.grantedEvent = c => events.Add("granted " + c);
		PermissionCallback.deniedEvent = c => events.Add("denied " + c);
		PermissionCallback.rationaleEvent = c => events.Add("rationale " + c);
		PermissionCallback.exceptionEvent = (c, m) => events.Add("exception " + c + " " + m);
		// Each callback name raises its own static event with the permission's integer value, 0
		// for WRITE and 1 for PHONE.
		PermissionCallback permission = new PermissionCallback();
		foreach (string callback in new[] { "onPermissionGranted", "onPermissionDenied", "onShowRationale" })
			permission.Invoke(callback, new object[] { (int)AndroidPermission.WRITE });
		permission.Invoke("onPermissionException", new object[] { (int)AndroidPermission.PHONE, "no" });
		Assert.Equal(new[] { "granted 0", "denied 0", "rationale 0", "exception 1 no" }, events);
		PermissionCallback.grantedEvent = PermissionCallback.deniedEvent = PermissionCallback.rationaleEvent = null;
		PermissionCallback.exceptionEvent = null;

		Add<DHTools>();
		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.AddComponent<Camera>().fieldOfView = 40f;
		ScreenGrab grab = cameraObject.AddComponent<ScreenGrab>();
		// GrabScreen adds a child camera with the same field of view, depth -1, a 64-pixel-wide
		// target texture and alpha removal switched on.
		grab.GrabScreen();
		Camera grabCamera = grab.tempCamNode.GetComponent<Camera>();
		Assert.Same(cameraObject.transform, grab.tempCamNode.transform.parent);
		Assert.Equal(new object[] { 40f, -1f, true, 64 }, new object[] { grabCamera.fieldOfView, grabCamera.depth,
			grab.tempCamNode.GetComponent<CamRemoveAlphaFromRenderTex>().isDoing, grabCamera.targetTexture.width });
		// The next frame writes loadScreenCapture.png, sets loadScreenCaptured and drops the
		// target texture, and one more frame destroys the temporary node.
		Host.RunFrame();
		Assert.True(File.Exists(dataPath + "/loadScreenCapture.png"));
		Assert.Equal(1, PlayerPrefs.GetInt("loadScreenCaptured"));
		Assert.Null(grabCamera.targetTexture);
		Host.RunFrame();
		Assert.True(grab.tempCamNode == null);
	}

	[Fact]
	public void CaptureCheckAnswersFalseOnEveryFailedStep()
	{
		List<bool> results = new List<bool>();
		VideoCaptureWrapper.checkCapture(results.Add);
		AndroidJavaProxy connection = AndroidJavaObject.proxies.Last();
		connection.Invoke("onConnected", new object[0]);   // capture unsupported
		Assert.True(Logged("is capture supported false"));
		AndroidJavaObject.answers["isCaptureSupported"] = true;
		connection.Invoke("onConnected", new object[0]);
		AndroidJavaObject.proxies.Last().Invoke("onResult", new object[] { false });   // no file mode
		Assert.True(Logged("all filemode capture quality modes is unsupported"));
		// Suspension and connection failure each report false as well, giving four false results
		// in all.
		connection.Invoke("onConnectionSuspended", new object[] { 3 });
		connection.Invoke("onConnectionFailed", new object[] { "no service" });
		Assert.Equal(new[] { false, false, false, false }, results);
		Host.log.Clear();
		// A callback built with null handlers neither calls anything nor logs.
		new VideoCaptureWrapper.ConnectedStatusCallback(null, null, null).Invoke("onConnected", new object[0]);
		Assert.Empty(Host.log);
	}

	[Fact]
	public void DemoScriptsDoWhatTheySayUnderTheFrameLoop()
	{
		// Every demo script is created on its own object. One frame runs their start-up, then
		// button clicks, held inputs and keys drive them.
		GameObject blurPlane = new GameObject("Blur");
		Material blur = blurPlane.AddComponent<MeshRenderer>().material = new Material();
		blurPlane.AddComponent<BlurControl>();
		SlerpMover mover = Add<SlerpMover>();
		AnimationManager animation = Add<AnimationManager>(a => a.anim = a.gameObject.AddComponent<Animator>());
		Add<AudioVolTest>();
		GameObject board = new GameObject("Board");
		board.transform.position = new Vector3(1f, 2f, 3f);
		Add<PlayerController>(p => p.boardTransform = board.transform);
		GameObject drop = Host.MakePrefab(new GameObject("Drop"));
		ObjectDropperTest dropper = Add<ObjectDropperTest>(d => { d.theObj = drop; d.offset = Vector3.up; });
		RotationTest rotation = Add<RotationTest>(r => r.spin = 2f);
		RotationScript spinner = Add<RotationScript>();
		Add<TestButton>();
		Add<TestMonoBehaviour>();
		Add<example>();
		GameObject graph = new GameObject("Graph");
		FPSGraphC fps = graph.AddComponent<FPSGraphC>();
		graph.AddComponent<FPSExamplePerformanceBreakdown>();
		Add<SceneComponentMemTest>();
		Add<LineBreakRemover>();
		Add<LogPos>(l => l.doLog = true).transform.position = new Vector3(0f, 0f, 5f);
		Add<TestOverrideTransform>();
		Add<UIRoot>(r => r.manualHeight = 640).gameObject.tag = "UIRoot";
		GameObject bar = Host.MakePrefab(new GameObject("Bar"));
		PrefabsRunPicker picker = Add<PrefabsRunPicker>(p =>
		{
			p.runBarPrefabMine = p.runBarPrefabFriends = p.runBarPrefabStrangers = bar;
			p.myRuns = 2; p.friendsRuns = p.strangersRuns = 1; p.screenWidthSpacing = 0.1f; p.screenWidth = 1000f;
		});
		Host.RunFrame();
		Assert.Equal(10f, blur.GetFloat("_blurSizeXY"));
		// Four bars (2 + 1 + 1) are placed 0.1 * 1000 = 100 apart starting at -400, and the fourth
		// sits at y -640, the UIRoot's manual height.
		Assert.Equal(new[] { -400f, -300f, -200f, -100f }, Enumerable.Range(0, 4).Select(i => picker.transform.GetChild(i).localPosition.x));
		Assert.Equal(-640f, picker.transform.GetChild(3).localPosition.y);
		// 18 x 18 x 18 = 5832 mesh filters are expected after start-up.
		Assert.Equal(18 * 18 * 18, GameObject.FindObjectsOfType(typeof(MeshFilter)).Length);
		Assert.True(Logged("trans:") && Logged("ver:" + CurrentBundleVersion.version) && Logged("transform:(0.0, 1.0, 0.0)"));
		Assert.True(Logged("LogPos awake :(0.0, 0.0, 0.0)") && Logged("LogPos start :(0.0, 0.0, 5.0)") && Logged("LogPos update :(0.0, 0.0, 5.0)"));
		Assert.Equal(1f, new GameObject().AddComponent<TestPlayMakerScriptAction>().DoAction("from the FSM"));

		foreach (string button in new[] { "+0", "+1", "+2", "-3", "Drop it", "Drop it", "Test" })
		{
			Host.ClickButton(button);
			Host.RunFrame();
		}
		Assert.Equal(2f, AudioListener.volume);
		Host.RunFrame();
		// Two drop clicks leave a single clone, placed at the board position plus the up offset:
		// (1, 2, 3) + (0, 1, 0) = (1, 3, 3).
		Assert.Equal(new Vector3(1f, 3f, 3f), dropper.objInstance.transform.position);
		Assert.Single(GameObject.FindObjectsOfType(typeof(Transform)).Where(t => t.name == "Drop(Clone)"));

		// Holding Up and Space for 90 frames moves the mover to z 1, raises the blur to 11.5 and
		// sets the flip trigger. Holding Down for 60 frames then lowers the blur to 10.5 and
		// leaves the mover where it is.
		Host.SetButton("Up", true);
		Host.SetKey(KeyCode.Space, true);
		Host.RunFrames(90);
		Assert.Equal(1f, mover.transform.position.z, 3);
		Assert.Equal(11.5f, blur.GetFloat("_blurSizeXY"), 2);
		Assert.True(animation.anim.GetBool(Animator.StringToHash("flipTrigger")) && Logged("should flip"));
		Host.SetButton("Up", false);
		Host.SetButton("Down", true);
		Host.RunFrames(60);
		Assert.Equal(10.5f, blur.GetFloat("_blurSizeXY"), 2);
		Assert.Equal(1f, mover.transform.position.z, 3);
		Assert.False(fps.performanceShown);
		// Escape requests quitting and shows the performance breakdown.
		Host.SetKey(KeyCode.Escape, true);
		Host.RunFrames(90);
		Assert.True(Host.quitRequested);
		Assert.True(fps.performanceShown);
		// The rotations are checked against elapsed frames and time: 2 degrees per frame about y,
		// and 90 degrees per second about z, modulo 360.
		Assert.Equal(Quaternion.Euler(0f, 2f * Time.frameCount, 0f).eulerAngles.y, rotation.transform.eulerAngles.y, 1);
		Assert.Equal(Time.time * 90f % 360f, spinner.transform.eulerAngles.z, 1);
	}
}
