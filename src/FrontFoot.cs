/// <summary>
/// Which foot is in front, with left as zero and right as one.
/// </summary>
public enum FrontFoot
{
	left = 0,
	right
}
