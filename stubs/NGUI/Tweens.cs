// Stand-in for NGUI (Tasharen, 3.x): tweens — UITweener, TweenPosition, TweenScale, TweenAlpha, TweenRotation, EventDelegate, TypewriterEffect.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();
	Callback mCallback;
	public EventDelegate(Callback call) { mCallback = call; }
	public bool Execute() { if (mCallback == null) return false; mCallback(); return true; }

	// Appends the callback unless the list holds it already; it stays registered.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.mCallback == callback) return d;
		EventDelegate e = new EventDelegate(callback);
		list.Add(e);
		return e;
	}

	// Runs each delegate; like NGUI, an exception in one is logged and the rest still run.
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
		{
			if (d == null) continue;
			try { d.Execute(); }
			catch (System.Exception ex) { Debug.LogError((ex.InnerException ?? ex).Message); }
		}
	}
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style;
	public float delay, duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	bool mStarted;
	float mStartTime, mFactor, mLast = -1f, mAmountPerDelta = 1000f, mDuration;

	float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = System.Math.Abs(duration > 0f ? 1f / duration : 1000f) * System.Math.Sign(mAmountPerDelta);
			}
			return mAmountPerDelta;
		}
	}

	void OnEnable() { mLast = -1f; }
	void OnDisable() { mLast = -1f; }

	// Advances by the clock time since the last tick (unscaled when ignoreTimeScale), so a Play() and the
	// frame's Update never count the same time twice.
	void Update()
	{
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
		float delta = mLast < 0f ? 0f : time - mLast;
		mLast = time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop) { if (mFactor > 1f) mFactor -= (float)System.Math.Floor(mFactor); }
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mAmountPerDelta = -mAmountPerDelta;
		}
		bool done = style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f);
		mFactor = System.Math.Clamp(mFactor, 0f, 1f);
		OnUpdate(mFactor);
		if (!done) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Play(bool forward = true)
	{
		mAmountPerDelta = System.Math.Abs(amountPerDelta);
		if (!forward) mAmountPerDelta = -mAmountPerDelta;
		enabled = true;
		Update();
	}
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	// Back to the start of the current direction; the delay counts again on the next tick.
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = amountPerDelta < 0f ? 1f : 0f;
		OnUpdate(mFactor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;
	protected override void OnUpdate(float f)
	{
		Vector3 v = from * (1f - f) + to * f;
		if (worldSpace) transform.position = v; else transform.localPosition = v;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate(float f) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f) { transform.localEulerAngles = from * (1f - f) + to * f; }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = from + (to - from) * f;
	}
}

// Types its UILabel's text out at charsPerSecond (unscaled time); markup tags appear whole.
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	UILabel mLabel;
	string mFullText = "";
	int mOffset;
	float mNextChar;
	bool mReset = true, mActive;

	// The whole text being typed; the label holds the part revealed so far.
	public string fullText { get { return mFullText; } }

	void OnEnable() { mReset = true; mActive = true; }

	public void ResetToBeginning()
	{
		if (mActive && !mReset && mLabel != null) mLabel.text = mFullText;
		mReset = true;
		mActive = true;
		mNextChar = 0f;
		Update();
	}

	void Update()
	{
		if (!mActive) return;
		if (mReset)
		{
			mReset = false;
			mOffset = 0;
			mLabel = GetComponent<UILabel>();
			mFullText = mLabel.text;
		}
		float now = Time.realtimeSinceStartup;
		while (mOffset < mFullText.Length && mNextChar <= now)
		{
			for (int n; mOffset < mFullText.Length && (n = UILabel.Symbol(mFullText, mOffset)) > 0; ) mOffset += n;
			mOffset = System.Math.Min(mOffset + 1, mFullText.Length);
			mNextChar = (mNextChar == 0f ? now : mNextChar) + 1f / System.Math.Max(1, charsPerSecond);
			mLabel.text = mFullText.Substring(0, mOffset);
		}
		if (mOffset >= mFullText.Length) { mLabel.text = mFullText; mActive = false; }
	}
}
