/// <summary>
/// Grind jump direction, with frontside as zero and backside as one.
/// </summary>
public enum GrindJumpDir
{
	frontside = 0,
	backside
}
