// Stands in for NGUI's (Tasharen) tweens: UITweener, TweenAlpha, TweenColor and TweenPosition. While enabled
// a tween moves tweenFactor by deltaTime/duration in its direction and applies its value to the object.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mStartTime;
	bool mStarted;
	int mDirection = 1;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp(value, 0f, 1f); } }

	protected abstract void OnUpdate(float factor);

	protected static float Lerp(float from, float to, float factor) { return from * (1f - factor) + to * factor; }

	protected void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = Time.time + delay;
		}
		if (Time.time < mStartTime) return;

		// Scaled Time.deltaTime always drives this; NGUI's tweens ignore time scale by default.
		mFactor += mDirection * (duration > 0f ? Time.deltaTime / duration : 1f);
		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -1; }
			else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
		}
		else if (mDirection > 0 ? mFactor >= 1f : mFactor <= 0f)
		{
			// Disabled before onFinished runs, so a callback may play the tween again.
			mFactor = mDirection > 0 ? 1f : 0f;
			OnUpdate(mFactor);
			mStarted = false;
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		OnUpdate(mFactor);
	}

	public void Play() { Play(true); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection > 0 ? 0f : 1f;
		OnUpdate(mFactor);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;
	float mAlpha = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : mAlpha; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; else mAlpha = value; }
	}

	public float alpha { get { return value; } set { this.value = value; } }

	protected override void OnUpdate(float factor) { value = Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget w = GetComponent<UIWidget>();
		// Only a UIWidget is coloured here; NGUI's TweenColor also colours lights, materials and
		// sprite renderers.
		if (w != null) w.color = new Color(Lerp(from.r, to.r, factor), Lerp(from.g, to.g, factor), Lerp(from.b, to.b, factor), Lerp(from.a, to.a, factor));
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = new Vector3(Lerp(from.x, to.x, factor), Lerp(from.y, to.y, factor), Lerp(from.z, to.z, factor));
	}
}
