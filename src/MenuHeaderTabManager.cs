/*
 * Switches the menu's header tabs behind a blur overlay and logs each page visit to Flurry and
 * GameAnalytics. CheckTab records the previous and requested tabs and starts the blur tween
 * forward. When the blur is fully on, TabInitFinished leaves the showroom if tab 1 is being left,
 * shows the requested tab, and fades the blur out unless the requested tab is 1. For tab 1,
 * ShowRoomInitFinished does the fade instead. SnapToTab shows a tab at once with no blur.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class MenuHeaderTabManager : MonoBehaviour
{
	public TweenAlpha blurTweener;
	public Transform blurBackground;
	public CameraFader gearCamFade;
	public PlayMakerFSM[] tabFSMs;
	public Transform[] toggledTransforms;
	public UIToggle[] uiToggleTabs;
	public UIM20MenuManager m20ManagerScript;

	private int _outgoingTab;
	private int _incomingTab;
	private int _currentTab;
	
	public int currentTab
	{
		get{return _currentTab;}
	}

	#region TAB CHECKS
	
	
	public void CheckTab1()
	{
		CheckTab(0);
	}
	
	public void CheckTab2()
	{
		CheckTab(1);
	}

	public void CheckTab3()
	{
        CheckTab(2);
	}
	
	public void CheckTab4()
	{
		CheckTab(3);
	}
	
	public void CheckTab5()
	{
		CheckTab(4);
	}

	public string GetCurrentPageName()
	{
		return GetPageName(currentTab);
	}
	
	private string GetPageName(int tabNo)
	{
		switch(tabNo)
		{
			// Indices 0 to 4 map to page names; any other index gives "Null Value". For example,
			// CheckTab(2) logs "3 Spots Screen".
			case 0: return "1 Player Screen";
			case 1: return "2 Gear Screen";
			case 2: return "3 Spots Screen";
			case 3: return "4 Games Screen";
			case 4: return "5 Runs Screen";
		}
		return "Null Value";		
	}

    public void OnOpenChallengesScreen()
    {
        Dictionary<string, string> eventParams = new Dictionary<string, string>
				{
					{"Page", "1.2 Challenges"},
				};

        // Flurry logging is skipped only in the macOS editor, while the GameAnalytics event is
        // always sent.
        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            FlurryAgent.Instance.logEvent("Menu Page Visit", eventParams);
        }

        GameAnalytics.NewDesignEvent("MenuPageVisit:" + "12Challenges");
    }

    public void OnOpenPassNPlayScreen()
    {
		Dictionary<string, string> eventParams = new Dictionary<string, string>
				{
					{"Page", "4.1 Pass N Play"},
				};

        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            FlurryAgent.Instance.logEvent("Menu Page Visit", eventParams);
        }

        GameAnalytics.NewDesignEvent("MenuPageVisit:" + "41PassNPlay");
    }

    public void OnOpenOnlineMatchScreen()
    {
        Dictionary<string, string> eventParams = new Dictionary<string, string>
				{
					{"Page", "4.2 Online Match"},
				};

        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            FlurryAgent.Instance.logEvent("Menu Page Visit", eventParams);
        }

        GameAnalytics.NewDesignEvent("MenuPageVisit:" + "42OnlineMatch");
    }

	public void CheckTab(int tabNo)
	{
        Dictionary<string, string> eventParams = new Dictionary<string, string>
            {
                {"Page", GetPageName(tabNo)},
                {"Triggered By", "Menu Tab Push"},
            };

        if (Application.platform != RuntimePlatform.OSXEditor)
        {
            FlurryAgent.Instance.logEvent("Menu Page Visit", eventParams);
        }
	    GameAnalytics.NewDesignEvent("MenuPageVisit:" + GetPageName(tabNo));
        // The previous request, not _currentTab, becomes the outgoing tab, so TabInitFinished can
        // tell when the showroom (tab 1) is being left.
        _outgoingTab = _incomingTab;
		_incomingTab = tabNo;
		
		// The blur only restarts from fully clear. If a tween is already running, the new tab is
		// just recorded and picked up when that tween ends.
		if (blurTweener.tweenFactor == 0)
		{
			blurTweener.tweenFactor = 0;
			blurTweener.Play();
		}
	}

	#endregion
	
	#region TWEEN END CALLBACKS
	
	public void TabInitFinished()
	{
		// Only a fully covered overlay acts here, so a reverse fade that ends at zero does
		// nothing.
		if (blurTweener.tweenFactor == 1.0f)    //if the overlay tween completes fully, do the below
		{
			if (_outgoingTab == 1)
			{
			    UIManager.Instance.M20Manager.thisFSM.Fsm.Event("LeaveShowroom");
			}
			
			if(UIManager.Instance.isLeavingShowroom == false)
			{
				SelectTab();        
			}
			else
			{
				UIManager.Instance.TryCloseMenuAfterLeaveShowroom();
			}
			// For tab 1 the overlay stays until ShowRoomInitFinished calls FadeOutOverlay.
			if(_incomingTab != 1)
			{                                   //if coming back to showroom, remain until finished init, else fade immediately
				blurBackground.active = true;
				FadeOutOverlay();
			}
		}
	}

	public void ShowRoomInitFinished()
	{
		FadeOutOverlay();
	}
	
	public void FadeOutOverlay()
	{
		// Setting the factor to 1 first makes the reverse fade always start from full cover.
		blurTweener.tweenFactor = 1.0f;
		blurTweener.PlayReverse();
	} 
	
	#endregion
	
	#region TAB CHECKS
	
	/// <summary>
	/// Use Instantly to initially setup a tab without triggering its relevant tween (FX/VFX).
	/// </summary>
	/// <param name='tabIn'>
	/// Tab in.
	/// </param>
	public void SnapToTab(int tabIn)
	{
		blurTweener.tweenFactor = 0;
		// Zeroing the texture alpha hides the overlay at once without a fade.
		blurTweener.gameObject.GetComponent<UITexture>().color = new Color(1,1,1,0);
		_incomingTab = tabIn;
		SelectTab();
	}
	
	public void SnapToCurrentTab()
	{
		SelectTab();
	}
	
	private void SelectTab()
	{
		// uiToggleTabs needs at least as many entries as toggledTransforms. Only the incoming
		// toggle is set, and the others are left as they are.
		for(int i = 0; i < toggledTransforms.Length; i++)
		{
			if(i == _incomingTab)
			{
				toggledTransforms[i].active = true;
				uiToggleTabs[i].value = true;
			}
			else
			{
				toggledTransforms[i].active = false;
			}
		}
		
		// Showing tab 1 also enters the M20 manager's current state.
		if(_incomingTab == 1)
		{
			m20ManagerScript.EnterCurrentState();
		}
		
		_currentTab = _incomingTab;
	}
	
	
	#endregion


}
