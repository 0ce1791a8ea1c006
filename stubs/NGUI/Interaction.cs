// Stands in for NGUI's (Tasharen) interaction parts: buttons, toggles, sliders, scroll views, SpringPanel,
// UICamera, UIAnchor and EventDelegate. NGUI sends "OnClick" by SendMessage; UIButton answers it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal = 0, Disabled = 3 }
	/// <summary>
	/// Does nothing here; NGUI's moves the button's colour toward the one set for the new state.
	/// </summary>
	public virtual void SetState(State state, bool instant) { }
}

public class UIButton : UIButtonColor
{
	bool mIsEnabled = true;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	public virtual bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set { mIsEnabled = value; SetState(value ? State.Normal : State.Disabled, false); }
	}

	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}

/// <summary>Toggles of one group (0 is none) are exclusive: setting one on turns the group's other active toggles off.</summary>
public class UIToggle : UIWidgetContainer
{
	public int group;
	bool mValue;

	public bool value
	{
		get { return mValue; }
		set
		{
			// Others in the group are cleared by field, so none of them runs change callbacks as
			// NGUI's toggles do.
			if (value && group != 0)
				foreach (UIToggle other in FindObjectsOfType(typeof(UIToggle))) if (other.group == group) other.mValue = false;
			mValue = value;
		}
	}
}

public class UISlider : UIWidgetContainer
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp(value, 0f, 1f); } }
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollView : MonoBehaviour
{
	public Vector3 currentMomentum = Vector3.zero;
	Vector3 mStart;
	bool mStarted;

	void Start()
	{
		if (mStarted) return;
		mStart = transform.localPosition;
		mStarted = true;
	}

	// Moves the panel and shifts its clip region back, so the clipped window stays where it is.
	public void MoveRelative(Vector3 relative) { Move(transform, relative); }

	/// <summary>
	/// Goes back to the position seen at Start; NGUI's instead places the content by its bounds and
	/// pivot.
	/// </summary>
	public void ResetPosition()
	{
		Start();
		MoveRelative(mStart - transform.localPosition);
		currentMomentum = Vector3.zero;
	}

	internal static void Move(Transform t, Vector3 relative)
	{
		t.localPosition = t.localPosition + relative;
		UIPanel p = t.GetComponent<UIPanel>();
		if (p != null)
		{
			Vector4 c = p.baseClipRegion;
			p.baseClipRegion = new Vector4(c.x - relative.x, c.y - relative.y, c.z, c.w);
		}
	}
}

public class UIDragScrollView : MonoBehaviour { public UIScrollView scrollView; }

public class SpringPanel : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;

	void Update()
	{
		Vector3 gap = target - transform.localPosition;
		bool arrived = gap.magnitude < 0.01f;
		UIScrollView.Move(transform, arrived ? gap : gap * (1f - (float)Math.Exp(-strength * Time.deltaTime)));
		if (arrived) enabled = false;
	}
}

public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;
}

public class UIAnchor : MonoBehaviour { public Vector2 relativeOffset = Vector2.zero; }

public class EventDelegate
{
	public delegate void Callback();

	readonly Callback mCallback;
	readonly MonoBehaviour mTarget;
	readonly string mMethodName;

	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

	public void Execute()
	{
		if (mCallback != null) mCallback();
		else if (mTarget != null)
			mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(mTarget, null);
	}

	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; i++) list[i].Execute();
	}
}
