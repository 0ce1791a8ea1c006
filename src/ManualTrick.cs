/// <summary>
/// Id layout: 07 FR, with FrontRear, the wheels the board balances on: 0701 is "REAR MANUAL". The
/// icon is the plain board, upside down for a front manual.
/// </summary>
public class ManualTrick : Trick
{
	public ManualTrick(string trickId)
	{
		this.trickId = trickId;
		FrontRear wheels = (FrontRear)Field(1);

		trickName = Words(wheels) + " " + Words(PlayerAction.manual);
		iconName = "Plain-Board";
		spriteVertFlip = wheels == FrontRear.front;
	}
}
