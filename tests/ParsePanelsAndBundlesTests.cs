/*
 * Checks asset-bundle upload, download and merge over Parse, with bundle files under
 * dataPath/Bundles, and presses the buttons of the developer Parse panels. BundleScene writes
 * chunk files named by index in front of the bundle name and adds the manager beside a Dispatcher.
 * Click presses a button by its label and waits for a given log line. Tests change the static
 * BundleChunkSize, so Dispose restores it, and results are read back straight from the saved Parse
 * objects.
 */
using System;
using System.IO;
using System.Linq;
using Parse;
using UnityEngine;
using Xunit;
using static ToolsAndServicesTests;

// Asset bundles over Parse and the developer Parse panels.
public class ParsePanelsAndBundlesTests : HostTest
{
	string bundles { get { return dataPath + "/Bundles/"; } }

	BundleManager BundleScene(byte[][] chunks, Action<BundleManager> set = null)
	{
		GameObject go = new GameObject("Bundles");
		go.AddComponent<Dispatcher>();
		Directory.CreateDirectory(bundles);
		for (int i = 0; i < chunks.Length; i++) File.WriteAllBytes(bundles + i + "s2.Android.unity3d", chunks[i]);
		return Add(set, go);
	}

	static void Click(string button, string logged)
	{
		Host.ClickButton(button);
		Assert.True(Host.RunUntil(() => Logged(logged), 2000), logged);
	}

	public override void Dispose()
	{
		// Puts the static chunk size back to its default so a value set by one test cannot leak
		// into another.
		BundleManager.BundleChunkSize = 10000000;
		base.Dispose();
	}

	[Fact]
	public void BundleOverChunkSizeGoesUpInChunksAndComesBackWholeOnTheMainThread()
	{
		BundleManager.BundleChunkSize = 20;   // 13 chunks: chunk 10 goes after chunk 9
		// 250 bytes at 20 per chunk gives 12 full chunks plus 10 bytes, hence 13.
		byte[] bundle = Enumerable.Range(0, 250).Select(i => (byte)(i * 7)).ToArray();
		BundleManager manager = BundleScene(bundle.Chunk(20).ToArray());
		bool uploaded = false;
		manager.UploadBundle("s2", () => uploaded = true);
		Assert.True(Host.RunUntil(() => uploaded, 2000));
		ParseObject urls = ParseObject.GetQuery("s2").FindAsync().Result.Single();
		// The bundle's Parse object records its chunk count as the string "13".
		Assert.Equal("13", urls["length"]);

		// Deleting the local files forces Get to download the chunks and merge them again.
		foreach (string file in Directory.GetFiles(bundles)) File.Delete(file);
		UnityEngine.Object got = null;
		int mainThread = Environment.CurrentManagedThreadId, thread = 0;
		manager.Get("s2", o => { got = o; thread = Environment.CurrentManagedThreadId; });
		Assert.True(Host.RunUntil(() => got != null, 2000));
		// The callback must run on the thread that made the request.
		Assert.Equal(mainThread, thread);
		Assert.Equal(bundle, ((TextAsset)((AssetBundle)got).mainAsset).bytes);
		Assert.Equal(bundle, File.ReadAllBytes(bundles + "s2.Android.unity3d"));
	}

