/*
 * Colours a five-letter counter and the four dots between its letters. It lights as many letters
 * as have been earned and the dots before the last lit letter. Optionally, one character blinks by
 * enabling its TweenColor.
 */
using UnityEngine;

public class SKATELabel : MonoBehaviour {
	
	// labels to be light and dark
	public UILabel[] SKATE;
	public UILabel[] DOTS;
	public Color colorLight;
	public Color colorDark;
	
	// Set the colours correctly
	public void SetSKATELetters(int numOfLettersSpelledOut, bool blinkLastDot)
	{
		// The loop bounds are fixed, so SKATE needs five labels and DOTS four; e.g. 3 letters
		// lights SKATE[0..2] and DOTS[0..1].
		for(int i = 0; i < 5; i ++)
		{
			if(i < numOfLettersSpelledOut)
			{
				SKATE[i].color = colorLight;
			}else
			{
				SKATE[i].color = colorDark;
			}
		}
		
		for(int i = 0; i < 4; i ++)
		{
			if(i < (numOfLettersSpelledOut - 1))
			{
				DOTS[i].color = colorLight;
			}else
			{
				DOTS[i].color = colorDark;
			}
		}
		
		if(blinkLastDot)
		{
			// A count of 0 passes -1, which makes SKATE[0] blink instead of a dot; a count of 2
			// blinks DOTS[1]; a count of 5 matches no dot, so none blink.
			SetBlinkingCharacter((numOfLettersSpelledOut - 1));
		}else{
			AllBlinkingOff();
		}
	}
	
	void SetBlinkingCharacter(int blinkingChar)
	{
			
		if(blinkingChar == -1)
		{
			SKATE[0].GetComponent<TweenColor>().enabled = true;
		}else
		{
			SKATE[0].GetComponent<TweenColor>().enabled = false;
		}
		
		// Every dot other than the chosen index has its tween disabled, so at most one dot blinks.
		for(int i = 0; i < DOTS.Length; i ++)
		{
			if(i == blinkingChar)
			{
				DOTS[i].GetComponent<TweenColor>().enabled = true;
			}else
			{
				DOTS[i].GetComponent<TweenColor>().enabled = false;
			}
		}
		
		
	}
	
	void AllBlinkingOff()
	{
		for(int i = 0; i < DOTS.Length; i ++)
		{
			DOTS[i].GetComponent<TweenColor>().enabled = false;
		}
		
		SKATE[0].GetComponent<TweenColor>().enabled = false;
	}
}
