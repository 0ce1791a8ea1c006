/// <summary>
/// Jump kinds: ollie, nollie, switch stance or fakie, numbered from zero.
/// </summary>
public enum JumpType
{
	ollie = 0,
	nollie,
	switchStance,
	fakie
}
