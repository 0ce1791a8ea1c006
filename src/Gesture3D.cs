/*
 * Acts as a static event relay for 3D touch gestures. Listeners subscribe to the public static
 * Action fields, and each On method invokes its matching field with the given Touch3D when that
 * field has a subscriber. No instance state is involved, so code can raise or hear these events
 * without a component reference. Because the fields are static, delegates stay attached until
 * their owners remove them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//gesture based on upper level gesture
public class Gesture3D : MonoBehaviour
{
	private List<Touch> touchCache;
	
	//recieve events from gesture detectors
	public static Action<Touch3D> onTouchDownE, onTouchHoldE, onTouchUpE, onBeginGroundPlaneDownE, onGroundPlaneDownE, onGroundPlaneHoldE, onGroundPlaneUpE,
	onBoardPlaneDownE, onBoardPlaneHoldE, onBoardPlaneUpE, onFootSlidePlaneDownE, onFootSlidePlaneHoldE, onFootSlidePlaneUpE, onBeginBodyRotPlaneDownE, 
	onBodyRotPlaneHoldE, onBodyRotPlaneDownE, onBodyRotPlaneUpE, onBeginBoardModelDownE, onBeginBoardNoseDownE, onBeginBoardTailDownE, 
	onBoardModelDownE, onBoardModelHoldE, onBoardModelUpE;
	
	public static void OnTouchDown(Touch3D touch3D)
	{
		// Invoking a null Action would throw, which is why every raiser checks its field first.
		if(onTouchDownE != null && touch3D != null){
			onTouchDownE(touch3D);
		}
	}
	
	public static void OnTouchUp(Touch3D touch3D)
	{
		if(onTouchUpE != null && touch3D != null){
			onTouchUpE(touch3D);
		}
	}
	
	public static void OnTouchHold(Touch3D touch3D)
	{
		if(onTouchHoldE != null && touch3D != null){
			onTouchHoldE(touch3D);
		}
	}
	
	/// <summary>
	/// The touch, hold and ground-plane raisers also drop a null Touch3D, so their handlers never
	/// receive null.
	/// </summary>
	public static void OnBeginGroundPlaneDown(Touch3D touch3D)
	{
		if(onBeginGroundPlaneDownE != null && touch3D != null){
			onBeginGroundPlaneDownE(touch3D);
		}
	}
	
	public static void OnGroundPlaneDown(Touch3D touch3D)
	{
		if(onGroundPlaneDownE != null && touch3D != null){
			onGroundPlaneDownE(touch3D);
		}
	}
	
	public static void OnGroundPlaneHold(Touch3D touch3D)
	{
		if(onGroundPlaneHoldE != null && touch3D != null){
			onGroundPlaneHoldE(touch3D);
		}
	}
	
	public static void OnGroundPlaneUp(Touch3D touch3D)
	{
		if(onGroundPlaneUpE != null && touch3D != null){
			onGroundPlaneUpE(touch3D);
		}
	}
	
	/// <summary>
	/// From here on the raisers check only for subscribers, so a null Touch3D reaches the handlers
	/// unchanged.
	/// </summary>
	public static void OnBoardPlaneDown(Touch3D touch3D)
	{
		if(onBoardPlaneDownE != null){
			onBoardPlaneDownE(touch3D);
		}
	}
	
	public static void OnBoardPlaneHold(Touch3D touch3D)
	{
		if(onBoardPlaneHoldE != null){
			onBoardPlaneHoldE(touch3D);
		}
	}
	
	public static void OnBoardPlaneUp(Touch3D touch3D)
	{		
		if(onBoardPlaneUpE != null){
			onBoardPlaneUpE(touch3D);
		}
	}

	public static void OnFootSlidePlaneDown(Touch3D touch3D)
	{
		if(onFootSlidePlaneDownE != null){
			onFootSlidePlaneDownE(touch3D);
		}
	}
	
	public static void OnFootSlidePlaneHold(Touch3D touch3D)
	{
		if(onFootSlidePlaneHoldE != null){
			onFootSlidePlaneHoldE(touch3D);
		}
	}
	
	public static void OnFootSlidePlaneUp(Touch3D touch3D)
	{
		if(onFootSlidePlaneUpE != null){
			onFootSlidePlaneUpE(touch3D);
		}
	}


	public static void OnBodyRotPlaneHold(Touch3D touch3D)
	{
		if(onBodyRotPlaneHoldE != null){
			onBodyRotPlaneHoldE(touch3D);
		}
	}
	
	/// <summary>
	/// The begin event has its own delegate, separate from the plain down event, so a listener must
	/// subscribe to each one it needs.
	/// </summary>
	public static void OnBeginBodyRotPlaneDown(Touch3D touch3D)
	{
		if(onBeginBodyRotPlaneDownE != null){
			onBeginBodyRotPlaneDownE(touch3D);
		}
	}
	
	public static void OnBodyRotPlaneDown(Touch3D touch3D)
	{
		if(onBodyRotPlaneDownE != null){
			onBodyRotPlaneDownE(touch3D);
		}
	}
	
	public static void OnBodyRotPlaneUp(Touch3D touch3D)
	{		
		if(onBodyRotPlaneUpE != null){
			onBodyRotPlaneUpE(touch3D);
		}
	}

	public static void OnBeginBoardModelDown(Touch3D touch3D)
	{
		if(onBeginBoardModelDownE != null){
			onBeginBoardModelDownE(touch3D);
		}
	}
	
	/// <summary>
	/// Nose and tail have begin events only; there is no hold or up raiser for them.
	/// </summary>
	public static void OnBeginBoardNoseDown(Touch3D touch3D)
	{
		if(onBeginBoardNoseDownE != null){
			onBeginBoardNoseDownE(touch3D);
		}
	}
	
	public static void OnBeginBoardTailDown(Touch3D touch3D)
	{
		if(onBeginBoardTailDownE != null){
			onBeginBoardTailDownE(touch3D);
		}
	}
	
	public static void OnBoardModelDown(Touch3D touch3D)
	{
		if(onBoardModelDownE != null){
			onBoardModelDownE(touch3D);
		}
	}
	
	public static void OnBoardModelHold(Touch3D touch3D)
	{
		if(onBoardModelHoldE != null){
			onBoardModelHoldE(touch3D);
		}
	}
	
	public static void OnBoardModelUp(Touch3D touch3D)
	{		
		if(onBoardModelUpE != null){
			onBoardModelUpE(touch3D);
		}
	}

}
