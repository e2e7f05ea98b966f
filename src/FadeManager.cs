/*
 * Full-screen fade driven by a ratio. Update moves it toward 0 for a fade-in or toward 1 for a
 * fade-out over mDuration seconds, and maps it linearly onto the sprite's alpha. FadeIn and
 * FadeOut set the direction, optionally reset the ratio, and store a single end callback that
 * fires when the ratio passes a bound. The cover object is shown during a fade when loadMargin is
 * true and hidden when a fade-in ends.
 */
using UnityEngine;
using System;
using Util;

public class FadeManager : Singleton<FadeManager>
{
	public	UISprite			mFadeSprite;
	public	GameObject			mScreenCoverObj;
	
	private System.Action		mEndCallback		= null;
	private int					mCurrentType		= TYPE_NONE;
	private int 				mDir 				= -1;

	private float				mRatio				= 1.0f;
	private float				mDuration;

	private const	int			TYPE_NONE			= 0;
	private const	int			TYPE_FADE_IN		= 1;
	private const	int			TYPE_FADE_OUT		= 2;

	public bool IsRunning
	{
		get
		{
			// True whenever the sprite has any alpha, which includes the fully dark state left by
			// a completed fade-out.
			return !(mFadeSprite.alpha == 0);
		}
	}
	
	void Awake ()
	{
		mScreenCoverObj.gameObject.SetActive(false);
		mFadeSprite.gameObject.SetActive(true);
	}

	void Update () 
	{
		if (mCurrentType == TYPE_NONE)
			return;
		
		if (mDuration <= 0.0f)
			return;

		float deltaTime = Time.deltaTime;
		// When time is slowed or paused, unscaled real time is used so the fade still finishes.
		if (Time.timeScale < 1.0f) {
			deltaTime = RealTime.deltaTime;
		}

		// With duration 0.5, a frame of 0.1 s and direction -1, the ratio goes from 1.0 to 0.8,
		// and about five such frames finish the fade-in.
		mRatio += deltaTime * mDir / mDuration;
		if (mRatio > 1.0f)
		{
			mCurrentType = TYPE_NONE;
			mRatio = 1.0f;
			
			EndCallback();
		}
		else if (mRatio < 0.0f)
		{
			// The cover is hidden only when a fade-in ends; a finished fade-out leaves it as it
			// was.
			mScreenCoverObj.SetActive(false);
			mCurrentType = TYPE_NONE;
			mRatio = 0.0f;
			
			EndCallback();
		}

		mFadeSprite.alpha = Lerp.Linear(mRatio, 0.0f, 1.0f);
	}
	
	public void FadeIn( float duration = 0.5f, System.Action endCallback = null , bool keepRaito = false , bool loadMargin = true )
	{
		mScreenCoverObj.SetActive(loadMargin);
		mEndCallback = endCallback;
		
		mCurrentType = TYPE_FADE_IN;
		mDir = -1;
		if (!keepRaito)
			mRatio = 1.0f;

		mDuration = duration;
		
		// A zero duration applies the end state at once, and the end callback is not called.
		if (mDuration == 0)
		{
			mCurrentType = TYPE_NONE;
			mFadeSprite.alpha = 0.0f;
			mScreenCoverObj.SetActive(false);
		}
	}
	
	public void FadeOut( float duration, System.Action endCallback = null, bool keepRaito = false , bool loadMargin = true )
	{
		mScreenCoverObj.SetActive(loadMargin);
		mEndCallback = endCallback;
		
		mCurrentType = TYPE_FADE_OUT;
		mDir = 1;
		if (!keepRaito)
			mRatio = 0.0f;

		mDuration = duration;
		
		if (mDuration == 0)
		{
			mCurrentType = TYPE_NONE;
			mFadeSprite.alpha = 1.0f;
		}
	}

	private void EndCallback()
	{
		if (mEndCallback != null)
			mEndCallback();
	}
}
