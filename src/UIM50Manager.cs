/*
 * Runs the run browser, a horizontal row of run bars for the player's save slots and for
 * downloaded public runs. Saved bars take the first positions and public bars follow, offset by
 * RunManager.userSaveSlots, and the selected bar and position decide which Run sits in
 * RunManager.Instance.retrievedRun. UpdateSavedRunsList and UpdateRunBrowseList rebuild the bars,
 * and UpdateRunBrowseList also sizes the looked-at flags that selection writes, so it must run
 * before any public bar is selected. Update polls touches every frame to raise or lower the panel,
 * starts pull-to-refresh, toggles the browse and save buttons and redraws the header. After a run,
 * UpdatePublicRunAfterRun applies the rating and star changes, and SaveCurrentRun writes the
 * recorded run to the selected slot.
 */
using System.Collections.Generic;
using Parse;
using I2.Loc;
using UnityEngine;
using GameAnalyticsSDK;

using System.Globalization;

public class UIM50Manager : MonoBehaviour
{
	
	/// <summary>
	/// Upper bound for the printed width of an owner name in runOwnerName; longer names are cut and
	/// end in "...".
	/// </summary>
	public float maxUserNamePixelWidth;
	
	/// <summary>
	/// One flag per public run from the last UpdateRunBrowseList, indexed like _publicRunBars; set
	/// to true when that bar's place is selected.
	/// </summary>
	public bool[] _runsLookedAt;
	/// <summary>
	/// True once every public bar that is not yet beaten has been looked at; beaten runs don't
	/// count, and an empty public list gives true.
	/// </summary>
	bool _hasLookedAtAllRuns
	{
		get
		{
			for(int i = 0; i < _publicRunBars.Count;i++)
			{
				if(!_publicRunBars[i].run.hasBeenBeaten && !_runsLookedAt[i])
				{
					return false;
				}
			}
			return true;
		}
	}
	/// <summary>
	/// A fixed en-US TextInfo, so title-casing of stance names does not depend on the device's
	/// culture.
	/// </summary>
	private TextInfo textInfo = new CultureInfo("en-US",false).TextInfo;
	
	int _currentRunPos;
	/// <summary>
	/// Position in the combined row: below userSaveSlots it indexes _savedRunBars, otherwise
	/// _publicRunBars. Setting it loads that bar's run into currentRun, which also redraws the
	/// stats panel.
	/// </summary>
	public int currentRunPos
	{
		get{return _currentRunPos;}
		set
		{
			_currentRunPos = value;
			currentRun = GetRunBarForPos(value).run;
		}
	}

	/// <summary>
	/// Public runs start at position userSaveSlots, so with 3 save slots positions 3 and up are
	/// public.
	/// </summary>
	public bool currentRunIsPublic
	{
		get{return currentRunPos >= RunManager.userSaveSlots;}	
	}

	public bool currentRunIsBeaten
	{
		get{return currentRun.hasBeenBeaten;}
	}

	/// <summary>
	/// Backed by RunManager.Instance.retrievedRun rather than a field here; setting it refreshes
	/// the stats panel through SetCurrentRunPanelDetails.
	/// </summary>
	public Run currentRun
	{
		get{return RunManager.Instance.retrievedRun;}
		set
		{
			RunManager.Instance.retrievedRun = value;
			SetCurrentRunPanelDetails();
		}
	}

	public float playerElo
	{
		get{return PlayerPrefs.GetFloat("eloRank");}
	}

	public float currentRunElo
	{
		get{return currentRun.eloRank;}
	}

	public string currentRunAge
	{
		get{return currentRun.age;}
	}

	public float currentRunWinPoints
	{
		get{return currentRun.winPoints;}
	}

	public int currentRunWinPointsInt
	{
		// Rounded and never below 1 for display: 0.4 win points shows as 1, 7.6 shows as 8.
		get{return Mathf.Max(Mathf.RoundToInt(currentRun.winPoints), 1);}
	}

	public float currentRunLosePoints
	{
		get{return currentRun.losePoints;}
	}

	public int currentRunLosePointsInt
	{
		get{return Mathf.Max(Mathf.RoundToInt(currentRun.losePoints), 1);}
	}

	public int currentRunStars
	{
		get{return currentRun.stars;}
	}
	
	public RewardOverlay rewardOverlay;
	
	public TweenAlpha refreshRunsLabel;
	public TweenAlpha refreshRunsTriangle;
	public TweenAlpha  tweenRunBarHeaderAlpha;
	public ChallengesManager challengesManager;
	public Transform pullToRefreshNode;
	public Transform runClassNode;
	public GameObject starsGameObject;
	
	public GameObject browserButtonsBrowse;
	public GameObject browserButtonsBrowseFaded;
	
	public GameObject browserButtonsSave;
	public GameObject browserButtonsSaveFaded;
	public GameObject kamcordSaveButton;

	public GameObject panelContents;
	public UITweener runBarPanelTweener;

	public LeaderBoardManager leaderBoardManager;
	
	public string runPanelNeutralLabel;

	public GameObject runBarPrefabSaved;
	public GameObject runBarPrefabPublic;
	public GameObject runBarPrefabEmpty;
	
	public SpringPanel runInfoPanelSpring;
	public UIDragScrollView runInfoPanelScrollView;
	public UIScrollView runInfoPanelDraggable;
	public Collider runInfoPanelDragCollider;
	public GameObject refreshingText;
	
	public  Transform pullUpToRefresh;
	public  Transform runInfoPanel;
	//a scrolling pane at the top of the screen with buttons on it - select one to play a run
	
