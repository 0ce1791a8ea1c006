/// <summary>
/// Two feed item kinds, with passive fixed at zero and active at one.
/// </summary>
public enum ActivityFeedItemType
{
	passive = 0,
	active
}
