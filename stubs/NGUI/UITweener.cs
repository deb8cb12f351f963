// Stand-in for NGUI's tweens (UITweener, TweenPosition, TweenScale, TweenAlpha, TweenColor): they run on the frame loop.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After delay, the factor moves from 0 to 1 (forward) or 1 to 0 (reverse) over duration and the
/// value is applied each frame. A Once tween then disables itself and runs onFinished, with
/// current set to it. Loop restarts, PingPong turns back, and neither finishes.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public static UITweener current;

	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor = 0f;
	float mDirection = 1f;
	bool mStarted = false;
	float mWaited = 0f;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = Mathf.Clamp01(value); Sample(mFactor); }
	}

	/// <summary>
	/// Plays forward from where the factor is; the delay counts again if the tween was stopped.
	/// </summary>
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
		Step(0f);
	}

	/// <summary>
	/// Back to the start of the current direction: factor 0 forward, 1 reverse; the delay counts again.
	/// </summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor);
	}

	public void Sample(float factor)
	{
		OnUpdate(Mathf.Clamp01(factor));
	}

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		Step(ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime);
	}

	void Step(float dt)
	{
		if (!mStarted)
		{
			mStarted = true;
			mWaited = 0f;
		}
		if (mWaited < delay)
		{
			mWaited += dt;
			if (mWaited < delay) return;
			dt = mWaited - delay;
		}

		mFactor = duration > 0f ? mFactor + dt / duration * mDirection : (mDirection > 0f ? 1f : 0f);

		if (style == Style.Loop && (mFactor > 1f || mFactor < 0f))
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor);
			enabled = false;
			UITweener before = current;
			current = this;
			EventDelegate.Execute(onFinished);
			current = before;
		}
		else
		{
			Sample(mFactor);
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public Vector3 value
	{
		get { return transform.localPosition; }
		set { transform.localPosition = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get { return transform.localScale; }
		set { transform.localScale = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Fades the UIRect (widget or panel) on the same object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = from * (1f - factor) + to * factor;
	}
}

/// <summary>
/// Colours the widget on the same object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	public Color value
	{
		get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : Color.white; }
		set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; }
	}

	protected override void OnUpdate(float factor)
	{
		value = Color.Lerp(from, to, factor);
	}
}
