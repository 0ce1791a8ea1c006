/*
 * Turns Unity's per-frame Input.touches into down, hold and up events sent to Gesture2D, and keeps
 * a list of active fingers keyed by fingerId so that each down can be paired with an up. Each
 * Update follows a set order. Began, Ended and Canceled phases are handled first. Held touches not
 * yet in the list then get a late down. Listed fingers missing from Input.touches then get a late
 * up. Every Stationary or Moved touch finally gets a hold. Start and OnDisable both reset the
 * list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicTouchDetectorFenretec : MonoBehaviour
{
    private static BasicTouchDetectorFenretec _instance = null;
	
	public static BasicTouchDetectorFenretec Instance
	{
		get { return _instance; }
	}
	
	/// <summary>
	/// Only the first instance to wake is kept in Instance.
	/// </summary>
	void Awake()
	{
		if(_instance == null) 
		{
			_instance = this;
		}
	}
	
	/// <summary>
	/// Wraps a Touch with a position snapshot taken at construction; indianaJonesDelta is
	/// touch.position minus that snapshot.
	/// </summary>
	[System.Serializable]
	public class TouchWithLastPos
	{
		public const float indianaJonesLimit = 20f;
		public Touch touch;
		public Vector2 lastPos;
		
		public TouchWithLastPos(Touch touchIn)
		{
			touch = touchIn;
			UpdateLastPos();
		}
		
		public Vector2 indianaJonesDelta
		{
			get
			{
				return touch.position - lastPos;
			}
		}
		
		public bool didIndianaJonesMove
		{
			get
			{
				// Each signed component is compared with 20 on its own. A delta of (25, 0) gives
				// true, while (-25, 0) or (15, 15) gives false.
				return indianaJonesDelta.x > indianaJonesLimit || indianaJonesDelta.y > indianaJonesLimit;
			}
		}
		
		public void UpdateLastPos()
		{
			lastPos = touch.position;
		}
	}
	
	public List<TouchWithLastPos> touchCheckList;
	public int touchCount
	{
		get
		{
			return touchCheckList.Count;
		}
	}
	
	void OnDisable()
	{
		// Clearing the list means fingers still held after re-enabling are not in it, so
		// CheckForMissedTouchDown sends them a fresh down.
		touchCheckList = new List<TouchWithLastPos>();
	}
	
	void Start()
	{
		touchCheckList = new List<TouchWithLastPos>();
	}
	
	void Update()
	{
		CheckForTouchEvents();
		
		// This runs after CheckForTouchEvents, so a touch that Began this frame is already listed
		// and gets no second down.
		CheckForMissedTouchDown ();
		CheckForMissedTouchUp ();
		
		// Holds go to every Stationary or Moved touch, including one that just got a late down
		// this frame.
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
			{
				DoTouchHold(touch);
			}
		}
	}
	
	void CheckForTouchEvents()
	{
		foreach(Touch touch in Input.touches)
		{
			if(touch.phase == TouchPhase.Began)
			{
				DoTouchDown(touch);
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				DoTouchUp(touch);
			}
		}
	}
	
	bool isHoldingTouch(Touch theTouch)
	{
		return theTouch.phase == TouchPhase.Stationary || theTouch.phase == TouchPhase.Moved;
	}
	
	void CheckForMissedTouchDown ()
	{
		foreach (Touch thisTouch in Input.touches)
		{
			if (isHoldingTouch(thisTouch) && !TouchIsInList(thisTouch, touchCheckList))
			{
				DoTouchDown(thisTouch);
			}
		}
	}

	/// <summary>
	/// Removing an entry during foreach would break the enumerator, so each removal restarts the
	/// scan from the top. With k fingers to remove, this makes k+1 passes.
	/// </summary>
	void CheckForMissedTouchUp ()
	{
		foreach (TouchWithLastPos touchWithLastPos in touchCheckList)
		{
			if (!TouchIsInArrayAndIsHolding(touchWithLastPos, Input.touches))
			{
				DoTouchUp(touchWithLastPos);
				CheckForMissedTouchUp(); //Easier than messing around with the loop because actual underlying list gets modified.
				return;
			}
		}
	}
	
	void DoTouchUp(Touch touch)
	{
		// A new wrapper is enough, because removal matches by fingerId and not by object.
		DoTouchUp(new TouchWithLastPos(touch));
	}
	
	void DoTouchUp(TouchWithLastPos touchWithLastPos)
	{	
		RemoveTouchFromCheckList(touchWithLastPos);
		Gesture2D.OnTouchUp(touchWithLastPos.touch);
	}	

	void DoTouchDown(Touch touch)
	{
		DoTouchDown(new TouchWithLastPos(touch));
	}
	
	void DoTouchDown(TouchWithLastPos touchWithLastPos)
	{
		touchCheckList.Add(touchWithLastPos);
		Gesture2D.OnTouchDown(touchWithLastPos.touch);
	}
	
	void DoTouchHold(Touch touch)
	{
		DoTouchHold(new TouchWithLastPos(touch));
	}
	
	void DoTouchHold(TouchWithLastPos touchWithLastPos)
	{
		Gesture2D.OnTouchHold(touchWithLastPos.touch);
	}
	
	#region Localized Helper Functions
	bool TouchIsInList(Touch touchToCheck, List<TouchWithLastPos> touchWithLastPosList)
	{
		foreach(TouchWithLastPos thisTouchWithLastPos in touchWithLastPosList)
		{
			if(thisTouchWithLastPos.touch.fingerId == touchToCheck.fingerId)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns true when any touch in the array shares the fingerId, whatever its phase.
	/// </summary>
	bool TouchIsInArrayAndIsHolding(TouchWithLastPos touchWithLastPosToCheck, Touch[] touchArray)
	{
		foreach(Touch thisTouch in touchArray)
		{
			if(thisTouch.fingerId == touchWithLastPosToCheck.touch.fingerId)
			{
				return true;
			}
		}
		return false;
	}
	
	void RemoveTouchFromCheckList(TouchWithLastPos touchWithLastPosToRemove)
	{
		int listPos = touchCheckList.FindIndex(item => item.touch.fingerId == touchWithLastPosToRemove.touch.fingerId);

		// An up for a fingerId that was never listed logs a warning and removes nothing; the event
		// is still sent to Gesture2D.
		if(touchCheckList.Count == 0 || listPos < 0)
			Debug.LogWarning("Out of bounds touch list removal. Missed event? listPos:" + listPos + " count:" + touchCheckList.Count);

		if(listPos >= 0 && touchCheckList.Count != 0 && touchCheckList[listPos] != null)
			touchCheckList.RemoveAt(listPos);
	}
	#endregion
}
