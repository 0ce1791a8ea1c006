/*
 * Tracks one finger. Each UpdateTouch3D call records its position, delta and velocity since the
 * previous call, then casts a ray from the player camera against each layer's physics mask. One
 * bit per layer in _layerFlags remembers what the finger touched last time, and SetTouchingLayer
 * turns each change into down, hold or up calls on BasicTouch3DDetector. Properties convert the
 * cached pixel values to a 326-dpi reference space, with separate scaling in the OSXEditor.
 */
using UnityEngine;

[System.Serializable]
public class Touch3D
{
	/// <summary>
	/// Each layer is a single bit, so several can be combined in _layerFlags; none is 0 and has no
	/// bit.
	/// </summary>
	public enum Layers{
			none = 0,
			groundPlane = 1 << 0,
			boardPlane = 1 << 1,
			boardModel = 1 << 2,
			footSlidePlane = 1 << 3,
			noseTouch = 1 << 4,
			tailTouch = 1 << 5,
			pushOffPlane = 1 << 6,
			bodyRotPlane = 1 << 7,
	};
		
	private enum FrontRear{
			none,
			front,
			rear
	}
		
	private RaycastHit _hit;
	private float _lastTime;
	private Vector2 _lastPos;
	private Vector2 _delPosUnityRaw;
	private Vector2 _myTouchVelCached = Vector2.zero;
	private float _myDeltaTimeCached = .0001f;
	
	/// <summary>
	/// Holds one mask per layer, indexed by the layer's arrayInt slot, so its 8 entries match
	/// layerCount.
	/// </summary>
	public static int[] physxLayerMask = new int[]{512, 1024, 16777216, 1048576, 67108864, 134217728, 536870912, 1073741824};
	
	//touch 3D properties
	private float _myDeltaTime{
		// Gives the seconds since the previous update; a zero interval returns 1, so the velocity
		// division never divides by zero.
		get{
			__myDeltaTime =  Time.time - _lastTime;
			return __myDeltaTime == 0 ? 1 : __myDeltaTime;
		}
	}
	private float __myDeltaTime;
	
	public float myDeltaTimeCached{
		get{
			return _myDeltaTimeCached;
		}
	}
	
	private Vector2 _myDeltaPos(Touch touch){
		return touch.position - _lastPos;
	}
	/// <summary>
	/// This is pixel velocity per second. Example: last position (100, 200), now (130, 200), 0.02 s
	/// apart, gives (1500, 0).
	/// </summary>
	private Vector2 _myTouchVel(Touch touch){
		return new Vector2(_myDeltaPos(touch).x/_myDeltaTime,_myDeltaPos(touch).y/_myDeltaTime);
	}

	public void UpdateTouch3D(Touch touch, InputTouch3Ds.TouchEventType touchEventType)
	{
		Camera mainCamera = PlayerController.Instance.mainCamera;
		Ray ray = mainCamera.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
		bool touches = false;
		
		int layerMask ;
		float distance = 10;
		
		// These caches are taken before _lastTime and _lastPos move, so they measure from the
		// previous update; reversing the order would report no movement.
		_myDeltaTimeCached = _myDeltaTime;
		_deltaPositionRaw = _myDeltaPos(touch);
		_delPosUnityRaw = _myDeltaPos(touch);
		_positionRaw = touch.position;
		_myTouchVelCached = _myTouchVel(touch);
		
		_lastTime = Time.time;
		_lastPos = touch.position;
		
		foreach(Touch3D.Layers layer in System.Enum.GetValues(typeof(Touch3D.Layers))){
			// Layers for which arrayInt returns -1 are skipped; the others pick their mask by that
			// slot.
			if(arrayInt(layer) == -1) continue;
				layerMask = Touch3D.physxLayerMask[Mathd.Log2Lookup((int)layer)];	
			
			// On an up event no ray is cast and every layer is set to not touching, which raises
			// up for each layer still held.
			touches = touchEventType == InputTouch3Ds.TouchEventType.up ? false : Physics.Raycast(ray.origin, ray.direction, out _hit, distance, layerMask);

			try{
				SetTouchingLayer(layer, touches);
				SetLayerTouchPos(layer, _hit.point);
			}
			catch(System.Exception e){
				Debug.Log(e);
			}
			
		}
	
	}
	
	public void LogInferred()
	{
	}
	
	Vector2 _deltaPositionRaw;
	
	public Vector2 inferredUpdateTimeDeltaPosition{
		get{
			float multAmount = 7;
			return ConvertFromPixelsToRealSpace(_deltaPositionRaw)*multAmount;
		}
	}
	
	/// <summary>
	/// Converts velocity to real space, then multiplies by one fixed step and by 7. Example: (100,
	/// 0) per second with a 0.02 s step gives (14, 0).
	/// </summary>
	public Vector2 inferredFixedTimeDeltaPosition{
		get{
			float multAmount = 7;
			return ConvertFromPixelsToRealSpace(_myTouchVelCached)*Time.fixedDeltaTime*multAmount;
		}
	}
	
