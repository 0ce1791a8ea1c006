/// <summary>
/// Truck brand choices, with none at zero.
/// </summary>
public enum TruckBrand
{
	none = 0,
	venture,
	independent,
	theeve,
	thunder,
	orion
}
