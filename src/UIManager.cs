using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's hub: the loading screen's overlay, underlay and percentage, the labels the player reads
/// (tricks and messages during play, and the run browser's own), the player's stars and rank, the
/// menu and its pages, and what the touch replay draws with.
/// </summary>
public class UIManager : MonoBehaviour
{
	public static UIManager Instance;
	public ChallengesManager M12Manager;
	public UIM20MenuManager M20Manager;
	public UIM30MenuManager M30Manager;
	public UIM40Manager M40Manager;
	public MenuHeaderTabManager menuHeaderTabManager;
	/// <summary>
	/// The menu's FSM; it closes the menu on "CloseMenu".
	/// </summary>
	public PlayMakerFSM menuFSM;
	public Transform uiRoot;
	public Camera uiCameraCamera;
	public UIPanel blurPanel;
	public bool isLeavingShowroom;

	public TweenAlpha loadingOverlayAlphaTween;
	public TweenAlpha loadingUnderlayAlphaTween;
	public TweenAlpha loadingTextAlphaTween;
	public float loadingTextFadeInDelay = 0.5f;
	public UILabel loadingPercentageLabel;
	public UITexture loadingOverlayTargetTex;
	public UITexture loadingUnderlayTargetTex;
	/// <summary>
	/// The incoming level's picture, which underlayBlurCamera blurs into the underlay.
	/// </summary>
	public UITexture loadingUnderlaySourceTex;
	public Camera underlayBlurCamera;

	public PlayerDetailsHeader playerDetailsHeader;
	public UILabel starsLabel;
	/// <summary>
	/// The run browser's reward overlay, whose totals follow the player's stars and rounded rank.
	/// </summary>
	public RewardOverlay rewardOverlay;

	/// <summary>
	/// Counter, trick or message, and cleanness labels, in that order.
	/// </summary>
	public UILabel[] displayLabels;
	public UILabel[] runBrowserDisplayLabels;
	public float displayItemSeconds = 2f;

	/// <summary>
	/// The opponents of the matches the multiplayer page shows.
	/// </summary>
	public List<string> friendsInGames = new List<string>();

	public Transform[] replayTouches;
	public Material[] replayTouchMats;
	public float touchRecorderAlpha;
	public float touchRecorderAlphaThresh;
	public float shoeOffset;

	private float _loadingPercentage;
	private float _displayExpiresAt = -1f;
	private float _runBrowserDisplayExpiresAt = -1f;
	private bool _returnToPreviousDisplayItem;
	private string[] _previousDisplayItem = { string.Empty, string.Empty, string.Empty };

	/// <summary>
	/// Whether the UI camera takes input.
	/// </summary>
	public bool UICameraEnabled
	{
		get { return uiCameraCamera.GetComponent<UICamera>().enabled; }
		set { uiCameraCamera.GetComponent<UICamera>().enabled = value; }
	}

	public void Initialize()
	{
		playerDetailsHeader.playerName = PlayerManager.userAlias;
		SetPlayerEloRank();
		SetPlayerCurrency();
	}

	public void InitSpotsScreen()
	{
		M30Manager.Initialize();
	}

	public void SetFirstMenuTab()
	{
		menuHeaderTabManager.SnapToTab(0);
	}

	/// <summary>
	/// From the gear tab the showroom is left first: the tab change to the first tab sends
	/// LeaveShowroom, then calls TryCloseMenuAfterLeaveShowroom instead of showing the tab.
	/// </summary>
	public void OnCloseMenuPushed()
	{
		if(menuHeaderTabManager.currentTab == 1)
		{
			isLeavingShowroom = true;
			menuHeaderTabManager.CheckTab(0);
		}
		else
		{
			menuFSM.Fsm.Event("CloseMenu");
		}
	}

	public void TryCloseMenuAfterLeaveShowroom()
	{
		isLeavingShowroom = false;
		menuFSM.Fsm.Event("CloseMenu");
	}

	public void BlurPanelSetActive(bool active)
	{
		blurPanel.gameObject.SetActive(active);
	}

	public void SetUnderlayTexture(Texture2D tex)
	{
		loadingUnderlaySourceTex.mainTexture = tex;
	}

	public void RefreshBlurUnderlay()
	{
		underlayBlurCamera.Render();
	}

