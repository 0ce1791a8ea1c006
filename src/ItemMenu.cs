/*
 * Base for a carousel that shows one gear item at a time. SetHeadToPosition builds the first item.
 * LateUpdate then watches the slider and the keys. Passing half the screen width destroys the
 * shown item, steps currentHeadPosition with wrap-around and loads the neighbour. A frame later it
 * moves the slider and clip range to the opposite side so dragging continues. Subclasses supply
 * the item count, loading, panels and UI. Disabling destroys all items and stops the menu until it
 * is set up again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class ItemMenu : MonoBehaviour {	
	delegate void Function();
    public float resetWait;
    public PlayMakerFSM UIM20MenuFSM;
    public UIM20MenuManager gearMenuManager;
    public int startingBrandInt;
    public GameObject itemFSMPrefab;
    public UIGrid grid;
    public Transform[] itemPositionNodes;
    public float itemSpacing;
    public UIScrollView draggablePanel;
    public UIPanel uiPanelStatic;
    public UIPanel uiPanelSlider;
    public SpringPanel springPanel;
    public GearTabBalance gearTabBalance;
    public UITweener purchaseCostPosTween;
    public UITweener purchaseCostAlphaTweenPrice;
    public UITweener purchaseCostAlphaTweenStar;

    public Transform slider;
	
	public List<GameObject> gearMenuObjectList;
	
	public int _currentHeadPosition;
	
	private bool incremented;
    
    public abstract int itemListLength {get;}
    
    public abstract GameObject LoadItem(int listPosition);
    
    
    private int lastUIPos = 2;

	/// <summary>
	/// The default saves nothing; subclasses override it to persist the head position.
	/// </summary>
	public virtual int _itemPos
	{
		get{return 0;}
		set{}
	}
	
	float sliderThreshhold { get { return QualityManager.Instance.newScreenWidth/2;}}
	
	public void DoPurchaseCostTween()
	{
		purchaseCostPosTween.tweenFactor = 0;
		purchaseCostAlphaTweenStar.tweenFactor = 0;
		purchaseCostAlphaTweenPrice.tweenFactor = 0;
		purchaseCostPosTween.PlayForward();
		purchaseCostAlphaTweenStar.PlayForward();
		purchaseCostAlphaTweenPrice.PlayForward();

	}

	float sliderPosition
	{
		get
		{
			return slider.localPosition.x;	
		}
	}
	
	public int currentHeadPosition
	{
		get
		{
			return _currentHeadPosition;
		}
		// Wraps into 0..itemListLength-1 and saves through _itemPos, so 5 with 5 items becomes 0.
		set
		{
			_currentHeadPosition = (int)Mathf.Repeat(value, itemListLength);
			_itemPos = _currentHeadPosition;
			

		}
	}
	
	
	public virtual void SetHeadToBrandInt()
	{
	}
	
	public virtual void SetItemUI(int pos)
	{
	}
 
	
	public virtual void ResetRotation(int itemNo)
	{
	}
	
	/// <summary>
	/// _isInitialized is set last so LateUpdate cannot step the head before the item exists.
	/// </summary>
	public void SetHeadToPosition(int newHeadPos)
	{
		//0 is top position in the array and on stage
		currentHeadPosition = newHeadPos;
		
		gearMenuObjectList = new List<GameObject>();
	
		gearMenuObjectList.Add(CreateItemAndPanel(LoadItem(currentHeadPosition), 0));
		SetItemUI(0);
		DoGridReset();
		Invoke("DoReset", resetWait);
		
		_isInitialized = true;
	}
	
	

	
	
	void DoGridReset()
	{
		grid.repositionNow = true;
	}
	
	void DoReset()
	{
		
		if(draggablePanel != null)
		{
			draggablePanel.ResetPosition();
		}
	}
	
	public virtual GameObject CreateItemAndPanel(GameObject go, int listNo)
	{
		return null;
	}
	
	

	
	
	public virtual void SelectObjectAtCurrentPos () 
	{
	}
	
	public virtual void AttemptToPurchaseCurrentObj()
	{
	}
	
	
	public void ChangeLayersRecursively (Transform trans, string name) 
	{
		foreach (Transform child in trans) 
		{
			child.gameObject.layer = LayerMask.NameToLayer(name);
			ChangeLayersRecursively(child, name);
		}
	}
	
	public void IncrementHead()
	{
		GameObject thisGo = gearMenuObjectList[0].gameObject;
		Destroy(thisGo);
		gearMenuObjectList.RemoveAt(0);
		currentHeadPosition++;
		gearMenuObjectList.Add(CreateItemAndPanel(LoadItem(currentHeadPosition), 0));
		
		DoGridReset();
		
		//invoke next frame to give object enough time to load BEFORE shift
		InvokeNextFrame(ContinueIncrement);
		
		UnloadItem(thisGo);
		
		ResetRotation(0);
		SetItemUI(0);
	}
	
	/// <summary>
	/// The slider moves just inside the right threshold, and the clip shifts by the same amount the
	/// other way, so content stays put on screen. For example, a threshold of 480 and slider at
	/// -490 gives a slider of 470 and clip x lowered by 960. Momentum is cleared so it does not
	/// cross again at once.
	/// </summary>
	void ContinueIncrement()
	{
		float newSliderPos = sliderThreshhold - 10;
		float addedClipOffset = newSliderPos - slider.localPosition.x;
		slider.localPosition = new Vector3(newSliderPos, slider.localPosition.y, slider.localPosition.z);
		springPanel.enabled = true;
		float newClipX = uiPanelSlider.clipRange.x - addedClipOffset;
		uiPanelSlider.clipRange = new Vector4(newClipX, uiPanelSlider.clipRange.y, uiPanelSlider.clipRange.z, uiPanelSlider.clipRange.w);
		draggablePanel.currentMomentum = Vector3.zero;
	}
	   
	void RenameObjects()
	{
		for(int i = 0; i < gearMenuObjectList.Count; i++)
		{
			gearMenuObjectList[i].name = i.IntAsFourDigitString ();
		}
	}
   
	public void DecrementHead()
	{		
		GameObject thisGo = gearMenuObjectList[0].gameObject;
		Destroy(thisGo);
		gearMenuObjectList.RemoveAt(0);
		
		currentHeadPosition=currentHeadPosition-1;
		gearMenuObjectList.Insert(0, CreateItemAndPanel(LoadItem(currentHeadPosition), 0));
		DoGridReset();
		InvokeNextFrame(ContinueDecrement);
		UnloadItem(thisGo);
		
		
		
		ResetRotation(0);
		SetItemUI(0);	
	}
	
	/// <summary>
	/// Mirrors ContinueIncrement, landing at -(threshold - 10).
	/// </summary>
	void ContinueDecrement()
	{
		float newSliderPos = -(sliderThreshhold - 10);
		float addedClipOffset = newSliderPos - slider.localPosition.x;
		slider.localPosition = new Vector3(newSliderPos, slider.localPosition.y, slider.localPosition.z);
		springPanel.enabled = true;
		float newClipX = uiPanelSlider.clipRange.x - addedClipOffset;
		uiPanelSlider.clipRange = new Vector4(newClipX, uiPanelSlider.clipRange.y, uiPanelSlider.clipRange.z, uiPanelSlider.clipRange.w);
		draggablePanel.currentMomentum = Vector3.zero;
	}
	
	/// <summary>
	/// Includes inactive children and the root itself, unlike ChangeLayersRecursively.
	/// </summary>
	public static void SetLayerRecursively( GameObject go, int layerNumber ) {
	    foreach( Transform trans in go.GetComponentsInChildren<Transform>( true ) ) {
	        trans.gameObject.layer = layerNumber;
	    }
	}
	
	private void UnloadItem(GameObject thisObject)
	{
		Destroy(thisObject);
	}
	
	void LateUpdate()
	{
		if(_isInitialized)
		{
			if(sliderPosition  < -sliderThreshhold)
			{
				IncrementHead();
			}
			if(sliderPosition > sliderThreshhold)
			{
				DecrementHead();
			}
			
			
			if(Input.GetKeyDown(KeyCode.Space))
			{
				IncrementHead();
			}
			if(Input.GetKeyDown(KeyCode.Backspace))
			{
				DecrementHead();
			}
			
			if(Input.GetKeyDown(KeyCode.Return))
			{
				SelectObjectAtCurrentPos();
			}
			
			if(Input.GetKeyDown(KeyCode.G))
			{
				grid.repositionNow = true;
			}
		}
			
		
	}
	
	/// <summary>
	/// The flag is cleared so LateUpdate stops, and the pending DoReset is cancelled before the
	/// items are destroyed.
	/// </summary>
	void OnDisable()
	{
		_isInitialized = false;
		CancelInvoke();
		ClearAll();
	}

	void ClearAll()
	{
		for(int i = 0; i < gearMenuObjectList.Count; i++)
		{
			Destroy(gearMenuObjectList[i]);
		}
	
		gearMenuObjectList.Clear();
	}
	
	bool _isInitialized = false;
	
	/// <summary>
	/// The catch only sees failures while starting the coroutine; function runs a frame later,
	/// outside it.
	/// </summary>
	void InvokeNextFrame(Function function)
	{
		try {
			StartCoroutine(_InvokeNextFrame(function));
		}
		catch 
		{
			Debug.Log("Trying to invoke " + function + " but it doesnt seem to exist");
		}
	}
	
	
	IEnumerator _InvokeNextFrame (Function function) 
	{
		yield return null;
		function();
	}
	
}
