/// <summary>
/// Left or right selector, with left as zero.
/// </summary>
public enum LeftRight
{
	left = 0,
	right
}
