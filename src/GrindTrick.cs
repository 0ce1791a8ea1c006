/// <summary>
/// Id layout: 04 GS BP AN LR JD, with GrindStance, GrindBoardPoint (where the board meets the
/// rail), GrindAngleFromForwardsVel (the board's angle to its travel), LeftRight (the hand the rail
/// is on) and GrindJumpDir (frontside or backside onto the rail). 0400080001 is a front axle grind
/// with the rail on the right hand, "FRONTSIDE FRONT AXLE GRIND".
/// The icon is the board point's name, mirrored for a rail on the right and upside down for a
/// switch grind; the angle icon is the angle without its sign ("45"), mirrored for minus angles.
/// </summary>
public class GrindTrick : Trick
{
	/// <summary>
	/// The same grind with the rail on the other hand.
	/// </summary>
	public string flippedHandTrickId;

	public GrindTrick(string trickId)
	{
		this.trickId = trickId;
		GrindStance stance = (GrindStance)Field(1);
		GrindBoardPoint boardPoint = (GrindBoardPoint)Field(2);
		GrindAngleFromForwardsVel angle = (GrindAngleFromForwardsVel)Field(3);
		LeftRight hand = (LeftRight)Field(4);
		GrindJumpDir jumpDir = (GrindJumpDir)Field(5);

		flippedHandTrickId = WithField(4, hand == LeftRight.left ? (int)LeftRight.right : (int)LeftRight.left);

		trickName = JoinNonEmpty(" ",
			stance == GrindStance.switchStance ? Words(stance) : string.Empty,
			Words(jumpDir), Words(boardPoint),
			angle == GrindAngleFromForwardsVel.none ? string.Empty : Words(angle),
			Words(PlayerAction.grind));

		iconName = boardPoint.ToString();
		spriteHorzFlip = hand == LeftRight.right;
		spriteVertFlip = stance == GrindStance.switchStance;
		bodyRotIconName = angle == GrindAngleFromForwardsVel.none ? string.Empty : angle.ToString().Replace("plus", "").Replace("minus", "");
		bodyRotHorzFlip = angle.ToString().StartsWith("minus");
	}
}
