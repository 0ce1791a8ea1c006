/// <summary>
/// Board brand choices, numbered from zero in declaration order.
/// </summary>
public enum BoardBrand
{
	toymachine = 0,
	girl,
	real,
	foundation,
	zero,
	baker,
	deathwish,
	dgk,
	revive
}
