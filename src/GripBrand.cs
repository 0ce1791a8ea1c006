/// <summary>
/// Grip brand choices, with none as zero.
/// </summary>
public enum GripBrand
{
	none = 0,
	mob,
	shakejunt,
	brostyle,
	amgrip,
}
