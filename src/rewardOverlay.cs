/*
 * Shows a star count and player score on labels, and the setters keep the labels in step.
 * SetBeforeCountDown puts the changes into the FSM counters and takes them off the shown values,
 * so the FSM can count back up one step at a time.
 */
using UnityEngine;

public class RewardOverlay : MonoBehaviour 
{
	public PlayMakerFSM rewardOverlayFSM;
	public UILabel starsLabel;
	public UILabel playerScoreLabel;
	private int _stars;
	private int _playerScore;
	
	public int stars
	{
		get
		{
			return _stars;
		}
		
		set
		{
			starsLabel.text = value.ToString();
			_stars = value;
		}
	}
	
	public int playerScore
	{
		get
		{
			return _playerScore;
		}
		
		set
		{
			playerScoreLabel.text = value.ToString();
			_playerScore = value;
		}
	}
	
	/// <summary>
	/// Example: stars 10 and starChange 3 show 7 and set starCounter to 3; three CountUpStars calls
	/// bring the display back to 10.
	/// </summary>
	public void SetBeforeCountDown(int starChange, int playerScoreChange)
	{
		rewardOverlayFSM.FsmVariables.GetFsmInt("starCounter").Value = starChange;
		rewardOverlayFSM.FsmVariables.GetFsmInt("playerScoreCounter").Value = playerScoreChange;
		stars -= starChange;
		playerScore -= playerScoreChange;
	}

	public void CountUpStars()
	{
		stars ++;
	}
	
	public void CountUpPlayerScore()
	{
		playerScore ++;
	}

	public void CountDownPlayerScore()
	{
		playerScore --;
	}
}
