/// <summary>
/// Board contact points for grinds, from kicks and axles to grip tape.
/// </summary>
public enum GrindBoardPoint
{
	none = 0,
	noseKick,
	middle,
	tailKick,
	noseAxle,
	tailAxle,
	frontKick,
	rearKick,
	frontAxle,
	rearAxle,
	bothAxles,
	gripTape,
	noseAxleBoard,
	tailAxleBoard
}
