/*
 * Drives one match invitation entry in a scrolling list: it holds the Match passed in through the
 * overridden match property, writes the opponent's name into its label, and forwards scroll-view
 * access to its drag component.
 */
using UnityEngine;

public class InvitationToPlayPanel : MatchPanel {
	public UIM40Manager uiM40panelManager;
	public Collider openPanelCollider;	
	public Transform SPRNode;
	public UILabel nameLabel;
	public UIDragScrollView dragPanelContents;
	
	public UIToggle rockCheckbox;
	public UIToggle paperCheckbox;
	public UIToggle scissorsCheckbox;
	public UITexture uiTextureOpponent;
	
	private Match _match;
	private bool _destroyAfterTween = false;
	
	public string opponentName {
		set {
			nameLabel.text = value;
		}
	}
	
	public UIScrollView draggablePanel{
		get{		return dragPanelContents.scrollView;			}
		set{		dragPanelContents.scrollView = value;			}
	}
	
	public override Match match {
		get {
			return _match;
		}
		set {
			_match = value;
		}
	}
		
	public void Start()
	{
		// Hides the SPRNode object as soon as the panel starts.
		SPRNode.active = false;
		
	}
	
	public void OnRock()
	{
	}
	
	public void OnPaper()
	{
	}
	
	public void OnScissors()
	{
	}
	
	public void OnReject()
	{
		// Disabling the collider stops the panel from taking further clicks or taps once the
		// invitation is rejected.
		openPanelCollider.enabled = false;
		
		_destroyAfterTween = true;
	}
	
	public void TryDestroyPanelAfterTween()
	{
	}
	
	private void OnGameWasClosed()
	{
		
	}
	
	
	void DoNextFrame()
	{
		// Re-lays out the list this panel sits in, then asks the UIManager singleton to refresh
		// which friends are shown as in games.
		uiM40panelManager.RepositionTable();
		UIManager.Instance.RefreshWhichFriendsAreInGames();
	}

	void AcceptGame()
	{
	}
	
	void getMatchesEventHandler()
	{
		
	}
}
