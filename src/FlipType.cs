/// <summary>
/// Flip kinds from single to quadruple kickflips and heelflips, with none at zero.
/// </summary>
public enum FlipType
{
	none = 0,
	kickflip,
	heelflip,
	doubleKickflip,
	doubleHeelflip,
	tripleKickflip,
	tripleHeelflip,
	quadKickflip,
	quadHeelflip
}