	float totes = 0;
	public Vector2 touchVelRealSpace{
		get{
			return ConvertFromPixelsToRealSpace(_myTouchVelCached);
		}
	}

	/// <summary>
	/// Raises each axis magnitude to the power 1.44 and divides by 5, keeping the sign; 14 becomes
	/// about 8.9.
	/// </summary>
	public Vector2 inferredFixedTimeDeltaPositionPowerScaled{
		get{
			if(PlayerController.Instance.usePow){
				return new Vector2(Mathf.Sign(inferredFixedTimeDeltaPosition.x) * Mathf.Pow(Mathf.Abs(inferredFixedTimeDeltaPosition.x),1.44f)/5, Mathf.Sign(inferredFixedTimeDeltaPosition.y) * Mathf.Pow(Mathf.Abs(inferredFixedTimeDeltaPosition.y),1.44f)/5);
			}
			else{
				return inferredFixedTimeDeltaPosition;
			}

		}
	}
	
	private static Vector2 ConvertFromRemoteInputToSimulatedDevice(Vector2 value){
		return new Vector2(QualityManager.Instance.editorScreenRes.x * value.x / DHScreen.Instance.width, QualityManager.Instance.editorScreenRes.y * value.y / DHScreen.Instance.height);
	}
	
	public Vector2 position{
		get{
			if(Application.platform == RuntimePlatform.OSXEditor){
				return ConvertFromRemoteInputToSimulatedDevice(_positionRaw);
			}
			else{
				return _positionRaw;	
			}

		}
	}
	
	/// <summary>
	/// Gives position as a fraction of the screen, so x 320 on a 640-wide screen is 0.5. In the
	/// editor it remaps first, then divides by the editor resolution.
	/// </summary>
	public Vector2 proportionalPosition{
		get{
			Vector2 pos = new Vector2(_positionRaw.x / DHScreen.Instance.width, _positionRaw.y / DHScreen.Instance.height);
			if(Application.platform == RuntimePlatform.OSXEditor){
				pos = ConvertFromRemoteInputToSimulatedDevice(_positionRaw);
				pos = new Vector2(pos.x / QualityManager.Instance.editorScreenRes.x, pos.y / QualityManager.Instance.editorScreenRes.y);
			}

			return pos;	

		}
	}

	public Vector2 deltaPositionRaw{
		get{
			return this._delPosUnityRaw;
		}
	}

	public Vector2 deltaPositionRealSpace{
			get{
				totes += _delPosUnityRaw.x;
				return ConvertFromPixelsToRealSpace(_delPosUnityRaw);
			}
	}
		
	public int fingerId;
	Vector2 _positionRaw;
	public Shoe shoe;
	private Layers _layerFlags;
	private FrontRear _frontRear;
	private Vector3[] _layerTouchPositions;
	public static int layerCount { get { return System.Enum.GetNames(typeof(Layers)).Length - 1; } }
	
	/// <summary>
	/// Normalizes pixels to a 326-dpi reference: 652 pixels on a 652-dpi screen become 326.
	/// </summary>
	public static Vector2 ConvertFromPixelsToRealSpace(Vector2 value){
		if(Application.platform == RuntimePlatform.OSXEditor){
			return ConvertFromRemoteInputToSimulatedDevice(value);
		}
		else{
			return new Vector2(value.x/DHScreen.Instance.dpi*326,value.y/DHScreen.Instance.dpi*326);
		}
	}
	
	/// <summary>
	/// Reverses the device branch above, so 326 reference units on a 652-dpi screen become 652
	/// pixels. In the editor the value passes through.
	/// </summary>
	public static Vector2 ConvertFromPixelSpaceToScreenSpace(Vector2 value){
		Vector2 retValue = Vector2.zero;
		
		if(Application.platform == RuntimePlatform.OSXEditor){
			retValue = value;
		}
		else{
			retValue = new Vector2(value.x/326*DHScreen.Instance.dpi,value.y/326*DHScreen.Instance.dpi);
		}
		
		return retValue;
	}
	
	public bool hasShoe{
		get{
			return shoe != null;
		}
	}
	
	public bool isKickingFoot{
		get{
			if(shoe == null){
				return false;
			}
			
			return this.shoe.isKickingShoe;
		}		
	}
	
	public bool isFlippingFoot{
		get{
			if(shoe == null){
				return false;
			}
			
			return this.shoe.isFlippingShoe;
		}		
	}
	
	public bool isTrickFoot{
		get{
			if(shoe == null){
				return false;
			}
			
			return this.shoe.isKickingShoe || this.shoe.isFlippingShoe;
		}		
	}

	/// <summary>
	/// Setting either property to false selects the other side; both read false until one is set,
	/// since _frontRear starts as none.
	/// </summary>
	public bool isFrontKick{
		get{
			return _frontRear == FrontRear.front;
		}
		set{
			_frontRear = value ? FrontRear.front : FrontRear.rear;
		}
	}
	
