/// <summary>
/// Possible parents for the character object, with none as zero.
/// </summary>
public enum CharacterParent
{
	none = 0,
	board,
	landingArrow,
	boardAir1,
	boardAir2
}
