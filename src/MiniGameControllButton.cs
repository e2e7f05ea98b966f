/*
 * Drives one timing button in a mini game, with its sprites held in one array at the fixed slots
 * named by the constants. Initial hides the select and animation sprites. SetTarget shows them and
 * restarts the animated sprite from a tiny scale. UpdateAnimation then grows it each frame from a
 * caller-supplied ratio until ClickButton stops it and replays the effect sprites' tweens.
 * GetScore reads how far the animated sprite's scale still is from the base sprite's.
 */
using UnityEngine;

public class MiniGameControllButton : MonoBehaviour
{
	private const int BASE_SPRITE = 0;
	private const int SELECT_SPRITE = 1;
	private const int ANIMATION_SPRITE = 2;
	private const int EFFECT_SPRITE_BACK = 3;
	private const int EFFECT_SPRITE_FRONT = 4;
	private const int EFFECT_SPRITE_CENTER = 5;
	private const int EFFECT_SPRITE_LABEL = 6;

    /// <summary>
    /// Must hold at least seven sprites, in the order of the slot constants above, because every
    /// method indexes it directly.
    /// </summary>
    [SerializeField] private UISprite[] mButtonSprite;
	
	/// <summary>
	/// SetTarget resets the animated sprite to this scale, and UpdateAnimation interpolates from it
	/// toward END_SCALE.
	/// </summary>
	private readonly Vector3 START_SCALE = new Vector3(0.001f, 0.001f, 0.001f);

	private readonly Vector3 END_SCALE = new Vector3(1.0f, 1.0f, 1.0f);
	
	/// <summary>
	/// True from SetTarget until ClickButton or Initial; only while it is set does UpdateAnimation
	/// move the animated sprite.
	/// </summary>
	private bool mIsAnimationStart;
	
	public void Initial()
	{
		mIsAnimationStart = false;
		mButtonSprite[SELECT_SPRITE].gameObject.SetActive(false);
		mButtonSprite[ANIMATION_SPRITE].gameObject.SetActive(false);
	}
	
	public void SetTarget()
	{
		mIsAnimationStart = true;
		mButtonSprite[SELECT_SPRITE].gameObject.SetActive(true);
        mButtonSprite[ANIMATION_SPRITE].gameObject.SetActive(true);
		// Resetting here lets a button be targeted again after an earlier round without carrying
		// over its old scale.
		mButtonSprite[ANIMATION_SPRITE].transform.localScale = START_SCALE;
	}
	
	public void ClickButton(Color color, string labelSpriteName, string middleSpriteName)
	{
		mIsAnimationStart = false;
		mButtonSprite[SELECT_SPRITE].gameObject.SetActive(false);
		mButtonSprite[ANIMATION_SPRITE].gameObject.SetActive(false);

		InitialEffectSprite(color);
		SetEffectLabelSprite(labelSpriteName);
		SetEffectSpriteCenter(middleSpriteName);
				
		// Slots 3 through 6 inclusive, the four effect sprites, which InitialEffectSprite has just
		// activated.
		for (int i = EFFECT_SPRITE_BACK; i <= EFFECT_SPRITE_LABEL; i++)
		{
			ResetEffect(mButtonSprite[i].gameObject);
		}
	}

	/// <summary>
	/// Each tween is optional; rewinding before PlayForward makes the effect replay from its start
	/// on every click, even if a previous run had not finished.
	/// </summary>
	private void ResetEffect(GameObject obj)
	{
		TweenScale tweenScale = obj.GetComponent<TweenScale>();
		if (tweenScale != null)
		{
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
		
		TweenAlpha tweenAlpha = obj.GetComponent<TweenAlpha>();
		if (tweenAlpha != null)
		{
			tweenAlpha.ResetToBeginning();
			tweenAlpha.PlayForward();
		}
		
		TweenPosition tweenPosition = obj.GetComponent<TweenPosition>();
		if (tweenPosition != null)
		{
			tweenPosition.ResetToBeginning();
			tweenPosition.PlayForward();
		}
	}
	
	private void InitialEffectSprite(Color color)
	{
		// Only the back effect sprite takes the colour; the center and label sprites take sprite
		// names instead.
		mButtonSprite[EFFECT_SPRITE_BACK].color = color;

		for (int i = EFFECT_SPRITE_BACK; i <= EFFECT_SPRITE_LABEL; i++)
		{
			mButtonSprite[i].gameObject.SetActive(true);
		}
	}
	
	public void UpdateAnimation(float ratio)
	{
        if (mIsAnimationStart)
        {
            // The ratio comes from the caller each frame; this method does not clamp it.
            mButtonSprite[ANIMATION_SPRITE].transform.localScale = Util.Lerp.Linear(ratio, START_SCALE, END_SCALE);
        }
	}
	
	public bool IsStartAnimation()
	{
		return mIsAnimationStart;
	}
	
	public float GetScore()
	{
		// Example: base scale x 1.0 and animated scale x 0.4 give 0.6; once the animated sprite
		// has grown to the base scale the result is 0.
		return mButtonSprite[BASE_SPRITE].transform.localScale.x - mButtonSprite[ANIMATION_SPRITE].transform.localScale.x;
	}

	private void SetEffectLabelSprite(string spriteName)
	{
		mButtonSprite[EFFECT_SPRITE_LABEL].spriteName = spriteName;
		// The size is recomputed after the sprite name changes, so labels of different sizes show
		// at their native size.
		mButtonSprite[EFFECT_SPRITE_LABEL].MakePixelPerfect();
	}
		
	private void SetEffectSpriteCenter(string spriteName)
	{
        mButtonSprite[EFFECT_SPRITE_CENTER].spriteName = spriteName;
        mButtonSprite[EFFECT_SPRITE_CENTER].MakePixelPerfect();
	}
}
