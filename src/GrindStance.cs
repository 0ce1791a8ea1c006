/// <summary>
/// Grind stance, with normal as zero and switch as one.
/// </summary>
public enum GrindStance
{
	normal = 0,
	switchStance
}
