/// <summary>
/// Menu pages, with the activity feed first at zero and the run browser last.
/// </summary>
public enum MenuPage
{
	ActivityFeed = 0,
	GearScreen,
	LevelSelect,
	MultiPlayer,
    RunBrowser
}
