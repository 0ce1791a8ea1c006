/// <summary>
/// Invert rotation amounts in 180-degree steps, in F and B forms, up to 1080.
/// </summary>
public enum InvertRotType
{
	none = 0,
	F180,
	B180,
	F360,
	B360,
	F540,
	B540,
	F720,
	B720,
	F900,
	B900,
	F1080,
	B1080
}
