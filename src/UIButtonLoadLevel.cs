/*
 * Loads the chosen level's scene on click when isClickable is set and that scene isn't already
 * loaded. Before loading it logs the level to Flurry (skipped in the macOS editor) and to
 * GameAnalytics, and for the tutorial level it also asks TutorialManager to redo the tutorial on
 * load.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class UIButtonLoadLevel : MonoBehaviour
{
	public LevelPanel levelPanel;
	public bool isClickable;
	
	void OnClick()
	{
		if(isClickable)
		{
			if(Application.loadedLevelName != levelPanel.levelName)
			{
				if(levelPanel.levelName == "Tutorial_Final")
				{
					Debug.LogError("1");
					TutorialManager.Instance.RedoTutOnLevelLoad();
				}
				
				Dictionary<string, string> flurryParams = new Dictionary<string, string>();
				flurryParams.Add("Level", levelPanel.levelName);
				flurryParams.Add("Triggered By", "Level Select Button");
				
				if (Application.platform != RuntimePlatform.OSXEditor) {
					FlurryAgent.Instance.logEvent ("Main Menu Page Visit", flurryParams);
				}

				// Example: the level "Cave" sends "LevLoad:Cave:BtnPsh".
				GameAnalytics.NewDesignEvent("LevLoad:" + levelPanel.levelName + ":BtnPsh");
				
				GameManager.Instance.LoadNewScene(levelPanel.levelName);
				
			}
		}
	}
}
