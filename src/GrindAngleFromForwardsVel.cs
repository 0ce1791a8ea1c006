/// <summary>
/// noneDown is 9. The Down set has no 90-degree or minus180 members.
/// </summary>
public enum GrindAngleFromForwardsVel
{
	none = 0,
	plus45,
	minus45,
	plus90,
	minus90,
	plus135,
	minus135,
	plus180,
	minus180,

	// Down = at an angle pointing back towards the board
	noneDown,
	plus45Down,
	minus45Down,
	plus135Down,
	minus135Down,
	plus180Down
}
