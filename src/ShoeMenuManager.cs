/*
 * Supplies the shoe carousel of the gear menu. Initialize flattens the inspector's brand lists
 * into _shoePaths, which index lookups, random picks, purchase checks and resource loads then use.
 * LoadItem instantiates a shoe from Resources. CreateItemAndPanel wraps it in a detail panel with
 * a second reflection copy, and SetItemUI copies the shown shoe's data into the shared details UI.
 * A purchase spends PlayerManager stars, records the shoe path as bought, logs analytics and
 * selects the shoe, which stores it on the player and reloads the worn shoes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class ShoeMenuManager : ItemMenu
{
	public GameObject shoeDetailsUI_16_9;
	public GameObject shoeDetailsUI_4_3;
	public ShoeItemUI shoeItemUIReal;
	// Public
	public ShoeBrands[] shoeBrands;
	// Private
	private GameObject leftShoe;
	private GameObject rightShoe;
	
	public static readonly List<string> shoePaths = new List<string>
	{
		// Lakai
		"Gear/Shoes/Lakai/Brea/Shoe_Lakai_Brea",
		"Gear/Shoes/Lakai/Camby/Shoe_Lakai_Camby",
		"Gear/Shoes/Lakai/Griffin/Shoe_Lakai_Griffin",
		// Etnies
		"Gear/Shoes/Etnies/Marana_Elite_625/Marana_Elite_625",
		"Gear/Shoes/Etnies/Marana_Vulc_076/Marana_Vulc_076",
		"Gear/Shoes/Etnies/Marana_Vulc_570/Marana_Vulc_570",
		// Emerica
		"Gear/Shoes/Emerica/Emerica_Herman_G6/Herman_G6",
		"Gear/Shoes/Emerica/Emerica_Provost/Provost",
		"Gear/Shoes/Emerica/Emerica_Romero/Romero",
		// eS
		"Gear/Shoes/eS/Accel_Black_Blue/Accel_Black_Blue",
		"Gear/Shoes/eS/Accel_Brown/Accel_Brown",
		// DC
		"Gear/Shoes/DC/Lynx_Prestige_S/Lynx_Prestige_S",
		"Gear/Shoes/DC/Switch_S/Switch_S",
		"Gear/Shoes/DC/Cole_Lite/Cole_Lite",
		"Gear/Shoes/DC/Cole_Lite_BEM/Cole_Lite_BEM",
		"Gear/Shoes/DC/Wallon_S_Madars_Apse/Wallon_S_Madars_Apse",
		"Gear/Shoes/DC/Evan_Smith_S_Grey_Gum/Evan_Smith_S_Grey_Gum",
		"Gear/Shoes/DC/Evan_Smith_S_Black/Evan_Smith_S_Black",
		"Gear/Shoes/DC/Trase_S_SE_Tristan/Trase_S_SE_Tristan",
		"Gear/Shoes/DC/Lynx_Cyril_Jackson/Lynx_Cyril_Jackson"
	};
	
	/// <summary>
	/// Empty until Initialize runs; Initialize appends without clearing, so each extra call adds
	/// every path again.
	/// </summary>
	public List<string> _shoePaths = new List<string>();
	
	public int itemCount
	{
		get
		{
			return this._shoePaths.Count;
		}
	}
	
	public string randomShoePath
	{
		get
		{
			// Builds the list lazily on first use; if shoeBrands holds no paths, Count stays 0 and
			// the index lookup throws.
			if (this._shoePaths.Count == 0)
			{
				this.Initialize();
			}
			return this._shoePaths[UnityEngine.Random.Range(0, this._shoePaths.Count)];
		}
	}
	
	public string randomShoePathFromSeedStr(string seedStr)
	{
		if (this._shoePaths.Count == 0)
		{
			this.Initialize();
		}
		
		// Sums the UTF-8 byte values so the same string always picks the same shoe; e.g. "AB"
		// gives 65+66=131, which picks index 11 from 20 paths. Strings with equal byte sums, such
		// as anagrams, get the same shoe.
		int seed = 0;
		foreach (byte bits in System.Text.Encoding.UTF8.GetBytes(seedStr.ToCharArray())) {
			seed += bits;
		}
		
		int randomIndex = seed % (_shoePaths.Count);
		
		return this._shoePaths[randomIndex];
	}
	
	
	
	
	//================================================================================
	//		BUYING GEAR
	//================================================================================
	bool canAffordCurrentObj
	{
		get
		{
			// Compares against the price held by the details UI, so it reflects whichever shoe
			// SetItemUI last loaded.
			return PlayerManager.stars >= shoeItemUIReal.shoePrice;
		}
	}
	
	public override void AttemptToPurchaseCurrentObj()
	{
		if(canAffordCurrentObj)
		{
			var analyticsDict = new Dictionary<string, string> {
						{ "Action", "Purchased" },
						{ "Gear Type", "Shoe" },
						{ "Brand", shoeItemUIReal.shoeBrand.ToString() },
						{ "Model", shoeItemUIReal.modelFullText }
			};
			
			// Flurry logging is skipped in the macOS editor, but the GameAnalytics events below
			// still fire there.
			if (Application.platform != RuntimePlatform.OSXEditor)
			{
				FlurryAgent.Instance.logEvent("Gear Action", analyticsDict);
			}
			
			GameAnalytics.NewDesignEvent("Gear:Buy:Shoe:" + shoeItemUIReal.shoeBrand.ToString());
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink,
			                                    "Stars",
			                                    shoeItemUIReal.shoePrice,
			                                    "Purchase",
			                                    "Shoes-" + shoeItemUIReal.shoeBrand.ToString()
			                                   );
			
			// The isCurrentShoePurchased setter records the path at currentHeadPosition, so the
			// carousel head must still be on the shoe whose price was just charged.
			PlayerManager.stars -= shoeItemUIReal.shoePrice;
			isCurrentShoePurchased = true;
			gearTabBalance.StartCountDown(shoeItemUIReal.shoePrice);
			DoPurchaseCostTween();
			
			// Buying also equips the shoe without closing the menu, then raises the purchase
			// event.
			SelectObjectAtCurrentPosNoMenuClose();
			
			EventManager.OnPurchaseShoes();
		}
	}
	
	void SelectObjectAtCurrentPosNoMenuClose()
	{
		var analyticsDict = new Dictionary<string, string> {
						{ "Action", "Selected" },
						{ "Gear Type", "Shoe" },
						{ "Brand", shoeItemUIReal.shoeBrand.ToString() },
						{ "Model", shoeItemUIReal.modelFullText }
			};
		
		if (Application.platform != RuntimePlatform.OSXEditor)
		{
			FlurryAgent.Instance.logEvent("Gear Action", analyticsDict);
		}
		
		GameAnalytics.NewDesignEvent("Gear:Pik:Shoe:" + shoeItemUIReal.shoeBrand.ToString());
		
		// Stores the resource path of the centred shoe as the player's choice, then reloads the
		// worn shoes using the ShoeDisplayItem under the first menu object.
		PlayerManager.shoeSelection = _shoePaths[currentHeadPosition];
		
		ShoeDisplayItem itemForLoadUp = gearMenuObjectList[0].gameObject.GetComponentInChildren<ShoeDisplayItem>();
		
		AssetManager.Instance.LoadUpShoes(itemForLoadUp);
	}
	
	public override void SelectObjectAtCurrentPos()
	{
		SelectObjectAtCurrentPosNoMenuClose();
		
		UIManager.Instance.OnCloseMenuPushed();
	}
	
	
	
	
	
	
	
	
	
	
	public override int _itemPos {
		get {
			// The position persists in PlayerPrefs under shoeMenuPos; GetInt returns 0 for a key
			// never set, so a fresh install starts at position 0.
			return PlayerPrefs.GetInt("shoeMenuPos");
		}
		set {
			PlayerPrefs.SetInt("shoeMenuPos", value);
		}
	}
	
	public override void SetHeadToBrandInt()
	{
		// Positions the carousel before sending InitializationFinished to the menu state machine,
		// then resets the first item's rotation and turns the spring panel on.
		SetHeadToPosition(_itemPos);
		UIM20MenuFSM.Fsm.Event("InitializationFinished");
		ResetRotation(0);
		springPanel.enabled = true;
	}






	public override void ResetRotation(int itemNo)
	{
		gearMenuObjectList[itemNo].gameObject.GetComponentInChildren<ShoeDisplayItem>().ResetRotation();
	}
	
	
	
	
	public override void SetItemUI(int pos)
	{
		var theShoe = gearMenuObjectList[pos].GetComponentInChildren<ShoeDisplayItem>();
		
		shoeItemUIReal.shoeBrand = theShoe.shoeBrand;
		shoeItemUIReal.shoeModel = theShoe.shoeModel;
		shoeItemUIReal.shoeColour = theShoe.shoeColour;
		shoeItemUIReal.shoePrice = theShoe.shoePrice;
		// Affordability is only refreshed for shoes not yet bought; for owned shoes isAffordable
		// keeps its previous value.
		shoeItemUIReal.isPurchased = isCurrentShoePurchased;
		if(isCurrentShoePurchased == false){
			shoeItemUIReal.isAffordable = canAffordCurrentObj;
		}
	}
	
	
	bool isCurrentShoePurchased
	{
		get
		{
			return PlayerManager.IsGearPurchased(_shoePaths[currentHeadPosition]);
		}
		// The setter always marks the centred shoe as bought, whatever value is assigned; the
		// value only sets justPurchased on the details UI.
		set
		{
			PlayerManager.SetGearPurchased(_shoePaths[currentHeadPosition]);
			shoeItemUIReal.justPurchased = value;
		}
	}
	
	public override int itemListLength{				get{ return _shoePaths.Count; 			} 
	}
		
	public override GameObject CreateItemAndPanel (GameObject go, int listNo)
	{
		GameObject newItemObject;
		
		// A newScreenHeight above 1000 picks the 16:9 detail layout and anything else the 4:3 one;
		// e.g. 1136 picks 16:9 and 768 picks 4:3.
		if(QualityManager.Instance.newScreenHeight > 1000)
		{
			newItemObject = Instantiate(shoeDetailsUI_16_9, grid.transform.position, grid.transform.rotation) as GameObject;
		}else
		{
			newItemObject = Instantiate(shoeDetailsUI_4_3, grid.transform.position, grid.transform.rotation) as GameObject;
		}

		newItemObject.transform.parent = grid.transform;
		newItemObject.transform.localScale = new Vector3(1,1,1);
		newItemObject.name = Mathd.IntAsFourDigitString(listNo);
		
		var realItem = go.GetComponentInChildren<ShoeDisplayItem>();
		// A second instance of the shoe serves as its reflection: it is linked to the real shoe,
		// parented under the same panel at a different height, renamed with a _reflection suffix
		// and moved to the triggers layer.
		var reflectedItem = Instantiate(realItem) as ShoeDisplayItem;
		
		realItem.reflectionScript = reflectedItem;
		
		realItem.transform.parent = newItemObject.transform;
		realItem.transform.localPosition = new Vector3(0, -727.8315f, 523.2162f);
		
		reflectedItem.transform.parent = realItem.transform.parent;
		reflectedItem.transform.localPosition = new Vector3(0, -546.6378f, 523.2162f);
		reflectedItem.name = reflectedItem.name+"_reflection";
		ChangeLayersRecursively(reflectedItem.transform, "triggers");
		
		return newItemObject.gameObject;
	}
	
	public override GameObject LoadItem(int listPosition)
	{
		// Mathf.Repeat wraps any index into range, so with 20 paths -1 loads index 19 and 20 loads
		// index 0.
		listPosition = (int) Mathf.Repeat(listPosition, _shoePaths.Count);
		var newOffering = (GameObject) Resources.Load(_shoePaths[listPosition]);
		
		// The layer is applied to the loaded prefab before instancing, so the clone is created
		// with layer 31 already set.
		SetLayerRecursively(newOffering, 31);
		return Instantiate(newOffering, Vector3.zero, Quaternion.identity) as GameObject;
	}
	
	public void Initialize()
	{
		// Paths are appended brand by brand in inspector order, which fixes every shoe's index in
		// the carousel.
		for (int i = 0; i < shoeBrands.Length; i ++)
		{
			for (int j = 0; j < shoeBrands[i].shoePath.Length; j++)
			{
				_shoePaths.Add(shoeBrands[i].shoePath[j]);
			}
		}
		
		leftShoe = GameObject.FindWithTag("leftShoe");
		rightShoe = GameObject.FindWithTag("rightShoe");


	}
	
	/// <summary>
	/// Serializable so brand groups and their resource paths can be edited in the inspector.
	/// </summary>
	[Serializable]
	public class ShoeBrands {
		public string brand;
		public string[] shoePath;
	}

}
