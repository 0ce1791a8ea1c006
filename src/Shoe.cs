using UnityEngine;

/// <summary>
/// One of the skater's shoes, as a touch sees it: which foot it is and whether it kicks or flips
/// the board.
/// </summary>
public class Shoe : MonoBehaviour
{
	public bool isKickingShoe;
	public bool isFlippingShoe;
	public LeftRight leftRight;
}