	public float  screenWidthSpacing;//width of a run bar in world units
	public float  screenWidth;//current width of the screen in world units
	public PlayMakerFSM runPanelFSM;
	public UILabel runPanelRunCategory;
	public UILabel runPanelOwnerName;
	public UILabel runPanelTotalPlays;
	public UILabel runPanelStance;
	public UILabel runPanelWinLose;
	public UILabel runPanelStars;
	public UILabel runClassLabel;
	
	/// <summary>
	/// Set directly by ActivateRun and DeActivateAllRuns, which skips the place tracking and
	/// character toggling the property setter does.
	/// </summary>
	public RunBarTest _currentRunBar;
	public RunBarTest currentRunBar
	{
		get{return _currentRunBar;}
		set
		{
			// Assigning the bar that is already current does nothing, so the old bar is not
			// deactivated and reactivated.
			if(value != _currentRunBar)
			{
				if(_currentRunBar != null)
				{
					_currentRunBar.DeactivateRunAndBar();
				}
				//show char if there is no run (or it is a blank slot)
				if(value != null && !value.isRunNullOrEmpty)
				{
					// A bar holding a run hides the player character; a bar with an empty slot
					// shows it again. A null value toggles neither.
					GameManager.Instance.DeactivateCharacterComponents();
				}
				//hide char if there is a bar with a run on it
				if(value != null && value.isRunNullOrEmpty)
				{
					GameManager.Instance.ActivateCharacterComponents();
				}

				_currentRunBar = value;
				if(value != null)
				{
					_currentRunBar.ActivateRunAndBar();
					SetRunPanelUI();
				
					//try to find the place of the run
					for(int i = 0 ; i < Mathf.Max(_publicRunBars.Count, RunManager.userSaveSlots) ; i ++ )
					{	
						if(i < _savedRunBars.Count && _savedRunBars[i] == _currentRunBar)
						{
							currentRunPlace = i;						
							break;
						}
						
						if(i < _publicRunBars.Count && _publicRunBars[i] == _currentRunBar)
						{
							currentRunPlace = _savedRunBars.Count + i;
							break;
						}
						
					}
				}
			}
		}
	}
	
	
	int __currentPlace;
	/// <summary>
	/// Place in the combined row, with saved bars first and public bars after _savedRunBars.Count.
	/// </summary>
	public int currentRunPlace
	{
		get{return __currentPlace;}
		set
		{
			// Only public places mark a flag: with 3 saved bars, place 5 sets _runsLookedAt[2];
			// places 0 to 2 mark nothing.
			if(value - _savedRunBars.Count >= 0)
			{
				_runsLookedAt[value - _savedRunBars.Count] = true;
			}
			
			// Once every unbeaten public run has been seen, the refresh label and triangle start
			// flashing to prompt a pull-to-refresh.
			if(_hasLookedAtAllRuns)
			{
				_refreshLabelFlashing = true;
			}
			__currentPlace = value;
		}
	}

	public List<RunBarTest> _publicRunBars;
	public List<RunBarTest> _savedRunBars;
	public Transform runBarNode;
	
	/// <summary>
	/// Write-only switch for the two refresh tweens. Both states reset their alpha to 0.4, so the
	/// label stays dim when stopped.
	/// </summary>
	bool _refreshLabelFlashing
	{
		set
		{
			refreshRunsLabel.enabled = value;
			refreshRunsTriangle.enabled = value;
			refreshRunsLabel.alpha = 0.4f;
			refreshRunsTriangle.alpha = 0.4f;
		}
	}
	
	/// <summary>
	/// Takes the RGB of the given colour but keeps the widget's current alpha, so a running alpha
	/// tween is not overridden.
	/// </summary>
	void SetColourOnly(UIWidget theWidget, Color color)
	{
		theWidget.color = new Color(color.r,color.g,color.b,theWidget.color.a);
	}
	
	void ResetAlpha(UIWidget theWidget)
	{
		theWidget.color = new Color(theWidget.color.r,theWidget.color.g,theWidget.color.b,1f);		
	}
	

	/// <summary>
	/// An empty alias, or one that upper-cases to the translated ANONYMOUS term, is shown as the
	/// anonymous term followed by the translated YOU in brackets.
	/// </summary>
	string playerAliasForPanels
	{
		get
		{
			if(PlayerManager.userAlias.ToUpper() == LocalizationManager.GetTermTranslation("ANONYMOUS", false) || PlayerManager.userAlias.ToUpper() == string.Empty)
			{
				return LocalizationManager.GetTermTranslation("ANONYMOUS", false) + " (" +LocalizationManager.GetTermTranslation("YOU", false)+")";
			}
			return PlayerManager.userAlias.ToUpper();
		}		
	}

	/// <summary>
	/// Upper-cased owner name of currentRun, shortened to fit maxUserNamePixelWidth as measured by
	/// NGUIText.
	/// </summary>
	string runOwnerName
	{
		get
		{	
			if(currentRun == null)
			{
				return string.Empty;
			}
			
			string returnString = string.Empty;
			if(currentRun.ownerName == null)
			{
				returnString = "NO NAME FOUND";
			}
			else
			{
				returnString = currentRun.ownerName.ToUpper();
			}
			
			bool isTooLong = NGUIText.CalculatePrintedSize(returnString).x > maxUserNamePixelWidth;
	
			
			// Drops one trailing character at a time until the printed width fits.
			while(NGUIText.CalculatePrintedSize(returnString).x > maxUserNamePixelWidth)
			{
				returnString = returnString.Substring(0,returnString.Length -1);
			}
			
			// If any cut was made, three more characters go so that "..." fits in their place; a
			// name that fits at ten characters out of fourteen ends as seven characters plus
			// "...".
			if(isTooLong)
			{
				returnString = returnString.Substring(0,returnString.Length - 3);
				returnString = returnString+"...";
			}
			return returnString;
		}		
	}

