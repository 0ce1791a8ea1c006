/*
 * Keeps one Touch3D per active finger and feeds it from the Gesture2D touch events it subscribes
 * to while enabled. A down adds the finger's entry, then updates it and forwards it to
 * BasicTouch3DDetector. A hold updates the entry and forwards it. An up forwards first, updates
 * with the up type, then removes the entry. All handlers and queries find entries by fingerId in
 * the shared list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputTouch3Ds : MonoBehaviour
{
	private static InputTouch3Ds _instance = null;
	public static InputTouch3Ds Instance {
			get { 
					return _instance;
			}
	}
		
		private UnityEngine.Camera _boardCamera;
		private Transform _COM;
		private Vector3[] _touchLocalPosition = new Vector3[2];
		public List<Touch3D> touches3D;
		
		public enum TouchEventType { down, up, hold};
		
		public int touchCount{
			get{
				return this.touches3D.Count;
			}
		}
		
    /// <summary>
    /// True when any tracked finger has a shoe that is kicking or flipping; fingers without a shoe
    /// count as false.
    /// </summary>
    public bool anyTrickTouchesLeft
    {
        get
        {
			foreach(Touch3D touch in this.touches3D){
				if(touch.isTrickFoot){
					return true;
				}
			}
			
            return false;
        }
    }
	
	public string ReturnTouchesString{
		get{
			string returnString = string.Empty;
			
			foreach(Touch3D touch3D in this.touches3D){
				if(touch3D.hasShoe){
					returnString += "  Left:"+touch3D.shoe.leftRight;
				}
				returnString += "  Rear:"+touch3D.isRearKick+ " isKicking:"+touch3D.isKickingFoot +" hasShoe:"+touch3D.hasShoe+" id:"+touch3D.fingerId +"    ";			
			}
			return returnString;
		}

	}
	
	/// <summary>
	/// Returns the first tracked touch with a different fingerId, or null when this finger is the
	/// only one.
	/// </summary>
	public Touch3D GetOtherTouch(Touch3D touchIn){
		foreach(Touch3D touch in touches3D){
			if(touch.fingerId != touchIn.fingerId){
				return touch;
			}
		}
		
		return null;
	}
	
	void OnEnable()
	{
		// The list is recreated on each enable, so touches tracked before a disable are dropped.
		touches3D = new List<Touch3D>();
		
		Gesture2D.onTouchDownE += this.OnTouchDown;
		Gesture2D.onTouchUpE += this.OnTouchUp;
		Gesture2D.onTouchHoldE += this.OnTouchHold;
	}
	
	void OnDisable()
	{
		Gesture2D.onTouchDownE -= this.OnTouchDown;
		Gesture2D.onTouchUpE -= this.OnTouchUp;	
		Gesture2D.onTouchHoldE -= this.OnTouchHold;		
	}
	
	void OnTouchHold(Touch touch)
	{
		this.UpdateTouch3D(touch, InputTouch3Ds.TouchEventType.hold);
		
		Touch3D touch3D = GetTouch3DWithFingerId(touch.fingerId);
		if(touch3D != null)
			BasicTouch3DDetector.Instance.OnTouchHold(GetTouch3DWithFingerId(touch.fingerId));
	}
	
	void OnTouchDown(Touch touch){

		// If PushTouch throws, the error is logged and the lookup below returns null, so nothing
		// is forwarded for that finger.
		try{
			PushTouch(touch);
		}
		catch(System.Exception e){
			Debug.Log(e);
		}

		this.UpdateTouch3D(touch, InputTouch3Ds.TouchEventType.down);
		
		Touch3D touch3D = GetTouch3DWithFingerId(touch.fingerId);
		if(touch3D != null)
			BasicTouch3DDetector.Instance.OnTouchDown(GetTouch3DWithFingerId(touch.fingerId));
	}
	
	void OnTouchUp(Touch touch){
		
		// The detector gets the up event before the entry is updated and removed, while the finger
		// is still in the list.
		Touch3D touch3D = GetTouch3DWithFingerId(touch.fingerId);
		if(touch3D != null)
			BasicTouch3DDetector.Instance.OnTouchUp(GetTouch3DWithFingerId(touch.fingerId));
	
		try{
			// Updating with the up type makes Touch3D treat every layer as not hit, so each layer
			// it was touching raises its up event before removal.
			this.UpdateTouch3D(touch, InputTouch3Ds.TouchEventType.up);
		}
		catch(System.Exception e){
			DHTools.Log(e.ToString());
		}
		
		try{		
		PopTouch(touch);
		}
		catch(System.Exception e){
			DHTools.Log(e.ToString());
		}
	}
	
	void UpdateTouch3D(Touch touch, InputTouch3Ds.TouchEventType touchEventType)
	{
		Touch3D curTouch = this.GetTouch3DWithFingerId(touch.fingerId);
		if(curTouch == null){
			return;
		}		
		
		//here we update everything on touch in ray cast and then event detection

		curTouch.UpdateTouch3D(touch, touchEventType);
	}

	void ShowDebugging(Touch touch){
		Ray ray = _boardCamera.ScreenPointToRay(new Vector3(touch.position.x, touch.position.y, 0));
		
		
		
		Debug.DrawRay(ray.origin, ray.direction * 10);
	}
	
	Touch3D GetTouch3DWithFingerId(int fingerId){
		foreach(Touch3D touch3D in touches3D){
			if(touch3D.fingerId == fingerId){
				return touch3D;
			}
		}
		
		Debug.Log("Touch3D not found");
		return null;
	}
	
	void PushTouch(Touch touch){
		// A finger already tracked is not added twice.
		if(TouchExists(touch.fingerId)){
			return;
		}
		
		// The starting delta comes from the current Input.touches entry with the same fingerId.
		int touchIndex = System.Array.FindIndex(Input.touches, item => item.fingerId == touch.fingerId);
		
		
		touches3D.Add(new Touch3D(touch.fingerId, touch.position, Input.touches[touchIndex].deltaPosition));
		
	}

	void PopTouch(Touch touch){
		if(TouchExists(touch.fingerId)){
			int index = touches3D.FindIndex(item => item.fingerId == touch.fingerId);
			touches3D.RemoveAt(index);
		}
		else{
			Debug.Log("Touch3D not found");
		}
	}
	
	bool TouchExists(int fingerId){	
		
		if(touches3D.Count == 0){
			return false;
		}
		
		int index = touches3D.FindIndex(item => item.fingerId == fingerId);
		
		if(index >= 0){
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Matches by exact screen position and leaves both outputs at 0 when no touch matches.
	/// </summary>
	static void GetTouch(Vector2 pos,out int fingerId,out int touchIndex)
	{
		fingerId = 0;
		touchIndex = 0;
		for(int i = 0; i < Input.touches.Length; i++)
		{
			if(Input.touches[i].position == pos){
				fingerId = Input.touches[i].fingerId;
				touchIndex = i;
				return;
			}
		}
		
		Debug.Log("Touch3D not found");
		return;
	}
	
	void Awake(){
		// The camera lookup runs before the singleton check, so every instance caches the camera.
		_boardCamera = GameObject.FindWithTag("MainCamera").GetComponent<UnityEngine.Camera>();
		if(_instance == null){
			_instance = this;
		}
	}
}
