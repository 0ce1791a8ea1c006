/// <summary>
/// A basic skill (push off, brake, turn...) done as a trick; its id is the challenge event's name,
/// as a skill panel's id is.
/// </summary>
public class BasicSkillsTrick : Trick
{
	public ChallengeEvent challengeEvent;

	public BasicSkillsTrick(ChallengeEvent challengeEvent)
	{
		this.challengeEvent = challengeEvent;
		trickId = challengeEvent.ToString();
		trickName = Words(challengeEvent);
		iconName = trickId;
	}
}