	/// <summary>
	/// Redraws the header label for the selected bar; Update calls it each frame and the
	/// currentRunBar setter calls it on selection. The text depends on whether the panel is fully
	/// up, on the browse or save state and on whether the bar is a save slot. In the refreshing
	/// state neither mode branch runs, so the header keeps its last text.
	/// </summary>
	void SetRunPanelUI()
	{
		if(panelIsUp)
		{
			runPanelOwnerName.enabled = true;
			pullToRefreshNodeActive = false;
			// The run's age is appended only when it has at most five characters; longer age
			// strings are left out.
			runClassLabel.text = _currentRunBar.run.runClass + " " +((currentRunAge.Length > 5)?string.Empty:currentRunAge);
			if(runBrowserState == RunBrowserState.browseMode)
			{
				if(_currentRunBar != null &&  _currentRunBar.run != null && !_currentRunBar.run.isNullOrEmpty)
				{
					tweenRunBarHeaderAlpha.enabled = false;
					ResetAlpha(runPanelRunCategory);
					// The player's own save slots show the player's alias; public bars show the
					// run owner's name.
					if(_currentRunBar.isSaveSlot)
					{
						runPanelRunCategory.text = playerAliasForPanels;
					}
					else
					{
						runPanelRunCategory.text = runOwnerName;
					}
					SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
				}
				else
				{
					tweenRunBarHeaderAlpha.enabled =  false;
					ResetAlpha(runPanelRunCategory);
					runPanelRunCategory.text = LocalizationManager.GetTermTranslation("EMPTY SLOT", false);
					SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
				}
			}
			else if(runBrowserState == RunBrowserState.saveMode)
			{
				SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
				if(_currentRunBar != null && _currentRunBar.isSaveSlot)
				{
					tweenRunBarHeaderAlpha.enabled = false;
					ResetAlpha(runPanelRunCategory);
					// Only a save slot whose run is empty reads as an empty slot here; a filled
					// slot shows the player's alias, the slot being a save target.
					if(_currentRunBar.run != null && _currentRunBar.run.isNullOrEmpty)
					{
						runPanelRunCategory.text =LocalizationManager.GetTermTranslation("EMPTY SLOT", false);
					}
					else
					{
						runPanelRunCategory.text = playerAliasForPanels;
					}
				}
				else
				{
					tweenRunBarHeaderAlpha.enabled = false;
					ResetAlpha(runPanelRunCategory);
					runPanelRunCategory.text = runOwnerName;
				}
			}
		}
		else
		{
			runPanelOwnerName.enabled = false;
			pullToRefreshNodeActive = true;
			runClassLabel.text = string.Empty;
			if(_currentRunBar != null)
			{
				tweenRunBarHeaderAlpha.enabled = false;
				ResetAlpha(runPanelRunCategory);
				if(runBrowserState == RunBrowserState.browseMode)
				{
					if(_currentRunBar != null &&  _currentRunBar.run != null && !_currentRunBar.run.isNullOrEmpty)
					{
						if(challengesManager.isInTutorial)
						{
							if(_currentRunBar.isSaveSlot)
							{
								runPanelRunCategory.text = playerAliasForPanels;
							}
							else
							{
								runPanelRunCategory.text = runOwnerName;
							}
							SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
						}
						else
						{
							if(_currentRunBar.isSaveSlot)
							{
								runPanelRunCategory.text = playerAliasForPanels;
							}
							else
							{
								runPanelRunCategory.text = runOwnerName;
							}
							SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
						}
					}
					else
					{
						runPanelRunCategory.text = LocalizationManager.GetTermTranslation("EMPTY SLOT", false);
						SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
					}
					pullToRefreshNodeActive = true;
				}
				// Save mode turns the pull-to-refresh node off again even though browse mode above
				// would have turned it on.
				if(runBrowserState == RunBrowserState.saveMode)
				{
					pullToRefreshNodeActive = false;
					if(_currentRunBar.isSaveSlot)
					{
						SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
						if(_currentRunBar.run.isNullOrEmpty)
						{
							runPanelRunCategory.text = LocalizationManager.GetTermTranslation("EMPTY SLOT", false);
						}
						else
						{
							runPanelRunCategory.text = playerAliasForPanels;
						}
					}
					else
					{
						if(_currentRunBar.run.isNullOrEmpty)
						{
							runPanelRunCategory.text = LocalizationManager.GetTermTranslation("EMPTY SLOT", false);
						}
						else
						{
							runPanelRunCategory.text = runOwnerName;
						}
						SetColourOnly(runPanelRunCategory,_currentRunBar.runColor);
					}
				}
				
			}
			else
			{		
				
				
				//no bar is selected, prompt user to select one
				if(runBrowserState == RunBrowserState.browseMode)
				{
					SetColourOnly(runPanelRunCategory,Color.white);
					runPanelRunCategory.text = LocalizationManager.GetTermTranslation("Runs.BrowseRuns", false)+"...";
					pullToRefreshNodeActive = true;
					tweenRunBarHeaderAlpha.enabled = false;
					ResetAlpha(runPanelRunCategory);
				}
				else if(runBrowserState == RunBrowserState.saveMode)
				{
					SetColourOnly(runPanelRunCategory,Color.white);
					runPanelRunCategory.text = LocalizationManager.GetTermTranslation("SELECT SLOT TO SAVE RUN IN", false)+"...";
					pullToRefreshNodeActive = false;
					tweenRunBarHeaderAlpha.enabled = true;
				}
			}
		}
	}

