/*
 * Animates the star balance after a purchase. StartCountDown stores the amount and current stars
 * and shows the first step. Each NextCountDownStep call lowers the remainder by one, replays both
 * fades and shows stars plus remainder, stopping at zero.
 */
using UnityEngine;

public class GearTabBalance : MonoBehaviour {

	public TweenAlpha starAlphaTweener;
	public TweenAlpha savingsAlphaTweener;
	
	public UILabel savingsLabel;
	
	public int currencyHeld{set{savingsLabel.text = value.ToString();}}
	public UIM20MenuManager gearMenuManager;
	private int _savings;

	private int _count = 20;

	public bool StartCountDown (int no) 
	{
		_count = no;
		_savings = PlayerManager.stars;
		NextCountDownStep();
		return true;
	}
	
	public void NextCountDownStep()
	{
		if(_count > 0)
		{
			_count--;
			starAlphaTweener.tweenFactor = 0;
			savingsAlphaTweener.tweenFactor = 0;
			starAlphaTweener.PlayForward();
			savingsAlphaTweener.PlayForward();
			currencyHeld = _savings + _count;
		}
	}
	
	void OnEnable()
	{
		starAlphaTweener.tweenFactor = 1;
		savingsAlphaTweener.tweenFactor = 1;
	}
	
	
}
