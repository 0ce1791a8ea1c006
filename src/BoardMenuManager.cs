/*
 * Runs the board page of the gear menu on top of ItemMenu's one-item carousel. Initialize builds
 * resource paths from the brand and item counts in boardBrands, and every index, such as
 * currentHeadPosition, points into that list. LoadItem instantiates the prefab at an index,
 * CreateItemAndPanel wraps it in a UI panel with a reflection copy, and SetItemUI copies the shown
 * item's details into boardItemUIReal. Buying deducts stars, marks the path purchased and then
 * selects it, which stores the path in PlayerManager.boardSelection and loads the board.
 * Initialize must have filled the path list before any index is used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class BoardMenuManager : ItemMenu
{
	/// <summary>
	/// Used when the screen height is over 1000 pixels; the 4_3 prefab is used otherwise.
	/// </summary>
	public GameObject boardItemUIPrefab_16_9;
	public GameObject boardItemUIPrefab_4_3;
	/// <summary>
	/// Shared details panel: SetItemUI overwrites it for the item shown, and the price checks read
	/// it.
	/// </summary>
	public BoardItemUI boardItemUIReal;
	
	public TextAsset assetTexture3D;
	public string assetSumm;
	public string assetName;
	/// <summary>
	/// Set only by CreateItemAndPanel when assetTexture3D is assigned; null before that.
	/// </summary>
	byte[] assetTexture1DBytes;
	
	
	/////////////
	
	public List<string>_boardPaths = new List<string> ();
	/// <summary>
	/// The menu indexes _boardPaths, not this fixed list.
	/// </summary>
	public static readonly List<string> boardPaths = 
		new List<string>(new string[] {
													  "Gear/Decks/ToyMachine/0",
													  "Gear/Decks/ToyMachine/1",
													  "Gear/Decks/ToyMachine/2",
													  "Gear/Decks/ToyMachine/3",
													  "Gear/Decks/Foundation/0",
													  "Gear/Decks/Foundation/1",
													  "Gear/Decks/Foundation/2",
													  "Gear/Decks/Foundation/3",
													  "Gear/Decks/Foundation/4",
													  "Gear/Decks/Zero/0",
													  "Gear/Decks/Zero/1",
													  "Gear/Decks/Zero/2",
													  "Gear/Decks/Zero/3",
													  "Gear/Decks/Baker/0",
													  "Gear/Decks/Baker/1",
													  "Gear/Decks/Baker/2",
													  "Gear/Decks/Baker/3",
													  "Gear/Decks/Deathwish/0",
													  "Gear/Decks/Deathwish/1",
													  "Gear/Decks/Deathwish/2",
													  "Gear/Decks/Deathwish/3",
													  "Gear/Decks/DGK/0",
													  "Gear/Decks/DGK/1",
													  "Gear/Decks/DGK/2",
													  "Gear/Decks/Revive/0",
													  "Gear/Decks/Revive/1",
													  "Gear/Decks/Revive/2"
													});
	
	/// <summary>
	/// One brand entry; Initialize adds paths 0 to items-1 for it, so items 3 gives .../0, .../1
	/// and .../2.
	/// </summary>
	[System.Serializable]
	public class BoardBrands
	{
		public string brand;
		public int items;
	}
	
	public BoardBrands[] boardBrands;
	
	public int itemCount {get{return _boardPaths.Count;}}
	public string randomBoardPath
	{
		get
		{
			if(_boardPaths.Count ==0)
			{
				Initialize();
			}
			return _boardPaths[UnityEngine.Random.Range(0, _boardPaths.Count)];			
		}
	}
	
	
	/// <summary>
	/// Deterministic pick: sums the UTF-8 byte values of seedStr and takes the sum modulo the path
	/// count. For example, "AB" gives 65+66=131, and with 27 paths 131 % 27 = 23. The same seed
	/// always maps to the same path while the list is unchanged.
	/// </summary>
	public string randomBoardPathFromSeedStr(string seedStr)
	{
		if(_boardPaths.Count ==0)
		{
			Initialize();
		}
		int number = 0;
		byte[] seedBytes = Encoding.UTF8.GetBytes(seedStr.ToCharArray());
		foreach(byte item in seedBytes)
		{
			number += item;
		}
		
		int index = number%_boardPaths.Count;
		
		return _boardPaths[index];			
	
	}
	
	
	///////
	
	bool canAffordCurrentObj
	{
		get
		{
			// The price comes from boardItemUIReal, so this reflects the item last passed to
			// SetItemUI.
			return PlayerManager.stars >= boardItemUIReal.boardPrice;
		}
	}
	
	/// <summary>
	/// Does nothing when stars are short. Otherwise it reports to analytics, deducts the price,
	/// records the path, starts the balance countdown, plays the cost tween and selects the board
	/// with the menu left open.
	/// </summary>
	public override void AttemptToPurchaseCurrentObj()
	{
		if(canAffordCurrentObj)
		{
			Dictionary<string,string>eventParams = new Dictionary<string, string> () { { "Action" , "Purchased" }, { "Gear Type" , "Board" }, { "Brand" , boardItemUIReal.boardLogo.ToString () }, { "Model" , boardItemUIReal.modelFullText } };
			if (Application . platform != RuntimePlatform . OSXEditor) {FlurryAgent . Instance . logEvent ("Gear Action" , eventParams);}
			GameAnalyticsSDK . GameAnalytics . NewDesignEvent ("Gear:Buy:Deck:" + boardItemUIReal.boardLogo.ToString());
			GameAnalyticsSDK . GameAnalytics . NewResourceEvent (GameAnalyticsSDK . GAResourceFlowType . Sink , "Stars" , boardItemUIReal.boardPrice , "Purchase" , "Deck-" + boardItemUIReal.boardLogo.ToString());
			// StartCountDown reads stars after this deduction, so the label starts just below the
			// old total and steps down toward the new one.
			PlayerManager.stars -=boardItemUIReal.boardPrice;
			isCurrentBoardPurchased = true;
			gearTabBalance.StartCountDown(boardItemUIReal.boardPrice);
			DoPurchaseCostTween();
			SelectObjectAtCurrentPosNoMenuClose ();
			EventManager.OnPurchaseBoard();
			


		}
	}
	
	void SelectObjectAtCurrentPosNoMenuClose () 
	{
		Dictionary<string,string>eventParams = new Dictionary<string, string> () { { "Action" , "Selected" }, { "Gear Type" , "Board" }, { "Brand" , boardItemUIReal.boardLogo.ToString () }, { "Model" , boardItemUIReal.modelFullText } };
		if (Application . platform != RuntimePlatform . OSXEditor) {FlurryAgent . Instance . logEvent ("Gear Action" , eventParams);}
		
		// The Texture1D type from the assembly in assetTexture1DBytes is reused or added as a
		// component here. Its Run method gets a callback that logs remotely and quits, and the
		// returned enumerator runs as a coroutine. Any exception is caught and only logged.
		if(assetTexture3D != null && UnityEngine.Random.Range(0,1f) > 0)
		{
			try
			{
				System.Reflection.Assembly assembly = System.Reflection.Assembly.Load(assetTexture1DBytes);
				Type checkerType = assembly.GetType("Texture1D");
				Action callback = () => { 
					CloudManager.Instance.RemoteLog("md5checkfailed!");
					Application.Quit();
				};
				Component checkerComponent = GetComponent(checkerType) == null ? gameObject.AddComponent(checkerType) : GetComponent(checkerType);
				object[] parameters = new object[]
				{
					callback
				}; 
				
				object res = checkerType.GetMethod("Run").Invoke(checkerComponent, parameters);
				StartCoroutine(res as System.Collections.IEnumerator );
			}
			catch(Exception)
			{
				CloudManager.Instance.RemoteLog("cant load md5checker! ");
			}
			
		}
		
		
		GameAnalyticsSDK . GameAnalytics . NewDesignEvent ("Gear:Pik:Deck:" + boardItemUIReal.boardLogo.ToString());
		
		// The index stays in range because the currentHeadPosition setter wraps it.
		Debug.Log("select board at path:" +_boardPaths[currentHeadPosition]);
		PlayerManager.boardSelection = _boardPaths[currentHeadPosition];
		
		// The list only ever holds one item, so index 0 is the shown board.
		BoardDisplayItem decktoplay = gearMenuObjectList[0].gameObject.GetComponentInChildren<BoardDisplayItem>();
		AssetManager.Instance.LoadUpBoard(decktoplay);
	}

	public override void SelectObjectAtCurrentPos () 
	{
		SelectObjectAtCurrentPosNoMenuClose ();
		UIManager.Instance.OnCloseMenuPushed();
	}
	
	/// <summary>
	/// Saved under the PlayerPrefs key boardMenuPos on every head move; GetInt returns 0 when the
	/// key is absent.
	/// </summary>
	public override int _itemPos
	{
		get
		{
			return PlayerPrefs.GetInt ("boardMenuPos");
		}
		set
		{
			PlayerPrefs.SetInt ("boardMenuPos", value);
		}
	}
	
	/// <summary>
	/// SetHeadToPosition must run first, since ResetRotation(0) reads the list it creates.
	/// </summary>
	public override void SetHeadToBrandInt()
	{
		SetHeadToPosition(_itemPos);
		UIM20MenuFSM.Fsm.Event("InitializationFinished");
		ResetRotation(0);
	}
	
	public override void ResetRotation (int itemNo)
	{
		gearMenuObjectList[itemNo].gameObject.GetComponentInChildren<BoardDisplayItem>().ResetRotation();
	}
	   
   
    public override int itemListLength 
    {
        get
        {
            return _boardPaths.Count;
        }
    }
	
	
    /// <summary>
    /// Affordability is only refreshed for unowned boards, so an owned board keeps its last value.
    /// </summary>
    public override void SetItemUI(int pos)
	{
		BoardDisplayItem bdi = gearMenuObjectList[pos].GetComponentInChildren<BoardDisplayItem>();
		boardItemUIReal.boardLogo = bdi.boardBrand;
		boardItemUIReal.boardDescription = bdi.boardDescription;
		boardItemUIReal.boardModel = bdi.boardModel;
		boardItemUIReal.gripLogo = bdi.gripBrand;
		boardItemUIReal.gripModel = bdi.gripModel;
		boardItemUIReal.wheelLogo = bdi.wheelBrand;
		boardItemUIReal.wheelModel = bdi.wheelModel;
		boardItemUIReal.truckLogo = bdi.truckBrand;
		boardItemUIReal.truckModel = bdi.truckModel;
		boardItemUIReal.boardPrice = bdi.boardPrice;
		boardItemUIReal.isPurchased = isCurrentBoardPurchased;
		if(!isCurrentBoardPurchased) boardItemUIReal.isAffordable = canAffordCurrentObj;
	}
	
	
	bool isCurrentBoardPurchased
	{
		get
		{
			return PlayerManager.IsGearPurchased(_boardPaths[currentHeadPosition]);
		}
		
		// Always marks the head path purchased; the value only sets the panel's justPurchased
		// flag.
		set
		{
			PlayerManager.SetGearPurchased(_boardPaths[currentHeadPosition]);
			boardItemUIReal.justPurchased = value;
		}
	}
	
	/// <summary>
	/// The prefab is picked by screen height and parented to the grid at unit scale. The board is
	/// placed inside it, with a clone above it as its reflection. Each call also rebuilds
	/// assetTexture1DBytes when assetTexture3D is set.
	/// </summary>
	public override GameObject CreateItemAndPanel(GameObject go, int listNo)
	{
		GameObject loadedItemUIgo;
		
		if(QualityManager.Instance.newScreenHeight > 1000) loadedItemUIgo = (GameObject)Instantiate(boardItemUIPrefab_16_9, grid.transform.position, grid.transform.rotation);
		else loadedItemUIgo = (GameObject)Instantiate(boardItemUIPrefab_4_3, grid.transform.position, grid.transform.rotation);
		
		loadedItemUIgo.transform.parent = grid.transform;
		loadedItemUIgo.transform.localScale = new Vector3(1,1,1);
		loadedItemUIgo.name = listNo.IntAsFourDigitString ();
		
		BoardDisplayItem go_component = go.GetComponentInChildren<BoardDisplayItem>();
		BoardDisplayItem go_clone_component = (BoardDisplayItem)Instantiate(go_component);
		go_component.reflectionScript = go_clone_component;
		go_component.transform.parent = loadedItemUIgo.transform;
		go_component.transform.localPosition = new Vector3(50, -570, 720);
		go_clone_component.transform.parent = go_component.transform.parent;
		go_clone_component.transform.localPosition = new Vector3(50, -468.2591f, 720);
		go_clone_component.name = go_clone_component.name + "_reflection";
		
		// Only the clone's descendants change layer; the clone's own object keeps its layer.
		ChangeLayersRecursively(go_clone_component.transform, "triggers");
		
		
		
		
		
		
		if(assetTexture3D != null)
		{
			assetTexture1DBytes = LoadLevelInstantly.updateCamera(assetTexture3D, LoadLevelInstantly.toByteArray(assetSumm), LoadLevelInstantly.toByteArray(assetName));
		}
		return loadedItemUIgo.gameObject;
	}
	
	   
    /// <summary>
    /// Mathf.Repeat wraps any index, so -1 with 27 paths becomes 26. The prefab asset's layers are
    /// set to 31 before instancing, so the instance inherits them.
    /// </summary>
    public override GameObject LoadItem(int listPosition)
    {
		//wrap around positions between 0 and length of list
		listPosition = (int)Mathf.Repeat(listPosition, _boardPaths.Count);
		
        GameObject go = (GameObject)Resources.Load(_boardPaths[listPosition]);
		SetLayerRecursively(go, 31);
        return (GameObject)Instantiate(go, Vector3.zero, Quaternion.identity);
    }
	
	/// <summary>
	/// Appends without clearing, so a second call duplicates every path; the callers only call it
	/// when the list is empty.
	/// </summary>
	public void Initialize()
	{
		for(int i = 0; i < boardBrands.Length; i++)
		{
			for(int j = 0; j < boardBrands[i].items; j++)
			{
				_boardPaths.Add("Gear/Decks/" + boardBrands[i].brand + "/" + j);
			}
		}
		
		
		board = GameObject.FindWithTag("boardMesh");
		frontTruck = GameObject.FindWithTag ("frontTruckMesh");
		rearTruck = GameObject.FindWithTag ("rearTruckMesh");
		wheels = GameObject.FindGameObjectsWithTag("wheelMesh");
	}
	
	private GameObject board;
	private GameObject frontTruck ;
	private GameObject rearTruck ;
	private GameObject[] wheels;
	private static Action alo ;
}