	/// <summary>
	/// Fills the plays, stance, stars and win/lose labels from currentRun. Public runs show stars
	/// and "Win +8 / Lose -3" style points until beaten, then "completed"; user runs never show
	/// stars. In save mode the owner-name label becomes a "Save?" or "OVERWRITE?" prompt.
	/// </summary>
	public void SetCurrentRunPanelDetails()
	{
		runPanelOwnerName.text = string.Empty;
		if(currentRun.runType == RunType.publicRun)
		{
			if(runBrowserState == RunBrowserState.browseMode)
			{
				// An empty public run in browse mode means no run was fetched for that bar, so the
				// panel shows a server message instead of stats.
				if(currentRun.isNullOrEmpty)
				{	
					starsGameObject.SetActive(false);
					runPanelTotalPlays.text = LocalizationManager.GetTermTranslation("Could not reach server", false);
					runPanelStance.text = string.Empty;
					runPanelWinLose.text = string.Empty;
				}
				else
				{
					runPanelTotalPlays.text = currentRun.plays+" "+LocalizationManager.GetTermTranslation("Plays", false);
					// A missing stance reads as "Regular"; otherwise the stance is lower-cased
					// then title-cased, so "GOOFY" becomes "Goofy", before the translated stance
					// word.
					runPanelStance.text = textInfo.ToTitleCase((currentRun.stance == null || currentRun.stance == string.Empty)?"Regular":currentRun.stance.ToLower())+" "+LocalizationManager.GetTermTranslation("Player.Stance", false).ToLower();
					if(!currentRun.hasBeenBeaten)
					{
						starsGameObject.SetActive(true);
						runPanelStars.text = currentRunStars.ToString();
						runPanelWinLose.text = LocalizationManager.GetTermTranslation("Win", false)+" +"+currentRunWinPointsInt+" / "+LocalizationManager.GetTermTranslation("Lose", false)+" -"+currentRunLosePointsInt;
					}
					else
					{
						starsGameObject.SetActive(false);
						runPanelStars.text = string.Empty;
						runPanelWinLose.text = LocalizationManager.GetTermTranslation("completed", false);
					}
				}
			}
			else if(runBrowserState == RunBrowserState.saveMode)
			{
                runPanelTotalPlays.text = currentRun.plays + " " + LocalizationManager.GetTermTranslation("Plays", false);
				runPanelStance.text = textInfo.ToTitleCase((currentRun.stance == null || currentRun.stance == string.Empty) ? "Regular" : currentRun.stance.ToLower()) + " " + LocalizationManager.GetTermTranslation("Player.Stance", false).ToLower();
				if (!currentRun.hasBeenBeaten)
				{
					starsGameObject.SetActive(true);
					runPanelStars.text = currentRunStars.ToString();
					runPanelWinLose.text = LocalizationManager.GetTermTranslation("Win", false) + " +" + currentRunWinPointsInt + " / " + LocalizationManager.GetTermTranslation("Lose", false) + " -" + currentRunLosePointsInt;
				}
				else
				{
					starsGameObject.SetActive(false);
					runPanelStars.text = string.Empty;
					runPanelWinLose.text = LocalizationManager.GetTermTranslation("completed", false);
				}
			}
		}
		else if(currentRun.runType == RunType.userRun)
		{
			starsGameObject.SetActive(false);
			if(currentRun.isNullOrEmpty)
			{
				//emptysaveslot
				if(runBrowserState == RunBrowserState.saveMode)
					runPanelOwnerName.text = LocalizationManager.GetTermTranslation("Save", false)+"?";
				runPanelTotalPlays.text = string.Empty;
				runPanelStance.text = string.Empty;
				runPanelWinLose.text = string.Empty;
			}
			else
			{
				//save slot, with a run saved
				if(runBrowserState == RunBrowserState.saveMode)
					runPanelOwnerName.text = LocalizationManager.GetTermTranslation("OVERWRITE", false)+"?";
				runPanelTotalPlays.text = currentRun.plays+" "+LocalizationManager.GetTermTranslation("Plays", false);
				runPanelStance.text = textInfo.ToTitleCase((currentRun.stance == null || currentRun.stance == string.Empty)?"Regular":currentRun.stance.ToLower())+" "+LocalizationManager.GetTermTranslation("Player.Stance", false).ToLower();
				runPanelWinLose.text = string.Empty;
			}
		}
	}
	
	//reset the ui and parse data so that nothing is left over from before
	public void Initialize()
	{
		
		leaderBoardManager.Initialize();
		
		
	}
	
	
	/// <summary>
	/// The tutorial is treated as done only when PlayerManager.tutorialComplete is exactly 1.
	/// </summary>
	bool tutorialComplete
	{
		get	{ return (PlayerManager.tutorialComplete == 1);	}
	}
	
	
	/// <summary>
	/// Write-only. Turning it on shows the pull-to-refresh node and enables the drag collider only
	/// after the tutorial, and hides the run class node; turning it off does the reverse, so the
	/// class node and the refresh node are never shown together.
	/// </summary>
	bool pullToRefreshNodeActive
	{
		set
		{
			if( value)
			{
				runInfoPanelDragCollider.enabled = tutorialComplete;
				pullToRefreshNode.active = tutorialComplete;
				runClassNode.active = false;
			}
			else
			{
				runInfoPanelDragCollider.enabled = false;
				pullToRefreshNode.active = false;
				runClassNode.active = true;
			}
		}
	}
	
	
	public void RefreshHighScores(Dictionary<string,object> dict)
	{
		leaderBoardManager.RefreshHighScores(dict);
		
	}
	
	
	
