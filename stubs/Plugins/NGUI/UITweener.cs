// Plain stand-in for NGUI's UITweener: moves a value from `from` to `to` over `duration` seconds in
// the frame loop, after `delay`, once, looping or ping-ponging, forward or in reverse, and runs
// onFinished when a run ends.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
	public enum Style { Once, Loop, PingPong }

	/// <summary>The tween whose onFinished is running.</summary>
	public static UITweener current;

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public AnimationCurve animationCurve;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public int tweenGroup = 0;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	/// <summary>Older way to be told: this object is sent the message callWhenFinished.</summary>
	public GameObject eventReceiver { get; set; }
	public string callWhenFinished;

	public Transform cachedTransform { get { return transform; } }

	float mFactor = 0f;
	bool mForward = true;
	bool mStarted = false;
	float mDelayLeft = 0f;

	/// <summary>How far along the run is, 0 (from) to 1 (to).</summary>
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); Sample(mFactor, false); } }

	/// <summary>Factor change per second, negative when playing in reverse.</summary>
	float amountPerDelta { get { float a = duration > 0f ? 1f / duration : 1000f; return mForward ? a : -a; } }

	protected void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mDelayLeft = delay;
			delta = 0f;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f) return;
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}

		mFactor += amountPerDelta * delta;
		bool done = false;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mForward = !mForward; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mForward = !mForward; }
		}
		else if (mFactor >= 1f || mFactor <= 0f || duration <= 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			done = (mForward && mFactor >= 1f) || (!mForward && mFactor <= 0f);
		}

		Sample(mFactor, done);
		if (done) Finish();
	}

	void Finish()
	{
		enabled = false;
		mStarted = false;
		var before = current;
		current = this;
		try
		{
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
		finally { current = before; }
	}

	/// <summary>Applies the easing to the factor and sets the value.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float v = Mathf.Clamp01(factor);
		if (method == Method.EaseIn) v = 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - v));
		else if (method == Method.EaseOut) v = Mathf.Sin(0.5f * Mathf.PI * v);
		else if (method == Method.EaseInOut) v = v - Mathf.Sin(2f * Mathf.PI * v) / (2f * Mathf.PI);
		if (animationCurve != null && animationCurve.length > 0) v = animationCurve.Evaluate(v);
		OnUpdate(v, isFinished);
	}

	/// <summary>Sets the tweened value for an eased factor (0 = from, 1 = to).</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays from where the tween stands, toward `to` (forward) or `from`.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		mStarted = false;
		enabled = true;
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Turns the direction round and plays on.</summary>
	public void Toggle()
	{
		Play(!mForward);
	}

	/// <summary>Goes back to the start of the current direction (from when forward, to when reverse).</summary>
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}

	public abstract void SetStartToCurrentValue();

	public abstract void SetEndToCurrentValue();

	public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

	public void SetOnFinished(EventDelegate del) { EventDelegate.Set(onFinished, del); }

	public void AddOnFinished(EventDelegate.Callback del) { EventDelegate.Add(onFinished, del); }

	public void AddOnFinished(EventDelegate del) { EventDelegate.Add(onFinished, del); }

	/// <summary>A tween begun with no duration jumps to its end at once.</summary>
	protected static T EndAtOnceIfInstant<T>(T comp) where T : UITweener
	{
		if (comp.duration <= 0f)
		{
			comp.mFactor = 1f;
			comp.Sample(1f, true);
			comp.enabled = false;
		}
		return comp;
	}

	/// <summary>Finds (or adds) a tween of type T on the object and starts it afresh, forward, over the duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = null;
		foreach (var t in go.GetComponents<T>()) if (t.tweenGroup == 0) { comp = t; break; }
		if (comp == null) comp = go.AddComponent<T>();
		comp.mForward = true;
		comp.mStarted = false;
		comp.mFactor = 0f;
		comp.duration = duration;
		comp.enabled = true;
		return comp;
	}
}
