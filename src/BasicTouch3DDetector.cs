/*
 * Relays Touch3D events to static Gesture3D handlers and keeps the first instance to wake as a
 * singleton. OnTouchDown, OnTouchHold and OnTouchUp first fire the general Gesture3D event.
 * OnTouchDown and OnTouchUp then fire a begin or up handler for each layer the touch reports.
 * OnTouch3DDown, OnTouch3DHold and OnTouch3DUp instead dispatch on one layer passed in by the
 * caller.
 */
using UnityEngine;

public class BasicTouch3DDetector : MonoBehaviour
{
    private static BasicTouch3DDetector _instance = null;
	
	public static BasicTouch3DDetector Instance
	{
		get { return _instance; }
	}
	
	/// <summary>
	/// The first instance to wake becomes Instance; a later instance leaves it unchanged and is not
	/// destroyed or disabled.
	/// </summary>
	void Awake()
	{
		if(_instance != null) 
		{
		} 
		else 
		{
			_instance = this;
		}
	}
	
	// REMEMBER touch3D objects are generated in Touch3D.GenerateTouch3D(LayerMask layerMask);
    public void OnTouchDown(Touch3D touch3D)
    {
		Gesture3D.OnTouchDown (touch3D);
		
		// These are separate ifs, not else-if. A touch over both the board model and the ground
		// plane fires both begin handlers, in this order, after the general OnTouchDown.
		if (touch3D.IsTouchingLayer(Touch3D.Layers.boardModel))
		{
			Gesture3D.OnBeginBoardModelDown(touch3D);
		}
		
		if (touch3D.IsTouchingLayer (Touch3D.Layers.groundPlane))
		{
			Gesture3D.OnBeginGroundPlaneDown(touch3D);
		}
		if (touch3D.IsTouchingLayer (Touch3D.Layers.noseTouch))
		{
			Gesture3D.OnBeginBoardNoseDown(touch3D);
		}
		if (touch3D.IsTouchingLayer (Touch3D.Layers.tailTouch))
		{
			Gesture3D.OnBeginBoardTailDown(touch3D);
		}
		if (touch3D.IsTouchingLayer(Touch3D.Layers.bodyRotPlane)) {
			Gesture3D.OnBeginBodyRotPlaneDown(touch3D);
		}
    }
	
    /// <summary>
    /// Only one layer is handled per call. Layers missing from this chain, such as noseTouch and
    /// tailTouch, do nothing here.
    /// </summary>
    public void OnTouch3DDown(Touch3D touch3D, Touch3D.Layers layer)
    {	
		if(layer == Touch3D.Layers.groundPlane)
		{
			Gesture3D.OnGroundPlaneDown(touch3D);
		}
		else if(layer == Touch3D.Layers.boardPlane) 
		{
			Gesture3D.OnBoardPlaneDown(touch3D);
		}
		else if(layer == Touch3D.Layers.footSlidePlane) 
		{
			Gesture3D.OnFootSlidePlaneDown(touch3D);
		}
		else if(layer == Touch3D.Layers.boardModel) 
		{
			Gesture3D.OnBoardModelDown(touch3D);
		}
		else if(layer == Touch3D.Layers.bodyRotPlane) 
		{
			Gesture3D.OnBodyRotPlaneDown(touch3D);
		}
    }

    public void OnTouchHold(Touch3D touch3D)
    {
        Gesture3D.OnTouchHold(touch3D);
	}

    public void OnTouch3DHold(Touch3D touch3D, Touch3D.Layers layer)
	{
		if(layer == Touch3D.Layers.groundPlane)
		{
			Gesture3D.OnGroundPlaneHold(touch3D);
		}
		else if(layer == Touch3D.Layers.boardPlane) 
		{
			Gesture3D.OnBoardPlaneHold(touch3D);
		}
		else if(layer == Touch3D.Layers.footSlidePlane) 
		{
			Gesture3D.OnFootSlidePlaneHold(touch3D);
		}
		else if(layer == Touch3D.Layers.boardModel) 
		{
			Gesture3D.OnBoardModelHold(touch3D);
		}
		else if(layer == Touch3D.Layers.bodyRotPlane) 
		{
			Gesture3D.OnBodyRotPlaneHold(touch3D);
		}
    }
	
    public void OnTouchUp(Touch3D touch3D)
    {
		// On release, bodyRotPlane is the only layer that gets an extra up handler after the
		// general one.
		Gesture3D.OnTouchUp (touch3D);
		
		if (touch3D.IsTouchingLayer(Touch3D.Layers.bodyRotPlane)) 
		{
			Gesture3D.OnBodyRotPlaneUp(touch3D);
		}
    }
	
    public void OnTouch3DUp(Touch3D touch3D, Touch3D.Layers layer)
    {
		if(layer == Touch3D.Layers.groundPlane)
		{
			Gesture3D.OnGroundPlaneUp(touch3D);
		}
		else if(layer == Touch3D.Layers.boardPlane) 
		{
			Gesture3D.OnBoardPlaneUp(touch3D);
		}
		else if(layer == Touch3D.Layers.footSlidePlane) 
		{
			Gesture3D.OnFootSlidePlaneUp(touch3D);
		}
		else if(layer == Touch3D.Layers.boardModel) 
		{
			Gesture3D.OnBoardModelUp(touch3D);
		}
		else if(layer == Touch3D.Layers.bodyRotPlane) 
		{
			Gesture3D.OnBodyRotPlaneUp(touch3D);
		}
    }
}
