/// <summary>
/// Wheel brand choices, with none at zero.
/// </summary>
public enum WheelBrand
{
	none = 0,
	pig,
	spitfire,
	gold,
	force
}
