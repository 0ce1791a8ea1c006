/// <summary>
/// Flip levels one to four, each in an L and an R form.
/// </summary>
public enum FlipTypeDir
{
	none = 0,
	LFLIP1,
	RFLIP1,
	LFLIP2,
	RFLIP2,
	LFLIP3,
	RFLIP3,
	LFLIP4,
	RFLIP4,
}
