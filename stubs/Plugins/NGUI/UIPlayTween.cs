// Plain stand-in for NGUI's UIPlayTween: plays the tweens of one group on its target object (its
// own object unless set), in playDirection, on a click or when asked, and runs onFinished once
// they have all ended.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	/// <summary>The UIPlayTween whose onFinished is running.</summary>
	public static UIPlayTween current;

	GameObject mTweenTarget;

	/// <summary>The object whose tweens play; its own object unless set.</summary>
	public GameObject tweenTarget { get { return mTweenTarget != null ? mTweenTarget : gameObject; } set { mTweenTarget = value; } }

	public int tweenGroup = 0;
	public Trigger trigger = Trigger.OnClick;
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	int mActive = 0;
	int mFinishAfter = -1;
	Direction mLastDirection = Direction.Forward;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == Trigger.OnPress) Play(isPressed);
		else if ((trigger == Trigger.OnPressTrue && isPressed) || (trigger == Trigger.OnPressFalse && !isPressed)) Play(true);
	}

	/// <summary>Plays the group's tweens in playDirection (forward) or against it.</summary>
	public void Play(bool forward)
	{
		var go = tweenTarget;
		if (!go.activeInHierarchy)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			for (var t = go.transform; t != null; t = t.parent) t.gameObject.SetActive(true);
		}
		Direction dir = forward ? playDirection : (Direction)(-(int)playDirection);
		mLastDirection = dir;
		mActive = 0;
		foreach (var tw in go.GetComponents<UITweener>())
		{
			if (tw.tweenGroup != tweenGroup) continue;
			mActive++;
			if (dir == Direction.Toggle) tw.Toggle();
			else tw.Play(dir == Direction.Forward);
			EventDelegate.Add(tw.onFinished, OnTweenFinished, true);
		}
		// With nothing in the group to play, the run ends in the next frame, never within Play.
		mFinishAfter = mActive == 0 ? Time.frameCount : -1;
	}

	void Update()
	{
		if (mFinishAfter < 0 || Time.frameCount <= mFinishAfter) return;
		mFinishAfter = -1;
		Finished();
	}

	void OnTweenFinished()
	{
		if (--mActive <= 0) Finished();
	}

	void Finished()
	{
		mActive = 0;
		var before = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = before; }
		if ((disableWhenFinished == DisableCondition.DisableAfterForward && mLastDirection == Direction.Forward) ||
			(disableWhenFinished == DisableCondition.DisableAfterReverse && mLastDirection == Direction.Reverse))
			tweenTarget.SetActive(false);
	}
}