	/// <summary>
	/// onlyRaise keeps the shown percentage from going back; without it the value is set as given,
	/// as at the start of a load.
	/// </summary>
	public void SetLoadingPercentage(float percent, bool onlyRaise)
	{
		if(!onlyRaise || percent > _loadingPercentage)
			_loadingPercentage = percent;

		loadingPercentageLabel.text = Mathf.RoundToInt(_loadingPercentage) + "%";
	}

	public void FadeLoadingOverlay(bool fadeIn)
	{
		loadingOverlayAlphaTween.Play(fadeIn);
	}

	public void FadeLoadingUnderlay(bool fadeIn)
	{
		loadingUnderlayAlphaTween.Play(fadeIn);
	}

	public void FadeLoadingUnderlayOutWithDelay(float delay)
	{
		Invoke("FadeLoadingUnderlayOut", delay);
	}

	void FadeLoadingUnderlayOut()
	{
		FadeLoadingUnderlay(false);
	}

	public void FadeLoadingText(bool fadeIn)
	{
		loadingTextAlphaTween.Play(fadeIn);
	}

	public void FadeInLoadingTextWithDelay()
	{
		Invoke("FadeInLoadingText", loadingTextFadeInDelay);
	}

	void FadeInLoadingText()
	{
		FadeLoadingText(true);
	}

	public void SetPlayerCurrency()
	{
		starsLabel.text = PlayerManager.stars.ToString();
		M20Manager.currencyUI = PlayerManager.stars;
		if (rewardOverlay != null)
			rewardOverlay.stars = PlayerManager.stars;
	}

	public void SetPlayerEloRank()
	{
		int eloRank = Mathf.RoundToInt(PlayerManager.eloRank);
		playerDetailsHeader.eloRank = eloRank;
		if (rewardOverlay != null)
			rewardOverlay.playerScore = eloRank;
	}

	public void RefreshWhichFriendsAreInGames()
	{
		friendsInGames.Clear();
		foreach(MatchPanel panel in M40Manager.table.GetComponentsInChildren<MatchPanel>())
		{
			if(panel.match != null)
				friendsInGames.Add(panel.match.OtherPlayer(LoginCookieManager.previousLoggedInObjectId).name);
		}
	}

	/// <summary>
	/// Back from the match to the games page, where Pass 'n' Play is.
	/// </summary>
	public void EndPassNPlayMatch()
	{
		ClearDisplay();
		menuHeaderTabManager.SnapToTab(3);
	}

	/// <summary>
	/// An item that expires stays displayItemSeconds; then returnToPrevious brings back the item
	/// SetPreviousDisplayItem gave, else the labels clear.
	/// </summary>
	public void NewDisplayItem(string counter, string mainLabel, string cleanness, bool expires = false, bool returnToPrevious = false)
	{
		SetLabels(displayLabels, counter, mainLabel, cleanness);
		_displayExpiresAt = expires ? Time.time + displayItemSeconds : -1f;
		_returnToPreviousDisplayItem = returnToPrevious;
	}

	public void SetPreviousDisplayItem(string counter, string mainLabel, string cleanness)
	{
		_previousDisplayItem = new string[] { counter, mainLabel, cleanness };
	}

	public void ClearDisplay()
	{
		NewDisplayItem(string.Empty, string.Empty, string.Empty);
	}

	public void NewRunBrowserDisplayItem(string counter, string mainLabel, string cleanness, bool expires)
	{
		SetLabels(runBrowserDisplayLabels, counter, mainLabel, cleanness);
		_runBrowserDisplayExpiresAt = expires ? Time.time + displayItemSeconds : -1f;
	}

	public void ClearRunBrowserDisplay()
	{
		NewRunBrowserDisplayItem(string.Empty, string.Empty, string.Empty, false);
	}

	static void SetLabels(UILabel[] labels, params string[] texts)
	{
		for(int i = 0; i < labels.Length; i++)
			labels[i].text = texts[i];
	}

	void Update()
	{
		if(_displayExpiresAt >= 0f && Time.time >= _displayExpiresAt)
		{
			if(_returnToPreviousDisplayItem)
				NewDisplayItem(_previousDisplayItem[0], _previousDisplayItem[1], _previousDisplayItem[2]);
			else
				ClearDisplay();
		}

		if(_runBrowserDisplayExpiresAt >= 0f && Time.time >= _runBrowserDisplayExpiresAt)
			ClearRunBrowserDisplay();
	}

	void Awake()
	{
		if(Instance == null)
			Instance = this;
	}
}