	/// <summary>
	/// Rebuilds the saved bars from savedRunList, using the empty-slot prefab for empty runs. Each
	/// bar's slot and position equals its index in the list.
	/// </summary>
	public void UpdateSavedRunsList(List<Run> savedRunList)
	{
		ClearRunBarList(_savedRunBars);//clear existing run bars, so that they won't look like they are part of the public list while they are still loading
		_savedRunBars = new List<RunBarTest>();
		
		for(int i = 0; i < savedRunList.Count; i ++)
		{
			if(savedRunList[i].isNullOrEmpty)
			{	
				CreateRunBar(runBarPrefabEmpty,savedRunList[i],_savedRunBars,i);
			}
			else
			{
				CreateRunBar(runBarPrefabSaved,savedRunList[i],_savedRunBars,i);
			}
		}
	}
	
	
	/// <summary>
	/// Applies the outcome of playing the current public run. Rating changes use the raw float
	/// points while the reward overlay uses the rounded values, so 0.3 win points adds 0.3 to
	/// eloRank but shows as +1.
	/// </summary>
	public void UpdatePublicRunAfterRun(bool didWin)
	{
		
		if(didWin)
		{
			Dictionary<string,string> runWonFlurryParams = new Dictionary<string,string>() {
			{"Result","Succeed"},
			{"Point Change",currentRunWinPoints.ToString()},
			{"Stars Change",currentRunStars.ToString()},
			{"Level",Application.loadedLevelName}
			};
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				FlurryAgent.Instance.logEvent("Run Attempted",runWonFlurryParams);
			}
			GameAnalytics.NewDesignEvent("RunTry:Win"+Application.loadedLevelName);
			
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Stars", currentRunStars, "Reward", "RunCopy");

			PlayerManager.eloRank += currentRunWinPoints;
			UIManager.Instance.SetPlayerEloRank();
			leaderBoardManager.SetUserElo(PlayerManager.eloRank);
			
			PlayerManager.stars += currentRunStars;
			UIManager.Instance.SetPlayerCurrency();

			rewardOverlay.SetBeforeCountDown(currentRunStars,currentRunWinPointsInt);
			
			// The bar's userRunSaveSlot equals its position, as set by CreateRunBar, so this marks
			// the current bar itself as beaten.
			SetRunBeaten(GetRunBarForPos(currentRunPos).userRunSaveSlot);
			
			// The public cache is indexed from 0, so the combined position is shifted back by
			// userSaveSlots.
			RunManager.Instance.SavePublicRunToFileWithSlotNo(currentRun,currentRunPos - RunManager.userSaveSlots);
		}
		else
		{
			Dictionary<string,string> runLostFlurryParams = new Dictionary<string,string>() {
			{"Result","Fail"},
			{"Point Change",(-currentRunLosePoints).ToString()},
			{"Stars Change",currentRunStars.ToString()},
			{"Level",Application.loadedLevelName}
			};
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				FlurryAgent.Instance.logEvent("Run Attempted",runLostFlurryParams);
			}
			GameAnalytics.NewDesignEvent("RunTry:Lose"+Application.loadedLevelName);
			PlayerManager.eloRank -= currentRunLosePoints;
			UIManager.Instance.SetPlayerEloRank();
			leaderBoardManager.SetUserElo(PlayerManager.eloRank);
			// A loss gives no stars, and the overlay shows the lose points negated.
			rewardOverlay.SetBeforeCountDown(0,-currentRunLosePointsInt);
		}
	}
	
	/// <summary>
	/// Maps a combined position to a bar: with 3 save slots, position 4 returns _publicRunBars[1]
	/// and position 2 returns _savedRunBars[2].
	/// </summary>
	RunBarTest GetRunBarForPos(int pos)
	{
		
		if(pos >= RunManager.userSaveSlots)
		{
			return _publicRunBars[pos - RunManager.userSaveSlots];
		}
		else
		{
			return _savedRunBars[pos];
		}
	}
	
	void SetRunBeaten(int pos)
	{
		RunBarTest theRunBar = GetRunBarForPos(pos);
		theRunBar.run.hasBeenBeaten = true;
		theRunBar.RefreshBeatenUI();

	}
	
	
	/// <summary>
	/// Rebuilds the public bars after a refresh: the looked-at flags are reset to the new count,
	/// the refresh label stops flashing, and bars are placed at positions after the save slots.
	/// </summary>
	public void UpdateRunBrowseList(List<Run> runBrowseList)
	{
		
		_runsLookedAt = new bool[runBrowseList.Count];
	
	
		_refreshLabelFlashing = false;
		
		
		runBarNode.active = true;
		ClearRunBarList(_publicRunBars);//clear existing run bars, so that they won't look like they are part of the public list while they are still loading
		_publicRunBars = new List<RunBarTest>();//clear existing run bars, so that they won't look like they are part of the public list while they are still loading
		
		for(int i = 0; i < runBrowseList.Count; i ++)
		{
			if(runBrowseList[i].isNullOrEmpty)
			{
				CreateRunBar(runBarPrefabPublic,runBrowseList[i],_publicRunBars,i+RunManager.userSaveSlots);
			}
			else
			{
				CreateRunBar(runBarPrefabPublic,runBrowseList[i],_publicRunBars,i+RunManager.userSaveSlots);
			}
		}
		
		// Clears the refreshing state set by the pull gesture in Update, turning the scroll view
		// and spring back on.
		RunRefreshComplete();
	}
	
	public void SetRunBarUp()
	{
	}
	
	
	public void SetRunBarDown()
	{
	}
	
	
	/// <summary>
	/// Cleared in Update whenever no finger is on the screen, so a stale touch can't keep the panel
	/// up.
	/// </summary>
	bool __isTouchingARunBar;
	public bool isTouchingARunBar
	{
		set
		{
			__isTouchingARunBar = value;
			
		}
		
		get
		{
			return __isTouchingARunBar;
		}
	}
	
	/// <summary>
	/// refreshing is entered by pulling the info panel at least 95 units and left when the panel
	/// springs back below 2 units.
	/// </summary>
	public enum RunBrowserState
	{
		browseMode,
		saveMode,
		refreshing
	}
	
	public RunBrowserState runBrowserState;
	public void SetBrowsingMode()
	{
		runBrowserState = RunBrowserState.browseMode;
	}
	
	public void SetSavingMode()
	{
		runBrowserState = RunBrowserState.saveMode;
	}
	
	
	/// <summary>
	/// Fully up only at the tween's end (factor 1 or more); a missing tweener counts as neither up
	/// nor down.
	/// </summary>
	bool panelIsUp
	{
		get
		{
			return (runBarPanelTweener != null)? (runBarPanelTweener.tweenFactor >= 1) : false;
		}
	}
	
	bool panelIsDown
	{
		get
		{
			return (runBarPanelTweener != null)? (runBarPanelTweener.tweenFactor <= 0) : false;
		}
	}
	
	void PanelDown()
	{
		if(runBarPanelTweener == null)
		{
			Debug.LogError("TWEENER NULL");
		}
		else
		{
			runBarPanelTweener.Play(false);
		}
	}

	/// <summary>
	/// Slot of the last save by SaveCurrentRun, compared in Update to decide whether the
	/// recording-save button appears.
	/// </summary>
	int _lastSavedRunSlot;
	

	void Update()
	{
		//stop the touching flag from overriding the event on new touch events
		if (Input.touchCount == 0)
		{
			isTouchingARunBar = false;
		}

		if(isTouchingARunBar)
		{
			// Cancels the pending PanelDown calls so the panel is not pulled down while it is
			// touched or right after it opens.
			CancelInvoke();
			if(!panelIsUp)
			{
				runBarPanelTweener.Play(true);
				

				GameManager.Instance.TryEnterRunBrowser();
				
				if(runBrowserState == RunBrowserState.saveMode)
				{
					browserButtonsSaveFaded.SetActive(true);
					browserButtonsBrowse.SetActive(false);
					browserButtonsBrowseFaded.SetActive(false);
				}
				else
				{
					browserButtonsSaveFaded.SetActive(false);
					if(_currentRunBar != null && _currentRunBar.run != null && !_currentRunBar.run.isNullOrEmpty)
					{
						browserButtonsBrowse.SetActive(true);
						browserButtonsBrowseFaded.SetActive(false);
					}
					else
					{
						browserButtonsBrowse.SetActive(false);
						browserButtonsBrowseFaded.SetActive(true);
					}
				}
			}
		}
		else if(_currentRunBar != null)
		{
			// A new delayed PanelDown is scheduled every untouched frame, so the panel drops about
			// 1.5 seconds after touching stops unless a touch cancels the pending calls.
			Invoke("PanelDown",1.5f);
			_currentRunBar.SetActiveButLow();
		}
		else if(runBrowserState == RunBrowserState.saveMode)
		{
			browserButtonsSaveFaded.SetActive(true);
		}
		
		
		//keep the run info panel down
		if(runInfoPanelDraggable.transform.localPosition.y < 0)
		{
			runInfoPanelDraggable.transform.localPosition = new Vector3(runInfoPanelDraggable.transform.localPosition.x,0f,runInfoPanelDraggable.transform.localPosition.z);
		}
		
		
		//if spring panel out past refresh point, start refresh
		if(runInfoPanelDraggable.transform.localPosition.y > 0 && PlayerManager.tutorialComplete == 1)
		{
			if(Input.touchCount == 0)
			{
				// Once the finger lifts, the spring is enabled so the pulled panel returns.
				runInfoPanelSpring.enabled = true;
			}
			
			if(runBrowserState != RunBrowserState.refreshing)
			{
				// A pull of 95 units or more with a connection starts a refresh: bars are hidden
				// and deactivated, scrolling stops, and new runs are requested.
				// UpdateRunBrowseList and RunRefreshComplete undo this once the runs arrive.
				if(runInfoPanelDraggable.transform.localPosition.y >= 95f && CloudManager.connectionAvailable)
				{
					refreshingText.SetActive(true);
					runBarNode.gameObject.SetActive(false);
					runBrowserState = RunBrowserState.refreshing;
					runInfoPanelSpring.enabled = true;
					DeActivateAllRuns();
					runInfoPanelScrollView.enabled = false;
					_refreshLabelFlashing = false;
					
					if(Application.platform != RuntimePlatform.OSXEditor)
					{
						FlurryAgent.Instance.logEvent("Runs Refreshed");
					}
					GameAnalytics.NewDesignEvent("RunsRefreshed");
					CloudManager.Instance.GetRunsForIncomingLevel();
				}
			}
			
			if(runBrowserState == RunBrowserState.refreshing)
			{
				// The refresh state ends when the spring has brought the panel back near rest,
				// below 2 units.
				if(runInfoPanelDraggable.transform.localPosition.y < 2f)
				{
					runBrowserState = RunBrowserState.browseMode;
				}
			}
		}
		
		if(runBrowserState == RunBrowserState.browseMode)
		{
			browserButtonsSave.SetActive(false);
			browserButtonsSaveFaded.SetActive(false);
			
			if(_currentRunBar != null && _currentRunBar.run != null && !_currentRunBar.run.isNullOrEmpty)
			{
				browserButtonsBrowse.SetActive(true);
				browserButtonsBrowseFaded.SetActive(false);
				TrickManager.Instance.runBrowserTrickListManager.transform.active = true;
				UIManager.Instance.BlurPanelSetActive(false);
			}
			else
			{
				browserButtonsBrowse.SetActive(false);
				browserButtonsBrowseFaded.SetActive(true);
				UIManager.Instance.ClearRunBrowserDisplay();
				TrickManager.Instance.runBrowserTrickListManager.transform.active = false;
				UIManager.Instance.BlurPanelSetActive(true);
			}

			// The recording-save button shows only right after a save, with that saved slot
			// selected, a video recorded for the last run, and the tutorial done.
			if(_hasJustSavedRun && _currentRunBar != null && _currentRunBar.userRunSaveSlot == _lastSavedRunSlot && GameManager.Instance.didRecordVideoLastRun && PlayerManager.tutorialComplete == 1)
			{
				kamcordSaveButton.SetActive(true);
			}
			else
			{
				kamcordSaveButton.SetActive(false);
			}


		}
		
		if(runBrowserState == RunBrowserState.saveMode)
		{
			browserButtonsBrowse.SetActive(false);
			browserButtonsBrowseFaded.SetActive(false);

			// Save is offered only for a selected save-slot bar; a public bar gets the faded
			// button instead.
			if(_currentRunBar == null)
			{
				browserButtonsSave.SetActive(false);
			}
			else
			{
				browserButtonsSave.SetActive(true);
				browserButtonsSaveFaded.SetActive(false);
			}
			
			if(_currentRunBar != null && !_currentRunBar.isSaveSlot)
			{
				browserButtonsSave.SetActive(false);
				browserButtonsSaveFaded.SetActive(true);
			}
			
			if(_currentRunBar != null &&  _currentRunBar.run != null && !_currentRunBar.run.isNullOrEmpty)
			{
				TrickManager.Instance.runBrowserTrickListManager.transform.active = true;
				UIManager.Instance.BlurPanelSetActive(false);
			}
			else
			{
				UIManager.Instance.ClearRunBrowserDisplay();
				TrickManager.Instance.runBrowserTrickListManager.transform.active = false;
				UIManager.Instance.BlurPanelSetActive(true);
			}
		}

		if(panelIsUp)
		{
			panelContents.active = true;
		}
		else
		{
			panelContents.active = false;
		}

		// The header is redrawn every frame, so it follows the panel tween and mode changes
		// without events.
		SetRunPanelUI();
	}

	/// <summary>
	/// Number of tricks in the recorded run, sent with the cloud submission.
	/// </summary>
	int _noOfTricksInRecordedRun {get{return RunManager.Instance.GetTricksInRecordedRun();}}

	public void RunRefreshComplete()
	{
		refreshingText.SetActive(false);
		UIManager.Instance.UICameraEnabled = true;
		runInfoPanelSpring.enabled = true;
		runInfoPanelScrollView.enabled = true;
	}
	
	public bool _hasJustSavedRun;
	
	/// <summary>
	/// Clears the one-save guard so SaveCurrentRun can save again.
	/// </summary>
	public void OnLeavingRunBrowserOrPressingButton()
	{
		_hasJustSavedRun = false;
	}
	
	/// <summary>
	/// Needs a selected bar. It saves at most once until OnLeavingRunBrowserOrPressingButton clears
	/// _hasJustSavedRun, writing the recorded run to the bar's slot and, when cloud features are
	/// on, submitting it. It then re-activates the bar at currentRunPlace.
	/// </summary>
	public void SaveCurrentRun()
	{
		if(!_hasJustSavedRun)
		{
			Dictionary<string,string> runSaveFlurryParams = new Dictionary<string,string>() {
			{"Level",Application.loadedLevelName}
			};
			if(Application.platform != RuntimePlatform.OSXEditor)
			{
				FlurryAgent.Instance.logEvent("Run Saved",runSaveFlurryParams);
			}
			GameAnalytics.NewDesignEvent("RunSave:"+Application.loadedLevelName);
			RunManager.Instance.SaveRecordedRunToFileWithSlot(_currentRunBar.userRunSaveSlot);
			_lastSavedRunSlot = _currentRunBar.userRunSaveSlot;
			_hasJustSavedRun = true;
			
			//submit to cloud
			if(CloudManager.Instance.cloudFeaturesEnabled)
			{
				string runString = RunManager.Instance.GetRecordedRunAsSerializedString();
				// The submission type is 0 after the tutorial and 2 during it.
				int savetype = PlayerManager.tutorialComplete == 1 ? 0 : 2;
			
				CloudManager.Instance.submitRun(runString,true,PlayerController.Instance.stanceString,savetype,_noOfTricksInRecordedRun,_currentRunBar.userRunSaveSlot,null);
			}
			
			ActivateCurrentRun();
			GameManager.Instance.OnFinishSavingRun();
		}
	}
	
	/// <summary>
	/// The object id from the cloud upload is written to the saved bar's run, which is then
	/// rewritten in the user file for that slot (the public cache takes only public runs).
	/// </summary>
	public void AffixObjectIdToRunInSlot(int slot, string objectId)
	{
		// slot indexes _savedRunBars directly, so it must be below the saved bar count.
		_savedRunBars[slot].run.objectId = objectId;
		RunManager.Instance.SavePublicRunToFileWithSlotNo(_savedRunBars[slot].run,slot);
		RunManager.Instance.SaveRunToFileWithUserSlotNo(_savedRunBars[slot].run,slot);
	}
	
	void submitRunEventHandler()
	{
	}
	
	void OnDisable()
	{
	}
	
	
	
	
	public void ActivateFirstRun()
	{
		// Index _savedRunBars.Count is the first public bar in ActivateRun's numbering.
		ActivateRun(_savedRunBars.Count);
	}
	
	public void ActivateCurrentRun()
	{
		ActivateRun(currentRunPlace);
	}

	public void PauseCurrenRun()
	{
		if(_currentRunBar != null)
			_currentRunBar.PauseReplay();
	}
	
	public void UnPauseCurrentRun()
	{
		if(_currentRunBar != null)
			_currentRunBar.UnPauseReplay();
	}
	
	
	/// <summary>
	/// Sets _currentRunBar directly, bypassing the currentRunBar setter, so no place tracking or
	/// character toggling happens here. If neither list has a bar, the field is cleared and no bar
	/// is activated.
	/// </summary>
	void ActivateRun(int runNo)
	{
		if(_currentRunBar != null)
		{
			_currentRunBar.DeactivateRunAndBar();
		}
		
		if(runNo < _savedRunBars.Count)
		{
			_currentRunBar = _savedRunBars[runNo];
		}
		else if(_publicRunBars != null && _publicRunBars.Count > 0)
		{
			// Indices past the saved bars select public bars: with 3 saved bars, runNo 3 picks
			// _publicRunBars[0].
			_currentRunBar = _publicRunBars[runNo - _savedRunBars.Count];
		}
		else
		{
			Debug.LogError("No run bars to activate!");
			_currentRunBar = null;
			return;
		}
		
		_currentRunBar.ActivateRunAndBar();
	}
	
	/// <summary>
	/// Lowers the panel, shows the blur panel and deactivates every bar in both lists, then clears
	/// the selection without going through the currentRunBar setter.
	/// </summary>
	public void DeActivateAllRuns()
	{
		PanelDown();
		// Replaces the UI camera's last hit with an empty RaycastHit, so the previous hit is not
		// reused.
		UICamera.lastHit = new RaycastHit();
		UIManager.Instance.blurPanel.gameObject.SetActive(true);
		SetRunBarDown();
		
		
		if(_publicRunBars != null && _publicRunBars.Count > 0)
		{
			foreach(RunBarTest thisBar in _publicRunBars)
			{
				thisBar.DeactivateRunAndBar();
			}
		}
		if(_savedRunBars != null && _savedRunBars.Count > 0)
		{
			foreach(RunBarTest thisBar in _savedRunBars)
			{
				thisBar.DeactivateRunAndBar();
			}
		}
		
		
		_currentRunBar = null;
	}
	

	void TestThis()
	{
	}

	/// <summary>
	/// Instantiates one bar from the prefab, links it to this manager, its run and its slot, adds
	/// it to thisList and places it under runBarNode. It requires an object tagged UIRoot.
	/// </summary>
	void CreateRunBar(GameObject runBarPrefab, Run thisRun, List<RunBarTest> thisList, int slot)
	{
		
		UIRoot ourUI = GameObject.FindWithTag("UIRoot").GetComponent<UIRoot>();
		int height = ourUI.manualHeight;
		
		GameObject theBar = (GameObject) Object.Instantiate(runBarPrefab,transform.position,transform.rotation);
		
		//position the bar
		//we need to get the run bar actual script, because the object is stored ins its holder
		RunBarTest theRunBar = theBar.GetComponentInChildren<RunBarTest>();
		theRunBar.M50Manager = this;
		theRunBar.run = thisRun;
		theRunBar.userRunSaveSlot = slot;
		
		thisList.Add(theRunBar);
		
		theBar.transform.parent = runBarNode;
		theBar.transform.localScale = new Vector3(1f,1f,1f);
		// x follows the slot with the row centred on the screen, and y sits one UI height below.
		// With spacing 200 and screen width 800, slot 0 sits at -200 and slot 4 at 600.
		theBar.transform.localPosition =  new Vector3(RunBarUnitsToScreenX(slot)-screenWidth/2f,-height,0);		
		theBar.name = "Run_Browser_Runx_"+slot;
	}
	
	/// <summary>
	/// Destroys each bar's holder object, empties the list and unloads unused assets; a null or
	/// empty list is skipped.
	/// </summary>
	void ClearRunBarList(List<RunBarTest> thisList)
	{
		
		if(thisList != null && thisList.Count > 0)
		{
			foreach(RunBarTest thisBar in thisList)
			{
				DHTools.DestroyGameObjectWithMeshes(thisBar.transform.parent.gameObject);
			}
			
			thisList.Clear();
			
			Resources.UnloadUnusedAssets();
		}
	}
	
	
	
	//CONVERSIONS
	float RunBarUnitsToScreenX(int unitsIn)
	{
		// Slot n sits n+1 spacings from the left edge, so slot 0 is one full bar width in.
		return ((unitsIn + 1) * screenWidthSpacing);
	}
}
