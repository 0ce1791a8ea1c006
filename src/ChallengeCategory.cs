/*
 * Re-initializes its own challenge panels and counts how many report completed, starting from zero
 * each time.
 */
using UnityEngine;

public class ChallengeCategory : MonoBehaviour {
	
	public ChallengesPanel [] panels;
	
	public int challengesComplete;
	
	public void Initialize()
	{
		challengesComplete = 0;
		
		foreach(var panel in panels)
		{
			panel.Initialize();
			
			if(panel.isCompleted)
				challengesComplete++;
		}
		
	}
}