	[Fact]
	public void SmallBundlesGoWholeAndBadChunksAreNotMerged()
	{
		// The 3-byte and 1-byte gear bundles are under 100 bytes, so each goes up as a single
		// chunk with length "1".
		BundleManager.BundleChunkSize = 100;
		Directory.CreateDirectory(bundles);
		File.WriteAllBytes(bundles + "g0.Android.unity3d", new byte[] { 4, 5, 6 });
		File.WriteAllBytes(bundles + "g1.Android.unity3d", new byte[] { 7 });
		new ParseUser { Username = "dev", Password = "pw" }.SignUpAsync().Wait();
		ParseUser.LogOut();
		// With the admin login and the upload-from-start flag set, the manager logs in and uploads
		// every gear bundle without being asked.
		BundleManager manager = BundleScene(new byte[0][], b => { b.uploadGearsBundlesAfterLoginFromStart = true; b.adminUserName = "dev"; b.adminPassword = "pw"; });
		Assert.True(Host.RunUntil(() => Logged("gear 0 uploaded") && Logged("gear 1 uploaded"), 2000));
		Assert.Equal("1", ParseObject.GetQuery("g0").FindAsync().Result.Single()["length"]);
		File.Delete(bundles + "g0.Android.unity3d");
		bool imported = false;
		manager.DownloadBundle("g0", () => manager.Import("g0", () => imported = true));
		Assert.True(Host.RunUntil(() => imported, 2000));
		Assert.Equal(new byte[] { 4, 5, 6 }, File.ReadAllBytes(bundles + "g0.Android.unity3d"));
		// A bundle with no Parse object still logs its last-updated line.
		manager.DownloadBundle("g9");
		Assert.True(Host.RunUntil(() => Logged("last updated bundle for g9"), 2000));
		// A download that fails leaves no bundle file.
		ParseObject lost = new ParseObject("g2");
		lost["length"] = "1";
		lost["chunk0"] = "file://" + dataPath + "/ParseFiles/lost";
		lost.SaveAsync().Wait();
		bool downloaded = false;
		manager.DownloadBundle("g2", () => downloaded = true);
		Host.RunUntil(() => downloaded, 200);
		Assert.False(downloaded || File.Exists(bundles + "g2.Android.unity3d"));

		// Every chunk but the last must be full, and the last short of a full one.
		manager.Merge(new[] { Chunk("0x", 60), Chunk("1x", 30) }, bundles, bundles + "x");
		manager.Merge(new[] { Chunk("0y", 100), Chunk("1y", 100) }, bundles, bundles + "y");
		// x is refused because its 60-byte chunk is short with another after it. y is refused
		// because its last chunk is full. z, 100 then 1, merges into 101 bytes.
		Assert.False(File.Exists(bundles + "x") || File.Exists(bundles + "y"));
		manager.Merge(new[] { Chunk("0z", 100), Chunk("1z", 1) }, bundles, bundles + "z");
		Assert.Equal(101, File.ReadAllBytes(bundles + "z").Length);
		// Level and gear names map to fixed ids, and a gear's resource path is first cut down to
		// its relative path.
		Assert.Equal(new[] { "s0", "s2" }, new[] { BundleManagerHelper.GetLevelIdxByName("Analytics_Final"), BundleManagerHelper.GetLevelIdxByName("Tutorial_Final") });
		Assert.Equal("g1", BundleManagerHelper.GetGearIdxByName(BundleManagerHelper.GetGearRelPathFromResPath("Assets/Gears/Shoes/DC/Cole_Lite/Cole_Lite")));
		Assert.Equal(new[] { "g0", "g1", "g2" }, BundleManagerHelper.AllGearsIndxes());
	}

	[Fact]
	public void AdminSignedUpLogsInWithTheSamePassword()
	{
		BundleManager manager = BundleScene(new byte[0][], b => { b.adminUserName = "dev"; b.adminPassword = "pw"; });
		manager.SignUp();
		Assert.True(Host.RunUntil(() => Logged("Signed up as admin!"), 2000));
		ParseUser.LogOut();
		manager.Login();
		Assert.True(Host.RunUntil(() => Logged("Logged In as admin!"), 2000));
		// The null-conditional turns a missing current user into a failed equality instead of a
		// thrown error.
		Assert.Equal("dev", ParseUser.CurrentUser?.Username);
	}

	/// <summary>
	/// Writes a zero-filled file of the given size and returns its path for Merge.
	/// </summary>
	string Chunk(string name, int size)
	{
		File.WriteAllBytes(bundles + name, new byte[size]);
		return bundles + name;
	}