	public bool isRearKick{
		get{
			return _frontRear == FrontRear.rear;
		}
		set{
			_frontRear = value ? FrontRear.rear : FrontRear.front;
		}
	}
	
	public Touch3D(int fingerIdIn, Vector2 posIn, Vector2 deltaIn)
	{
		_positionRaw = posIn;
		
		this.fingerId = fingerIdIn;
		
		this._layerFlags = Layers.none;
		// Stores one hit point per layer, indexed by arrayInt.
		_layerTouchPositions = new Vector3[layerCount];
	}
	
	/// <summary>
	/// A flag changing from clear to set raises down, and one changing from set to clear raises up.
	/// An unchanged flag raises hold only while set, so a layer that keeps missing raises nothing.
	/// </summary>
	public void SetTouchingLayer(Layers newFlagMask, bool value) {
		if(FlagMatchesValue(newFlagMask,value)){
			if(IsTouchingLayer(newFlagMask)){
				this.OnTouch3DHoldE(newFlagMask);
			}
			return;
		}
		
		if(value){
			this._layerFlags |= newFlagMask;
		}
		else{
			this._layerFlags &= ~newFlagMask;			
		}

		if(FlagMatchesValue(newFlagMask, true)){
					OnTouch3DDownE(newFlagMask);
			}
			else{
					this.OnTouch3DUpE(newFlagMask);				
			}
	}
	
	/// <summary>
	/// True when the flag already has the requested state. Example: with flags at groundPlane, mask
	/// boardPlane and value true, groundPlane|boardPlane differs from groundPlane, so it returns
	/// false.
	/// </summary>
	private bool FlagMatchesValue(Layers newFlagMask, bool value){
		return (_layerFlags == (value ? (_layerFlags | newFlagMask) : (_layerFlags & ~newFlagMask)));
	}
	
	
	private void OnTouch3DDownE(Layers layer)
	{
		BasicTouch3DDetector.Instance.OnTouch3DDown(this, layer);
	}
	
	private void OnTouch3DHoldE(Layers layer)
	{
		BasicTouch3DDetector.Instance.OnTouch3DHold(this, layer);
	}
	
	private void OnTouch3DUpE(Layers layer)
	{
		BasicTouch3DDetector.Instance.OnTouch3DUp(this, layer);
	}
	
	/// <summary>
	/// True when every bit of layer is set; for none this is always true.
	/// </summary>
	public bool IsTouchingLayer(Layers layer){
		return (_layerFlags == (_layerFlags | layer));
	}
	
	public void SetLayerTouchPos(Layers layer, Vector3 posIn){
		_layerTouchPositions[arrayInt(layer)] = posIn;
		
		//color code here
		
		float debugColor = (int)layer / 10f;
		
		debugColor = Mathf.Repeat(debugColor, 1f);
		
		Color debugColor2 = new Color(debugColor,1,1-debugColor, 1);
	}
	
	public Vector3 GetLayerTouchPos(Layers layer){
		
		if(_layerTouchPositions != null && _layerTouchPositions.Length > 0){
			return  _layerTouchPositions[arrayInt(layer)];
		}
		else{	
			return Vector3.zero;
		}
	}		

    public static int arrayInt(Layers layer)
    {
        return Mathd.Log2Lookup((int)layer);
    }
    
    public void LogLayerTouches()
    {
        for (int i = 0; i < layerCount; i++)
        {
			Layers layer = GetLayerFromArrayInt(i);
            Debug.Log("Layer:" + layer + " Value:" + IsTouchingLayer(layer));
        }
    }

    /// <summary>
    /// Turns a slot index into a layer flag through Mathd.PowersOf2, as LogLayerTouches does for
    /// each slot.
    /// </summary>
    public static Layers GetLayerFromArrayInt(int layerArrayNum)
    {
		return (Layers)Mathd.PowersOf2[layerArrayNum];
    }


    /// <summary>
    /// Checks the four set and clear cases against a groundPlane-only state, logs the results, then
    /// restores the real flags.
    /// </summary>
    public void TestFlagMatchesValue()
    {
        bool expected = true;
        Layers flags = _layerFlags;

        _layerFlags = Layers.groundPlane;
        Layers newFlag = Layers.groundPlane;
        Layers newFlag2 = Layers.boardPlane;

        bool passed1a = FlagMatchesValue(newFlag, true) == expected;
        bool passed1b = !FlagMatchesValue(newFlag, false);
        bool passed1c = !FlagMatchesValue(newFlag2, true);
        bool passed1d = FlagMatchesValue(newFlag2, false) == expected;
        Debug.Log("Passed1a:" + passed1a + " Passed1b:" + passed1b + " Passed1c:" + passed1c + " Passed1d:" + passed1d);

        _layerFlags = flags;
    }
}
