/*
 * Direction and condition options for playing an animation or tween forward, backward or toggled.
 */
using UnityEditor;
using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// Reverse is -1 and Forward is 1, so negating one gives the other.
	/// </summary>
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

/////////////////////////////////////////////////////////////////////////////

	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

/////////////////////////////////////////////////////////////////////////////

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