	[Fact]
	public void ErrorSlayerButtonsReachParseAndLogTheOutcome()
	{
		Add<ParseErrorSlayer>(s => { s.testUserName = "tester"; s.size = 100; });
		// The first login fails because the user does not yet exist, and the log shows both the
		// fault and the invalid-parameters message.
		Click("Login", "logins:0");
		Assert.True(Logged("logInTask.IsFaulted:True") && Logged("invalid login parameters"));
		Click("Sign up", "Signup attempt completed! task faulted:False");
		Click("Logout", "isnull:True");
		// After sign-up and logout, the same button succeeds and the user is authenticated.
		Click("Login", "logins:1");
		Assert.True(Logged("logInTask.IsFaulted:False ParseUser.CurrentUser.IsAuthenticated:True"));
		Click("CurrentUserSave", "save attempt completed! task faulted:False");
		Assert.Equal("yoyo2", ParseUser.Query.WhereEqualTo("username", "tester").FindAsync().Result.Single()["boardSelection"]);
		Click("Remote Log", "Remote log completed! task faulted:False");
		Assert.Equal("test_slayer", ParseObject.GetQuery("RemoteLogs").FindAsync().Result.Single()["Player"]);
	}

	[Fact]
	public void ErrorSlayerFaultsWithoutSignUpAndRefreshesSavedRunPlays()
	{
		Add<ParseErrorSlayer>(s => s.testUserName = "tester");
		// With no sign-up there is no user, so the save faults and StoreLocally reports that there
		// is no current user.
		Click("User Save", "save attempt completed! task faulted:True");
		Click("StoreLocally", "no current user!");
		// A crash inside a coroutine reaches the log as an Exception line.
		Click("CoroutCrash", "Exception: NullReferenceException");
		Click("Register Device", "Registered for push");
		Assert.Equal("ios", ParseObject.GetQuery("Installation").FindAsync().Result.Single()["deviceType"]);

		Add<RunManager>();
		// Slot 1 holds a run with 1 play while Parse stores 9 for it. UpdateRunPlays counts that
		// one run, rewrites the slot with 9 plays, and never creates slot 0.
		File.WriteAllText(dataPath + "/_USER_SAVE_SLOT_1", new Run { objectId = "aoeu", plays = 1, trickIds = { "070" } }.Serialize());
		ParseObject stored = new ParseObject("Run") { ObjectId = "aoeu" };
		stored["plays"] = 9;
		stored.SaveAsync().Wait();
		Click("UpdateRunPlays", "count:1");
		Assert.Equal(9, Run.Deserialize(File.ReadAllText(dataPath + "/_USER_SAVE_SLOT_1")).plays);
		Assert.False(File.Exists(dataPath + "/_USER_SAVE_SLOT_0"));
	}

	[Fact]
	public void ControlPanelCountsStoredRunsAndParseTestLogsErrorsAndHighScores()
	{
		// This account exists before the panels start. The three saved runs are then counted by
		// their tested flag: 1 tested and 2 untested.
		ParseUser admin = new ParseUser { Username = "PARSE_USERNAME", Password = "PARSE_PASSWORD" };
		admin.SignUpAsync().Wait();
		ParseUser.LogOut();
		foreach (bool tested in new[] { true, false, false })
		{
			ParseObject run = new ParseObject("Run");
			run["tested"] = tested;
			run.SaveAsync().Wait();
		}
		Add<ControlPanel>();
		Assert.True(Host.RunUntil(() => Logged("Tested runs:"), 2000));
		Assert.True(Logged("Untested runs:2") && Logged("Tested runs:1"));

		Add<ParseTest>();
		// Login fails with ObjectNotFound until sign-up, and a second sign-up is refused with
		// UsernameTaken.
		Click("login", "Error code: ObjectNotFound");
		Click("sign up", "sign up success");
		Click("sign up", "Error code: UsernameTaken");
		Click("Store new obj", "resultsTest.ToList().Count:2");
		// Once this player is saved with an eloRank, the next login logs a tempSer line followed
		// by success.
		ParseUser player = new ParseUser { Username = "G:0000000000", Password = "G:0000000000" };
		player["eloRank"] = 1500;
		player.SignUpAsync().Wait();
		Click("login", "tempSer:");
		Assert.True(Logged("login success"));
	}
}
