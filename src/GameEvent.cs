/// <summary>
/// Named game events, from sharing and inviting to beating runs, with none at zero.
/// </summary>
public enum GameEvent
{
	none = 0,
	shareYoutubeRun,
	inviteFriendToGame,
	playOnlineMatch,
	playPassNPlay,
	beatFriendsRun,
	beatStrangersRun,
	saveRunFirstTimeInLevel
}
