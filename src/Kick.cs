/// <summary>
/// Which kick is used, nose or tail, with none at zero.
/// </summary>
public enum Kick
{
	none = 0,
	nose,
	tail
}
