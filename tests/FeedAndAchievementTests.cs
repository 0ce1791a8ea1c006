/*
 * Builds a bare UI by hand: TrickScene plus the feed and achievement managers made here. Events
 * are posted through EventManager and read back from labels, item positions, PlayerPrefs and the
 * unlock lines in Host.log. MakeFeed wires one feed item as a prefab and a feed manager that
 * places one copy per post under a sorted table. Objects are built inactive and switched on only
 * once their fields are set, so their start-up code sees a complete setup. Host.Reset with the
 * same data path models a restart that keeps PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Achievements and the activity feed.
public class FeedAndAchievementTests : HostTest
{
	internal static ActivityFeedManager MakeFeed()
	{
		GameObject item = new GameObject("feedItem");
		// Kept inactive while its widgets are attached, and registered as a prefab before
		// activation, so copies start fully wired.
		item.SetActive(false);
		ActivityFeedItem f = item.AddComponent<ActivityFeedItem>();
		f.buttonScript = item.AddComponent<UIButton>();
		f.activeColorTweener = item.AddComponent<TweenColor>();
		f.checkMark = TrickScene.Make<UISprite>("check", item.transform);
		f.disclosureButton = TrickScene.Make<UISprite>("disclosure", item.transform);
		f.nameLabel = TrickScene.Make<UILabel>("name", item.transform);
		f.byLineLabel = TrickScene.Make<UILabel>("byLine", item.transform);
		f.ageLabel = TrickScene.Make<UILabel>("age", item.transform);
		f.serializableItem = new ActivityFeedItemSerializable();
		Host.MakePrefab(item);
		item.SetActive(true);
		ActivityFeedManager feed = TrickScene.Make<ActivityFeedManager>("feed");
		feed.feedItem = item;
		feed.table = TrickScene.Make<UITable>("table");
		feed.table.sorted = true;
		feed.tableTransform = feed.table.transform;
		feed.notificationBubbleLabel = TrickScene.Make<UILabel>("bubble");
		feed.notificationBubbleFSM = TrickScene.Make<PlayMakerFSM>("bubbleFSM");
		return feed;
	}

	static void Post(string name, ActivityFeedItemType type = ActivityFeedItemType.passive, string target = null)
	{
		// The by-line is always "by " plus the name, so a test can tell which post an item's
		// by-line belongs to.
		EventManager.OnActivityFeedEvent(new ActivityFeedItemSerializable(false, name, "by " + name, type, target));
	}

	static string[] Shown(ActivityFeedManager feed)
	{
		// Highest localPosition.y first, so the names read top to bottom.
		return feed.itemList.OrderByDescending(i => i.transform.localPosition.y).Select(i => i.GetComponent<ActivityFeedItem>().nameLabel.text).ToArray();
	}

	static AchievementManager MakeAchievements(params AchievementManager.ChallengeBasedAchievement[] sets)
	{
		GameObject g = new GameObject("achievements");
		// Inactive while the sets are assigned, so the manager already has them when it is
		// switched on.
		g.SetActive(false);
		AchievementManager a = g.AddComponent<AchievementManager>();
		a.challengeBasedAchievements = sets;
		g.SetActive(true);
		return a;
	}

	static int Unlocks(string id)
	{
		// The trailing space keeps ids that share a prefix apart: counting COPY_CAT would not
		// count COPY_CAT_200 lines.
		return Host.log.Count(l => l.StartsWith("PlayGameServices.unlockAchievement " + id + " "));
	}

	[Fact]
	public void APostedItemShowsOnTopSurvivesARestartAndAClickOpensItsTargetAndRemovesIt()
	{
		TrickScene s = TrickScene.Build();
		ActivityFeedManager feed = MakeFeed();
		Host.RunFrames(1);
		Assert.Equal("0", feed.notificationBubbleLabel.text);
		Post("Spot unlocked");
		Post("Learn the FS180", ActivityFeedItemType.active, "0300000003");
		Post("Challenge complete");
		Host.RunFrames(1);
		Assert.Equal(new[] { "Challenge complete", "Learn the FS180", "Spot unlocked" }, Shown(feed));
		// itemList keeps post order, so index 2 is the third post, "Challenge complete".
		Assert.EndsWith(" Mins", feed.itemList[2].GetComponent<ActivityFeedItem>().ageLabel.text);
		Assert.Equal("by Challenge complete", feed.itemList[2].GetComponent<ActivityFeedItem>().byLineLabel.text);
		Assert.Equal("3", feed.notificationBubbleLabel.text);
		Assert.Equal("OnNotificationReceived", feed.notificationBubbleFSM.Fsm.lastEvent);
		// One item stays counted after this; the count reaches 0 only once the active item is
		// clicked and removed below.
		feed.SetAllItemsAsSeen();
		Assert.Equal("1", feed.notificationBubbleLabel.text);

		Host.Reset(dataPath);
		// After the restart the items come back from the "ActivityFeedItemList" pref, in the same
		// order and with the same unseen count.
		s = TrickScene.Build();
		feed = MakeFeed();
		s.challenges.Initialize();
		Host.RunFrames(3);
		Assert.Equal(new[] { "Challenge complete", "Learn the FS180", "Spot unlocked" }, Shown(feed));
		Assert.Equal("1", feed.notificationBubbleLabel.text);

		// Index 1 is the second post, the active FS180 item with target "0300000003".
		GameObject active = feed.itemList[1];
		active.SendMessage("OnClick");
		// The click opens the target challenge: the display shows the FS180 tutorial key, and the
		// fs180 panel moves under the UI root.
		Assert.Equal("|Tut.fs180|", s.Display);
		Assert.Same(s.ui.uiRoot, s.fs180.transform.parent);
		Host.RunFrames(1);
		// The clicked item is destroyed by the next frame. == is used because a destroyed Unity
		// object compares equal to null, which Assert.Null would not see.
		Assert.True(active == null);
		Assert.Equal(new[] { "Challenge complete", "Spot unlocked" }, Shown(feed));
		// The two remaining items close up to y 0 and -100, one 100-unit row apart.
		Assert.Equal(new[] { 0f, -100f }, feed.itemList.Select(i => i.transform.localPosition.y).OrderByDescending(y => y));
		Assert.Equal("0", feed.notificationBubbleLabel.text);
		Assert.DoesNotContain("FS180", PlayerPrefs.GetString("ActivityFeedItemList"));
		Assert.Contains("Spot unlocked", PlayerPrefs.GetString("ActivityFeedItemList"));
	}

	[Fact]
	public void TheFeedKeepsSixteenItemsAndAnItemWithoutATargetIsOnlyRemoved()
	{
		TrickScene.Build();
		ActivityFeedManager feed = MakeFeed();
		Host.RunFrames(1);
		// Seventeen passive posts plus one active post make 18. With 16 kept, the two oldest (item
		// 1 and item 2) are dropped, so item 3 is last.
		for (int i = 1; i <= 17; i++)
			Post("item " + i);
		Post("news", ActivityFeedItemType.active);
		Host.RunFrames(1);
		Assert.Equal(16, feed.itemList.Count);
		Assert.Equal(16, feed.tableTransform.childCount);
		Assert.Equal(new[] { "news", "item 17" }, Shown(feed).Take(2));
		Assert.Equal("item 3", Shown(feed).Last());

		// "news" has no target, so the click only removes it: both the table and the stored list
		// drop from 16 to 15.
		feed.itemList.Single(i => i.GetComponent<ActivityFeedItem>().nameLabel.text == "news").SendMessage("OnClick");
		Host.RunFrames(1);
		Assert.Equal(15, feed.tableTransform.childCount);
		Assert.Equal(15, feed.serializableItemList.Count);

		// A tab manager and five page buttons, each with a toggle and a tab number, let
		// GoToTargetMenuPage press a tab.
		MenuHeaderTabManager tabs = TrickScene.Make<MenuHeaderTabManager>("tabs");
		tabs.blurTweener = tabs.gameObject.AddComponent<TweenAlpha>();
		feed.pageButtons = new CheckBoxTweenSprite[5];
		for (int i = 0; i < 5; i++)
		{
			feed.pageButtons[i] = TrickScene.Make<CheckBoxTweenSprite>("tab" + i);
			feed.pageButtons[i].toggle = feed.pageButtons[i].gameObject.AddComponent<UIToggle>();
			feed.pageButtons[i].tabManager = tabs;
			feed.pageButtons[i].tabNo = i;
		}
		feed.GoToTargetMenuPage(MenuPage.LevelSelect);
		Assert.True(feed.pageButtons[2].toggle.value);
		Assert.Contains(Host.log, l => l.Contains("MenuPageVisit:3 Spots Screen"));
	}

	[Fact]
	public void TheHundredStarsCrossingAndTheTwentiethBoardEachUnlockOnce()
	{
		MakeAchievements();
		// Adding 4 to 95 gives 99, 103 and 107. Only the step to 103 crosses 100, and the step to
		// 107 must not unlock again.
		PlayerManager.stars = 95;
		for (int i = 0; i < 3; i++)
		{
			PlayerManager.stars += 4;
			Assert.Equal(i < 1 ? 0 : 1, Unlocks("ACHIEVEMENT_ID_GET_BUCKS"));
		}
		// The 20th board unlocks DECK_COLLECTOR, and boards 21 to 25 must not unlock it again.
		for (int i = 1; i <= 25; i++)
		{
			EventManager.OnPurchaseBoard();
			Assert.Equal(i < 20 ? 0 : 1, Unlocks("ACHIEVEMENT_ID_DECK_COLLECTOR"));
		}
	}

	[Fact]
	public void ChallengeSetsTreFlipsAndCopiedRunsUnlockAtTheirCountAndADisabledOrDestroyedManagerStopsCounting()
	{
		TrickScene s = TrickScene.Build();
		// The "Grind Master" set covers frontAxle and fs180; the test expects no unlock after the
		// grinds alone and one unlock after the aerial tricks as well.
		AchievementManager achievements = MakeAchievements(new AchievementManager.ChallengeBasedAchievement { name = "Grind Master", challenges = new ChallengesPanel[] { s.frontAxle, s.fs180 } });
		// The unlock is logged under an id built from the name: "Noob" gives ACHIEVEMENT_ID_NOOB,
		// and "Grind Master" gives ACHIEVEMENT_ID_GRIND_MASTER.
		s.saveRun.achievementOnComplete = true;
		s.saveRun.achievementName = "Noob";
		s.challenges.Initialize();
		EventManager.OnChallengeAction(ChallengeEvent.saveRun);
		Assert.Equal(1, Unlocks("ACHIEVEMENT_ID_NOOB"));
		for (int i = 0; i < 2; i++)
			EventManager.OnTrickAction(new GrindTrick("0400080001"));
		Assert.Equal(0, Unlocks("ACHIEVEMENT_ID_GRIND_MASTER"));
		for (int i = 0; i < 3; i++)
			EventManager.OnTrickAction(new AerialTrick("0300000003"));
		Assert.Equal(1, Unlocks("ACHIEVEMENT_ID_GRIND_MASTER"));

		// Counters live in PlayerPrefs under EventCounter_ keys, so the test presets this one to
		// 998 instead of performing 998 flips.
		PlayerPrefs.SetInt("EventCounter_TreFlips", 998);
		EventManager.OnTrickAction(new AerialTrick("030001040000"));
		EventManager.OnTrickAction(new AerialTrick("030001030000"));
		Assert.Equal(0, Unlocks("ACHIEVEMENT_ID_MASTER_OF_TRES"));
		EventManager.OnTrickAction(new AerialTrick("030001040000"));
		Assert.Equal(1, Unlocks("ACHIEVEMENT_ID_MASTER_OF_TRES"));

		// Preset the same way. The run completed with false must not bring the unlock; the second
		// run completed with true does.
		PlayerPrefs.SetInt("EventCounter_RunsCopied200", 198);
		Run run = new Run();
		run.StartCopyRun();
		run.OnRunComplete(false);
		run.OnRunComplete(true);
		Assert.Equal(0, Unlocks("ACHIEVEMENT_ID_COPY_CAT_200"));
		run.OnRunComplete(true);
		Assert.Equal(1, Unlocks("ACHIEVEMENT_ID_COPY_CAT_200"));

		achievements.TriggerAchievement("Nobody");
		Assert.Contains("Error: Achievement not found!", Host.log);
		// The board bought while the manager is disabled is not counted, so only the enabled
		// purchase reaches the counter, giving 1.
		achievements.enabled = false;
		EventManager.OnPurchaseBoard();
		achievements.enabled = true;
		EventManager.OnPurchaseBoard();
		Assert.Equal(1, PlayerPrefs.GetInt("EventCounter_BoardsUnlocked"));
		Object.Destroy(achievements.gameObject);
		// Destroy takes effect at the end of the frame, so one frame runs before checking that the
		// destroyed manager no longer counts.
		Host.RunFrames(1);
		EventManager.OnPurchaseBoard();
		Assert.Equal(1, PlayerPrefs.GetInt("EventCounter_BoardsUnlocked"));
	}
}
