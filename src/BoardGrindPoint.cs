/// <summary>
/// Point along the board used for a grind: middle, nose or tail.
/// </summary>
public enum BoardGrindPoint
{
	middle = 0,
	nose,
	tail
}
