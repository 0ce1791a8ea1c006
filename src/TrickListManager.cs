/*
 * Runs a row of trick icons and a trick label for gameplay or the run browser. Initialize builds
 * one icon per slot, each a PlayMaker FSM with a TrickSymbol, linked in a ring. Next frame it
 * switches to forward mode. In forward mode, trick events are queued and shown one per
 * TryDoNextMove call while the label FSM is idle: icons shift on and the new icon goes into slot
 * 0. In backward mode a given list is shown, and each matching trick pops the head and shifts the
 * icons back. Initialize must run before the other methods, because they index the icon arrays and
 * _trickList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrickListManager : MonoBehaviour
{
	/// <summary>
	/// When true, CacheSymbolPositionsToFSM writes seven global slot vectors, so slotPosArray then
	/// needs at least seven entries.
	/// </summary>
	public bool thisOneSetsTheGlobalVars;
	public TrickListType trickListType;
	public bool doDebug;
	public UIAtlas atlas;
	/// <summary>
	/// In backward mode this holds the tricks still to do; index 0 is the one the next event is
	/// tested against.
	/// </summary>
	public List<Trick> _trickList;
	public GameObject trickIconFSMPrefab;
	public PlayMakerFSM trickLabelFSM;
	/// <summary>
	/// trickIconFSM and trickIconScripts run in parallel with slotPosArray: index i is the same
	/// icon in each.
	/// </summary>
	public PlayMakerFSM[] trickIconFSM;
	public TrickSymbol[] trickIconScripts;
	public Transform[] slotPosArray;
	public RunDirection runDirection;
	private BetterList<string> _spriteNameArray;
	private PlayMakerFSM _thisFSM;
	public bool isPanelActive;
	/// <summary>
	/// Number of backward moves waiting for the label to be free.
	/// </summary>
	private int _backwardTrickListBuffer;
	/// <summary>
	/// Number of forward tricks since the last EmptyTrickList; shown as the label's counter.
	/// </summary>
	private int trickCounter;
	
	/// <summary>
	/// FIFO of forward tricks waiting to be shown; entry 0 is taken first.
	/// </summary>
	private List<TrickDisplay> forwardTrickListBuffer = new List<TrickDisplay>();
	
	private static TrickListManager _instance = null;
	public static TrickListManager Instance {get {return _instance;}}
	
	public enum RunDirection
	{
		forward,
		backward
	}
	
	public enum TrickListType
	{
		gamePlay,
		runBrowser
	}
		
	/// <summary>
	/// The order matters: the icons must exist before positions are cached and modes are set.
	/// SetRunForward is put off one frame.
	/// </summary>
	public void Initialize()
	{		
		_trickList = new List<Trick>();
		
		CreateTrickIconFSMs();
		FillTrickNameArray();
		InitialiseSymbolPositions();
		SetIconsRunMode();
		DHTools.Instance.InvokeNextFrame(SetRunForward);
	}
	
	/// <summary>
	/// Resets the pending counts and the forward queue, shrinks the icons, and clears whichever
	/// UIManager display matches trickListType.
	/// </summary>
	public void EmptyTrickList()
	{	
		backwardTrickListBuffer = 0;
		forwardTrickListBuffer.Clear();
		trickCounter = 0;
		ShrinkSymbols();
		
		if(trickListType == TrickListType.gamePlay)
			UIManager.Instance.ClearDisplay();
			
		if(trickListType == TrickListType.runBrowser)
			UIManager.Instance.ClearRunBrowserDisplay();
	}
	
	void ShrinkSymbols()
	{
		foreach(PlayMakerFSM fsm in trickIconFSM)
		{
			if(fsm == null)
			{
				Debug.LogError("why was this not init already?");
				// Falls back to Initialize when an icon is missing. Initialize makes new icons and
				// shrinks them next frame (SetRunForward), so the loop stops here.
				this.Initialize();
				return;
			}
			
			// Pending slot moves are dropped before the shrink event is sent.
			fsm.FsmVariables.GetFsmInt("SlotsToMove").Value = 0;
			fsm.Fsm.Event("ShrinkSymbol");
		}
	}
	
	/// <summary>
	/// Only sends Scale_0 to the icons; the buffers and _trickList stay as they are.
	/// </summary>
	public void ClearTrickListInstantly()
	{
		this.SetForwardMode();
	}
	
	/// <summary>
	/// SetNewTrickList resets the icons at scale one, then the last call sets them back to scale
	/// zero, so forward mode starts with hidden icons.
	/// </summary>
	public void SetRunForward()
	{	
		EmptyTrickList();
		
		if(_trickList != null)
			_trickList.Clear();
		
		runDirection = RunDirection.forward;
		SetNewTrickList(new List<Trick>(), false, true);
		SetIconsRunMode();
		ResetSymbolPositionsAndSizes(false);
	}
	
	/// <summary>
	/// listIn is copied into _trickList. The first listIn.Count icons are scaled to one, and the
	/// label shows the head trick.
	/// </summary>
	public void SetRunBackward(List<Trick> listIn, bool showCount)
	{
		EmptyTrickList();
		SetPanelActive(true);
		runDirection = RunDirection.backward;
		SetNewTrickList(listIn, showCount, true);
		SetIconsRunMode();
		ResetSymbolPositionsAndSizes(true);
	}
	
	public void SetPanelActiveTrue()
	{
		SetPanelActive(true);
	}
	public void SetPanelActive(bool isPanelActiveIn)
	{
		isPanelActive = isPanelActiveIn;
	}
	
	/// <summary>
	/// Replay events are subscribed only between OnReplayStart and OnReplayStop. OnDisable also
	/// unsubscribes, and removing a handler that is not attached does nothing.
	/// </summary>
	public void OnReplayStart()
	{
		EventManager.onReplayTrickActionE += OnReplayTrickEvent;
	}
	
	public void OnReplayStop()
	{
		EventManager.onReplayTrickActionE -= OnReplayTrickEvent;
	}
	
	void OnEnable()
	{
		EventManager.onTrickActionE += OnTrickEvent;
	}
	
	void OnDisable()
	{
		EventManager.onTrickActionE -= OnTrickEvent;
		OnReplayStop();
	}

	/// <summary>
	/// Unlike live events, any replay trick moves the list on; it is not tested against the head.
	/// </summary>
	void OnReplayTrickEvent(Trick newTrick)
	{
		if(runDirection == RunDirection.backward && _trickList.Count > 0)
		{	
			CacheMoveBackwardSlot();	
		}
	}

	/// <summary>
	/// Live events are dropped while the panel is inactive.
	/// </summary>
	void OnTrickEvent(Trick newTrick)
	{
		if(isPanelActive)
		{
			DoTrickEvent(newTrick, true);
		}
	}
	
	struct TrickDisplay
	{
		public bool useTextDisplay;
		public string iconName;
		public string bodyRotIconName;
		public bool flipHorz;
		public bool flipVert;
		public bool bodyRotHorzFlip;
		public int trickCounter;
		public string trickName;
		public string cleanness;
	}
	
	/// <summary>
	/// The first two characters give the trick type. Example: "03…" parses to 3 and builds an
	/// AerialTrick. Other types log an error. Substring and Convert.ToInt32 throw on an id shorter
	/// than two characters or with a non-numeric prefix.
	/// </summary>
	public void DoTrickEvent(string trickIdIn, bool useTextDisplay = false)
	{
		int trickType = System.Convert.ToInt32(trickIdIn.Substring(0, 2));
		
		if(trickType == 3)
			DoTrickEvent(new AerialTrick(trickIdIn), useTextDisplay);
		else if(trickType == 4)
			DoTrickEvent(new GrindTrick(trickIdIn), useTextDisplay);
		else if(trickType == 7)
			DoTrickEvent(new ManualTrick(trickIdIn), useTextDisplay);
		else
			Debug.LogError("can't send this type of trick event to trick display");
	}

	/// <summary>
	/// Forward: queues a display record. Backward: moves on only if the head trick's TestEvent
	/// accepts the new trick.
	/// </summary>
	void DoTrickEvent(Trick newTrick, bool useTextDisplay)
	{
		if(runDirection == RunDirection.forward)
		{
			_thisFSM.Fsm.Event("OnTrick");
			
			TrickDisplay t = new TrickDisplay();
			
			t.useTextDisplay = useTextDisplay;
			
			t.iconName = newTrick.iconName;
			t.bodyRotIconName = newTrick.bodyRotIconName;
			t.flipHorz = newTrick.spriteHorzFlip;
			t.flipVert = newTrick.spriteVertFlip;
			t.bodyRotHorzFlip = newTrick.bodyRotHorzFlip;
			
			t.trickCounter = 0;
			
			t.trickName = newTrick.trickName;
			
			t.cleanness = string.Empty;
			
			// Only the exact AerialTrick type carries a cleanness string; other tricks leave it
			// empty.
			if(newTrick.GetType() == typeof(AerialTrick))
				t.cleanness = ((AerialTrick)newTrick).cleannessString;
			
			CacheMoveForwardSlot(t);
		}
		else if(runDirection == RunDirection.backward && _trickList.Count > 0)
		{
			if(_trickList[0].TestEvent(newTrick))
			{	
				CacheMoveBackwardSlot();	
			}
		}
	}
		
	/// <summary>
	/// Example: a list of 5 with showCount shows counter "5" and the first trick's name. An empty
	/// list, or an empty head name, leaves the label alone.
	/// </summary>
	void SetNewTrickList(List<Trick> listIn, bool showCount, bool initSymbols)
	{
		if(_trickList != null)
			_trickList.Clear();
		
		foreach(Trick t in listIn)
		{
			_trickList.Add(t);
		}
		
		ResetSymbolPositionsAndSizes(true);
		
		if(initSymbols)
			SetSpritesForInitialList();
		
		if(_trickList.Count > 0 && _trickList[0].trickName != string.Empty)
			DisplayItem(showCount ? _trickList.Count.ToString() : string.Empty, _trickList[0].trickName, _trickList[0].cleannessString, false);
	}
	
	void InitialiseSymbolPositions()
	{
		CacheSymbolPositionsToFSM();
		ResetSymbolPositionsAndSizes(false);
	}
	
	/// <summary>
	/// The true/false flag picks scale one or zero. Every icon goes back to the slot matching its
	/// index and is made visible again.
	/// </summary>
	void ResetSymbolPositionsAndSizes(bool sizeOneOrZero)
	{
		for(int i = 0; i < trickIconFSM.Length; i++)
		{
			trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value = i;
			trickIconFSM[i].transform.position = slotPosArray[i].position;
			trickIconScripts[i].isVisible = true;
			trickIconScripts[i].transform.localScale = sizeOneOrZero ? Vector3.one : Vector3.zero;
			trickIconScripts[i].RefreshSprites();
		}
	}

	void SetIconsRunMode()
	{
		if(runDirection == RunDirection.backward)
		{
			SetBackwardMode();
		}
		if(runDirection == RunDirection.forward)
		{
			SetForwardMode();
		}
	}
	
	public int backwardTrickListBuffer
	{
		get{return _backwardTrickListBuffer;}
		set{_backwardTrickListBuffer = value;}
	}
	
	/// <summary>
	/// The label FSM's "isBusy" flag gates every queued move.
	/// </summary>
	bool trickDisplayIsBusy
	{
		get{return trickLabelFSM.FsmVariables.GetFsmBool("isBusy").Value;}
	}
	
	void CacheMoveForwardSlot(TrickDisplay newTrickDisplay)
	{
		trickCounter++;
		forwardTrickListBuffer.Add(newTrickDisplay);
		TryDoNextMove();
	}
	
	void CacheMoveBackwardSlot()
	{
		backwardTrickListBuffer ++;
		TryDoNextMove();
	}
	
	public void TryDoNextMove()
	{	
		if(!trickDisplayIsBusy)
		{
			if(runDirection == RunDirection.forward)
				DoNextMoveForward();
			else if(runDirection == RunDirection.backward)
				DoNextMoveBackward();
		}
	}
	
	/// <summary>
	/// Icons move only while recording or while PlayerManager.tutorialComplete is not 1.
	/// </summary>
	bool iconsActive
	{
		get{ return RunManager.Instance.isRecording || PlayerManager.tutorialComplete != 1;}
	}

	/// <summary>
	/// Each call shows at most one queued trick. Every icon's SlotsToMove goes up by one, the icon
	/// in slot 0 takes the new sprite and gets MoveForwardSlot, and the entry is removed even when
	/// icons are inactive.
	/// </summary>
	void DoNextMoveForward()
	{
		if(forwardTrickListBuffer.Count > 0)
		{
			if(forwardTrickListBuffer[0].useTextDisplay)
				DisplayItem(iconsActive ? trickCounter.ToString() : string.Empty, forwardTrickListBuffer[0].trickName, forwardTrickListBuffer[0].cleanness, false);
			
			if(iconsActive)
			{
				for(int i = 0; i < trickIconFSM.Length; i++)
				{
					trickIconFSM[i].FsmVariables.GetFsmInt("SlotsToMove").Value++;
				}
					
				for(int i = 0; i < trickIconFSM.Length; i++)
				{
					if(trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 0)
					{
						SetSprite(i, forwardTrickListBuffer[0].iconName, forwardTrickListBuffer[0].bodyRotIconName, forwardTrickListBuffer[0].flipHorz, forwardTrickListBuffer[0].flipVert, forwardTrickListBuffer[0].bodyRotHorzFlip);
						trickIconFSM[i].Fsm.Event("MoveForwardSlot");
					}
				}
			}
			
			forwardTrickListBuffer.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// Each call uses one pending move. The slot-0 icon gets MoveBackwardSlot. The slot-6 icon is
	/// loaded with _trickList[6], the seventh trick, before the head is removed. Example: with 8
	/// tricks it shows trick index 6, and the counter then reads "7". With fewer than 7, that icon
	/// is hidden.
	/// </summary>
	void DoNextMoveBackward()
	{
		if(backwardTrickListBuffer > 0)
		{
			for(int i = 0; i < trickIconFSM.Length; i++)
			{
				trickIconFSM[i].FsmVariables.GetFsmInt("SlotsToMove").Value--;
			}
				
			for(int i = 0; i < trickIconFSM.Length; i++)
			{
				if(trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 0)
				{
					trickIconFSM[i].Fsm.Event("MoveBackwardSlot");
				}
				else if(trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value == 6)
				{
					if(_trickList.Count >= 7)
					{
						SetSprite(i, _trickList[6].iconName, _trickList[6].bodyRotIconName, _trickList[6].spriteHorzFlip, _trickList[6].spriteVertFlip, _trickList[6].bodyRotHorzFlip);
					}
					else
					{
						trickIconScripts[i].isVisible = false;
					}
				}
			}
			
			backwardTrickListBuffer--;
			
			if(_trickList.Count > 0)
				_trickList.RemoveAt(0);
			
			if(_trickList.Count > 0)
			{
				DisplayItem(_trickList.Count.ToString(), _trickList[0].trickName, string.Empty, false);
				DisplayItemNextBackwardsTrick();
			}
			else
			{
				DisplayItem(string.Empty, string.Empty, string.Empty, false);
			}
		}
	}

	/// <summary>
	/// With an empty list this clears through NewDisplayItem whatever trickListType is.
	/// </summary>
	public void DisplayItemNextBackwardsTrick()
	{
		if(_trickList.Count > 0)
		{
			DisplayItem(_trickList.Count.ToString(), _trickList[0].trickName, string.Empty, false);
		}
		else
		{
			UIManager.Instance.NewDisplayItem(string.Empty, string.Empty, string.Empty, false, false);
		}
	}
	
	/// <summary>
	/// Sends the item to the gameplay display or to the run-browser display, depending on
	/// trickListType.
	/// </summary>
	void DisplayItem(string counter, string mainLabel, string cleanness, bool expires)
	{
		if(trickListType == TrickListType.gamePlay)
			UIManager.Instance.NewDisplayItem(counter, mainLabel, cleanness, expires, false);
			
		if(trickListType == TrickListType.runBrowser)
			UIManager.Instance.NewRunBrowserDisplayItem(counter, mainLabel, cleanness, expires);
	}

	void SetForwardMode()
	{
		for(int i = 0; i < trickIconFSM.Length; i++)
		{
			trickIconFSM[i].Fsm.Event("Scale_0");
		}
	}
	
	/// <summary>
	/// Example: with 3 tricks and 7 icons, icons 0–2 get Scale_1 and the other four get Scale_0.
	/// </summary>
	void SetBackwardMode()
	{
		for(int i = 0; i < trickIconFSM.Length; i++)
		{
			if(i < _trickList.Count)
			{
				trickIconFSM[i].Fsm.Event("Scale_1");
			}
			else
			{
				trickIconFSM[i].Fsm.Event("Scale_0");
			}
		}
	}
	
	/// <summary>
	/// Icons past the end of the list get "empty", a name TrickSymbol.spriteName accepts even when
	/// the atlas lacks it.
	/// </summary>
	void SetSpritesForInitialList()
	{
		for(int i = 0; i < trickIconFSM.Length; i++)
		{
			if(i < _trickList.Count)
			{
				SetSprite(i, _trickList[i].iconName, _trickList[i].bodyRotIconName, _trickList[i].spriteHorzFlip, _trickList[i].spriteVertFlip, _trickList[i].bodyRotHorzFlip);
			}
			else
			{
				SetSprite(i, "empty", string.Empty, false, false, false);
			}
		}
	}
	
	void SetSRandomSprite(int symbolIndex)
	{
		UISprite sprite = trickIconFSM[symbolIndex].transform.GetComponentInChildren<UISprite>();
		sprite.spriteName = GetRandomSpriteName(symbolIndex);
	}

	/// <summary>
	/// Picks from the names loaded by FillTrickNameArray; Random.Range with ints excludes the upper
	/// bound, so the index stays in range.
	/// </summary>
	string GetRandomSpriteName(int symbolIndex)
	{
		UISprite sprite = trickIconFSM[0].transform.GetComponentInChildren<UISprite>();
		return _spriteNameArray[Random.Range(0, _spriteNameArray.size)];
	}
	
	void SetSprite(int symbolIndex, string iconName, string bodyRotIconName, bool flipHorz, bool flipVert, bool bodyRotHorzFlip)
	{
		trickIconScripts[symbolIndex].SetSpriteFlip(flipHorz, flipVert, bodyRotHorzFlip);
		trickIconScripts[symbolIndex].spriteName = iconName;
		trickIconScripts[symbolIndex].bodyRotSpriteName = bodyRotIconName;
	}
	
	/// <summary>
	/// Makes one icon per slot position. Each icon's next link is the following icon, and the last
	/// links back to icon 0. Example: with 7 slots, icon 6 chains to icon 0.
	/// </summary>
	void CreateTrickIconFSMs()
	{
		trickIconFSM = new PlayMakerFSM[slotPosArray.Length];
		trickIconScripts = new TrickSymbol[slotPosArray.Length];
		
		for(int i = 0; i < slotPosArray.Length; i++)
		{
			trickIconFSM[i] = ((GameObject)Instantiate(trickIconFSMPrefab, slotPosArray[i].position, slotPosArray[i].rotation)).GetComponent<PlayMakerFSM>();
			trickIconFSM[i].transform.parent = transform;
			trickIconScripts[i] = trickIconFSM[i].GetComponent<TrickSymbol>();
			trickIconFSM[i].name = trickIconFSM[i].name + " - " + i;
			trickIconFSM[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			trickIconFSM[i].FsmVariables.GetFsmInt("CurrentSlot").Value = i;
		}
		
		for(int i = 0; i < slotPosArray.Length; i++)
		{
			if(i < slotPosArray.Length - 1)
			{
				trickIconScripts[i].nextSymbolInChainFSM = trickIconFSM[i + 1];
			}
			else
			{
				trickIconScripts[i].nextSymbolInChainFSM = trickIconFSM[0];
			}
		}	
	}
	
	/// <summary>
	/// Reads slots 0 to 6; the seventh goes to "SymbolSlotNull".
	/// </summary>
	void CacheSymbolPositionsToFSM()
	{
		if(thisOneSetsTheGlobalVars)
		{
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot0").Value = slotPosArray[0].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot1").Value = slotPosArray[1].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot2").Value = slotPosArray[2].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot3").Value = slotPosArray[3].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot4").Value = slotPosArray[4].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlot5").Value = slotPosArray[5].localPosition;
			HutongGames.PlayMaker.FsmVariables.GlobalVariables.GetFsmVector3("SymbolSlotNull").Value = slotPosArray[6].localPosition;
		}
	}
	
	/// <summary>
	/// Takes the atlas sprite names that match "Shuv".
	/// </summary>
	void FillTrickNameArray()
	{
		_spriteNameArray = atlas.GetListOfSprites("Shuv");
	}

	// Use this for initialization
	void Awake ()
	{
		// The first instance to wake becomes Instance; later ones still run but can't be reached
		// through it.
		if(_instance == null)
		{
			_instance = this;
		}
		
		_thisFSM = GetComponent<PlayMakerFSM>();
	}
}
