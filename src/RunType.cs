/// <summary>
/// Run source: the user's own, a public run or a friend's, numbered from zero.
/// </summary>
public enum RunType
{
	userRun = 0,
	publicRun,
	friendRun
}
