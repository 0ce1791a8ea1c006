/// <summary>
/// Front or rear selector, with front as zero and rear as one.
/// </summary>
public enum FrontRear
{
	front = 0,
	rear
}
