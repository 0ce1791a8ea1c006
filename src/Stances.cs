/// <summary>
/// Rider stance, with regular as zero and goofy as one.
/// </summary>
public enum Stances
{
	regular = 0,
	goofy
}
