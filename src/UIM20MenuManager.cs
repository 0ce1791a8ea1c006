/*
 * Coordinates the gear showroom. It remembers whether the board or shoe showroom was last chosen
 * and, one frame after being enabled, fires the matching PlayMaker event. It swaps between a
 * showroom sky and the level sky and keeps the star balance label in step with PlayerManager.
 * Initialize sets up both gear menus and picks the phone or tablet camera rig.
 */
using UnityEngine;
using mset;

public class UIM20MenuManager : MonoBehaviour
{
	// other camera gear setup
	
	public GameObject iPhoneGearCameras;
	public GameObject iPadGearCameras;
	public GameObject deliPhoneCam;
	
	/// <summary>
	/// Defaults to shoe, the enum's first value, until a Set method changes it.
	/// </summary>
	private ShowroomState showroomState;
	// ENUMERATOR  
	private enum ShowroomState
	{
		shoe,
		board
	}
	
	// PLAYMAKER FSMS
	public PlayMakerFSM thisFSM;
	
	public Sky ShowroomBox;
	public Sky SkyBox;

	
	public BoardMenuManager boardMenuManager;
	public ShoeMenuManager shoeMenuManager;
	public GearTabBalance gearTabBalance;
	
	public int currencyUI
	{
		set{ gearTabBalance.currencyHeld = value;	}
	}
	
	// FUNCTIONS
	public void SetShowroomStateBoard()
	{
		var deliPhoneCamera = deliPhoneCam.GetComponent<Camera>();
		showroomState = ShowroomState.board;
	}
	
	public void SetShowroomStateShoe()
	{
		showroomState = ShowroomState.shoe;
	}
	
	
	public void EnterCurrentState()
	{
		if(showroomState == ShowroomState.board){
			thisFSM.Fsm.Event("EnterBoardShowroom");
		}else if(showroomState == ShowroomState.shoe)
		{
			thisFSM.Fsm.Event("EnterShoeShowroom");
		}
	}
	
	public void TurnOnShowroomBox()
	{
		// The level sky is looked up by tag only when the reference is missing; if no object
		// carries the SkyBox tag, GetComponent is called on null and throws.
		if(SkyBox == null)
		{
			SkyBox = GameObject.FindWithTag("SkyBox").GetComponent<Sky>();
		}
		
		SkyBox.transform.active = false;
		ShowroomBox.Apply();
	}
	
	public void TurnOnSkyBox()
	{
		if(SkyBox == null)
		{
			SkyBox = GameObject.FindWithTag("SkyBox").GetComponent<Sky>();
		}
		
		SkyBox.transform.active = true;
		SkyBox.Apply();
	}
	
	public void AddCurrency(int amount)
	{
		// Adds to the stored balance and pushes the new total to the balance label.
		PlayerManager.stars += amount;
		currencyUI = PlayerManager.stars;
	}
	
	public bool AttemptRemoveCurrency(int amount)
	{
		Debug.Log("attempt to remove money:" + amount + "  money held:" +  PlayerManager.stars);
		// An amount equal to the balance succeeds and leaves zero; a negative amount passes the
		// check and increases stars.
		if(amount > PlayerManager.stars)
		{
			return false;
		}
		
		Debug.Log("success");
		// Unlike AddCurrency, this leaves the balance label unchanged.
		PlayerManager.stars -= amount;
		
		return true;
	}
	
	void OnEnable()
	{
		// The state event is sent on the next frame rather than during OnEnable itself.
		DHTools.Instance.InvokeNextFrame(EnterCurrentState);
	}

	public void Initialize()
	{
		SkyBox = GameObject.FindWithTag("SkyBox").GetComponent<Sky>();
		currencyUI = PlayerManager.stars;

		boardMenuManager.Initialize();
		// ShoeMenuManager.Initialize appends to its path list on every call.
		shoeMenuManager.Initialize();

		
		//if android and not a tablet
		if(AndroidResolutionSingleton.Instance.isAndroidPhone)
		{
			iPhoneGearCameras.SetActive(true);
			iPadGearCameras.SetActive(false);
		}else{
			iPhoneGearCameras.SetActive(false);
			iPadGearCameras.SetActive(true);
		}
	}
	
}
