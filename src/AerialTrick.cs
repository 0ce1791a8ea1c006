/// <summary>
/// Id layout: 03 JJ FF SS BB II, with JumpType, FlipType, SpinType (the board's spin), BodyRotType
/// and InvertRotType. 030001040000 is an ollie kickflip with a BS360 spin, a tre flip, named
/// "KICKFLIP BS360"; 0300000003 is a frontside 180 ollie, "FS180 OLLIE".
/// The icon is the flip, spin and invert names joined ("kickflip_BS360"), or "Plain-Board" for a
/// plain jump; a nollie turns it upside down, a switch jump mirrors it and fakie does both. The
/// body rotation icon is its angle ("180"), mirrored for backside.
/// </summary>
public class AerialTrick : Trick
{
	public AerialTrick(string trickId)
	{
		this.trickId = trickId;
		JumpType jump = (JumpType)Field(1);
		FlipType flip = (FlipType)Field(2);
		SpinType spin = (SpinType)Field(3);
		BodyRotType bodyRot = (BodyRotType)Field(4);
		InvertRotType invert = (InvertRotType)Field(5);

		string flipName = flip == FlipType.none ? string.Empty : flip.ToString();
		string spinName = spin == SpinType.none ? string.Empty : spin.ToString();
		string invertName = invert == InvertRotType.none ? string.Empty : invert.ToString();
		string bodyRotName = bodyRot == BodyRotType.none ? string.Empty : bodyRot.ToString();
		bool boardTrick = flipName + spinName + invertName != string.Empty;

		trickName = JoinNonEmpty(" ",
			bodyRotName,
			jump != JumpType.ollie || !boardTrick ? Words(jump) : string.Empty,
			Words(invertName), Words(flipName), Words(spinName));

		iconName = boardTrick ? JoinNonEmpty("_", flipName, spinName, invertName) : "Plain-Board";
		spriteVertFlip = jump == JumpType.nollie || jump == JumpType.fakie;
		spriteHorzFlip = jump == JumpType.switchStance || jump == JumpType.fakie;
		bodyRotIconName = bodyRotName.Length > 2 ? bodyRotName.Substring(2) : string.Empty;
		bodyRotHorzFlip = bodyRotName.StartsWith("BS");
	}
}
