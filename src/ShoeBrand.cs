/// <summary>
/// Shoe brand choices, numbered from zero in declaration order.
/// </summary>
public enum ShoeBrand
{
	nike = 0,
	vans,
	supra,
	lakai,
	etnies,
	es,
	emerica,
	dc
}
