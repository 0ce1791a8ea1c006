/*
 * Write-only properties that set the tutorial overlay's labels; counter shows the value against
 * panelCount.
 */
using UnityEngine;

public class TutorialOverlay : MonoBehaviour 
{
	public int panelCount;
	public UILabel counterLabel;
	public UILabel line1Label;
	public UILabel line2Label;
	
	/// <summary>
	/// Example: value 2 with panelCount 5 shows "2/5".
	/// </summary>
	public int counter
	{
		set
		{
			counterLabel.text = value.ToString() + "/" + panelCount.ToString();
		}
	}
	
	public string counterText
	{
		set
		{
			counterLabel.text = value;
		}
	}
	
	public string line1
	{
		set
		{
			line1Label.text = value;
		}
	}
	
	public string line2
	{
		set
		{
			line2Label.text = value;
		}
	}
}
