/// <summary>
/// Challenge triggers, from basic riding actions and social tasks to tiers for beating ever larger
/// counts of public runs.
/// </summary>
public enum ChallengeEvent
{
	none = 0,
	pushOff,
	brake,
	turn45Deg,
	createRun,
	saveRun,
	dropPin,
	resetToPin,
	passNPlay,
	inviteThreeFriendsSKATE,
	completeGameOfSKATE,
	shareRunOnYoutube,
    beat10PublicRuns,
    beat20PublicRuns,
    beat50PublicRuns,
    beat150PublicRuns,
    beat400PublicRuns,
    beat1000PublicRuns,
    beat3000PublicRuns,
    beat8000PublicRuns,
    beat20000PublicRuns,
    beat60000PublicRuns
}
