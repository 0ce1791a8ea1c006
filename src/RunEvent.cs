/// <summary>
/// Something the player does during a run. Tricks derive from it.
/// </summary>
public class RunEvent
{
	public enum PlayerAction { grind, skill, aerialTrick, manual }
}
