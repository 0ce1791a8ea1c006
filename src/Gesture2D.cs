/*
 * Static relay for 2D touch events. Each On method invokes its matching Action when a subscriber
 * is set and does nothing otherwise.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gesture2D : MonoBehaviour
{
	public static Action<Touch> onTouchDownE;
	public static Action<Touch> onTouchHoldE;
	public static Action<Touch> onTouchUpE;

	private List<Touch> touchCache;
	
	public static void OnTouchDown(Touch touch)
	{
		if(onTouchDownE != null)
			onTouchDownE(touch);
	}

	public static void OnTouchUp(Touch touch)
	{
		if(onTouchUpE != null)
			onTouchUpE(touch);
	}

	public static void OnTouchHold(Touch touch)
	{
		if(onTouchHoldE != null)
			onTouchHoldE(touch);
	}
}
