/*
 * Shows one player's level and experience before and after using an item, then animates the
 * experience gauge toward the result. Setup loads master data, fills the labels and calls
 * CalcExpAndLevelUpValue, which simulates the item to produce the target level and experience (the
 * NextValue fields) shown as current/max >> next. A caller then calls StartExpUpAnimation or
 * StartLevelUpAnimation, and Update advances that state machine each frame through steps 0, 1, 2
 * and 100. Along the way it fills the gauge by random increments and rolls over levels until the
 * callback runs and IsFinishAnimation turns true. Setup passes false to SetEnableTouchScreen, each
 * start passes true, and finishing passes false again.
 */
using UnityEngine;
using System;
using Network;

public class UserPlayerBase : MonoBehaviour
{
	//==========================================
	// 構造体
	//==========================================
	private struct ParamData
	{
		/// <summary>
		/// One displayed quantity: its current value, its cap (the max level, or the exp needed at
		/// the current level), and the target computed by CalcExpAndLevelUpValue.
		/// </summary>
		public int CurrentValue;
		public int MaxValue;
		public int NextValue;

		public ParamData(int current, int max, int next)
		{
			CurrentValue = current;
			MaxValue = max;
			NextValue = next;
		}
	}


	//==========================================
	// 変数
	//==========================================
	const int STATE_EXP_UP_ANIMATION = 1;
	const int STATE_LEVEL_UP_ANIMATION = 2;

	//****************************************************************
	// プロパティ
	//****************************************************************
	[SerializeField] UISprite mPositionSprite;
	[SerializeField] UILabel mNameLabel;
	[SerializeField] UILabel mSeasonLabel;
	[SerializeField] UISprite mRaritySprite;
	[SerializeField] UILabel mLevelLabel;
	[SerializeField] UILabel mNextLevelLabel;
	[SerializeField] UILabel mExpLabel;
	[SerializeField] UILabel mNextExpLabel;
	[SerializeField] UILabel mPowerLabel;
	[SerializeField] UISprite mExpGauge;
	[SerializeField]	UIToggle[]	mBreakthroughToggle;

	/// <summary>
	/// Invoked once from step 100 of either animation, just before mIsStart is cleared.
	/// </summary>
	Action mCallbackFinishAnimation;

	ParamData mParamLevel;
	ParamData mParamExp;

	int mUserRarityId;

	/// <summary>
	/// Zero until a start method calls ChangeState, so Update dispatches nothing before then.
	/// </summary>
	int mCurrentState;
	int mStep;
	float mRatio;

	int mNextExp;
	int mNextMaxExp;

	int mInterval;
	/// <summary>
	/// Exp the item still has to add during the exp animation; each rollover in step 1 subtracts
	/// that level's remaining gap mInterval.
	/// </summary>
	int mTotalGetExp;

	bool mIsStart;
	bool mIsLevelUp;

	/// <summary>
	/// Bounds for the per-frame random gauge increment, set by SetCountValue from the current
	/// level's requirement.
	/// </summary>
	int mCountMinValue;
	int mCountMaxValue;

	/// <summary>
	/// The third value is drawn in yellow after &gt;&gt; through the label's colour markup.
	/// </summary>
	readonly string UP_FORMAT = "{0}/{1} >> [ffff00]{2}";

	/// <summary>
	/// ゲージ加算
	/// </summary>
	/// <param name="itemData">Item data.</param>
	public void Setup(UserPlayerData userPlayerData, ItemData itemData)
	{
		// Resets the step counters and passes false to SetEnableTouchScreen before any data is
		// read.
		InitialParam();

		DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerData.player_id);

		mUserRarityId = userPlayerData.rarity_id;
		DataBase.RarityData rarityData = DataBase.ManagerBase<DataBase.Rarities, DataBase.RarityData>.Get(mUserRarityId);
		// Exp required at the player's current level and rarity; it becomes the exp MaxValue.
		DataBase.PlayerLevelData playerLevelData = DataBase.PlayerLevels.Get(userPlayerData.level, mUserRarityId);

		// NextValue starts at 0 and is filled in by CalcExpAndLevelUpValue below.
		mParamLevel = new ParamData(userPlayerData.level, rarityData.max_level, 0);
		mParamExp = new ParamData(userPlayerData.exp, playerLevelData.exp, 0);

		// ポジションアイコン
		mPositionSprite.spriteName = PlayerDataUtility.GetPositionIconName( playerData.position_id_main );
		// 名前
		mNameLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId(playerData.same_player_id);
		// レアリティスプライト
		mRaritySprite.SetDimensions( 21 * rarityData.rarity, 21 );
		mRaritySprite.color = PlayerDataUtility.GetPlayerRarityColor( playerData.player_id );

		//-----------------------------------------
		// 画面に表示する値を計算
		//-----------------------------------------
		CalcExpAndLevelUpValue(itemData);

		// 総合力
		int totalPower = PlayerDataUtility.GetPlayerTotalPower( userPlayerData );
		mPowerLabel.text = DataBase.TextResources.Change("COMMON_TOTAL_POWER") + PlayerDataUtility.GetColorOfTotalPowerString(totalPower) + totalPower + "[-]";
		
		// 現在値に応じてゲージを描画
		mExpGauge.fillAmount = (float)mParamExp.CurrentValue / (float)mParamExp.MaxValue;

		// 限界突破回数
		int breakthroughStep = rarityData.breakthrough_step;
		for( int i = 0 ; i < mBreakthroughToggle.Length ; i++ ) {
			mBreakthroughToggle[i].value = i < breakthroughStep;
		}
	}

	/// <summary>
	/// 表示用の経験値ゲージ等を計算
	/// </summary>
	public void CalcExpAndLevelUpValue(ItemData itemData)
	{
		// Works on local copies, so the current values stay untouched; only the two NextValue
		// fields and the two labels are written.
		int maxLevel = mParamLevel.MaxValue;
		int currentLevel = mParamLevel.CurrentValue;
		int currentExp = mParamExp.CurrentValue;
		// Leaves the current exp as the result when the effect id matches neither case.
		int addExp = mParamExp.CurrentValue;

		//-----------------------
		// 経験値とレベルアップ計算
		//-----------------------
		mTotalGetExp = 0;

		// 経験値上昇アイテム
		switch(itemData.effect_id)
		{
		// Walks level by level, trace: exp 80 of 100 with a 50 item spends the 20 gap, enters the
		// next level with 30 left, and if that level needs 120 ends with NextValue 30.
		case (int)ItemEffectId.PlayerExpUp:
			// Also stored as the total the exp animation will spend.
			mTotalGetExp = itemData.effect_value;
			addExp = itemData.effect_value;
			while(true)
			{
				DataBase.PlayerLevelData data = DataBase.PlayerLevels.Get(currentLevel, mUserRarityId);
				int next = data.exp - currentExp;
				// レベルアップ判定
				if((currentExp + addExp) >= data.exp)
				{
					addExp -= next;
					currentExp = 0;
					currentLevel ++;

					// Reaching the cap ends the loop with NextValue 0, and any leftover exp is
					// discarded.
					if(currentLevel >= maxLevel)
					{
						currentLevel = maxLevel;
						addExp = 0;
						break;
					}
				}
				else
				{
					// Adds the exp already held in the final level, so NextValue is the absolute
					// exp within that level.
					addExp += currentExp;
					if(currentLevel >= maxLevel)
					{
						currentLevel = maxLevel;
						addExp = 0;
					}

					break;
				}
			}
			break;

		// レベルアップ経験値アイテム
		case (int)ItemEffectId.PlayerLevelUp:
			// Level-up items keep the current exp and add effect_value levels; at the cap the
			// level is clamped and the exp set to 0.
			addExp = currentExp;
			currentLevel += itemData.effect_value;

			if(currentLevel >= maxLevel)
			{
				currentLevel = maxLevel;
				addExp = 0;
			}
			break;
		}
		
		mParamLevel.NextValue = currentLevel;
		mParamExp.NextValue = addExp;
		// Level 10 of a 40 cap going to 12 reads 10/40 >> [ffff00]12.
		mLevelLabel.text = string.Format(UP_FORMAT, mParamLevel.CurrentValue, mParamLevel.MaxValue, mParamLevel.NextValue);
		mExpLabel.text = string.Format(UP_FORMAT, mParamExp.CurrentValue, mParamExp.MaxValue, mParamExp.NextValue);
	}

	void InitialParam()
	{
		mStep = 0;
		mRatio = 0.0f;

		mNextExp = 0;
		mNextMaxExp = 0;

		mInterval = 0;
		mTotalGetExp = 0;

		mIsStart = false;

		GrandMenuManager.Instance.SetEnableTouchScreen(false);
	}

	void ChangeState(int state)
	{
		mCurrentState = state;
		mStep = 0;
		mRatio = 0f;
	}

	void SetCountValue(int maxExp)
	{
		// Scales the step with the requirement: maxExp 900 gives baseCount 3, so increments are
		// drawn from 110 to 120, since the int Range excludes its upper bound. Requirements under
		// 300 give steps of 20 to 30.
		int standardValue = 300;
		int baseCount = maxExp / standardValue;

		mCountMinValue = (standardValue / 10) * baseCount + 20;
		mCountMaxValue = mCountMinValue + 11;
	}

	/// <summary>
	/// 経験値ゲージアニメーション
	/// </summary>
	/// <param name="callbackFinishAnimation"></param>
	public void StartExpUpAnimation(Action callbackFinishAnimation)
	{
		// Update runs no step until mIsStart is true.
		mIsStart = true;
		mCallbackFinishAnimation = callbackFinishAnimation;
		
		GrandMenuManager.Instance.SetEnableTouchScreen(true);

		ChangeState(STATE_EXP_UP_ANIMATION);
	}

	/// <summary>
	/// レベルアップゲージアニメーション
	/// </summary>
	/// <param name="callbackFinishAnimation"></param>
	public void StartLevelUpAnimation(Action callbackFinishAnimation)
	{
		mIsStart = true;
		mCallbackFinishAnimation = callbackFinishAnimation;

		GrandMenuManager.Instance.SetEnableTouchScreen(true);

		ChangeState(STATE_LEVEL_UP_ANIMATION);
	}

	/// <summary>
	/// アニメ終了判定
	/// </summary>
	/// <returns><c>true</c> if this instance is finish animation; otherwise, <c>false</c>.</returns>
	public bool IsFinishAnimation()
	{
		// Also true before any start call, since mIsStart begins false.
		return !mIsStart;
	}

	void Update()
	{
		if(!mIsStart)
		{
			return;
		}

		float time = Time.deltaTime;
		switch(mCurrentState)
		{
		case STATE_EXP_UP_ANIMATION:
			ProcExpUpAnimation(time);
			break;

		case STATE_LEVEL_UP_ANIMATION:
			ProcLevelUpAnimation(time);
			break;
		}
	}

	void ProcExpUpAnimation(float time)
	{
		// Unused on steps 0 and 100.
		int addCount = UnityEngine.Random.Range(mCountMinValue, mCountMaxValue);
		// Step 0 prepares one level and stores the gap to the next level in mInterval. It then
		// picks step 100 at max level or when nothing is left to add, step 2 when the remaining
		// exp ends inside this level, and otherwise step 1 to fill and roll over.
		if(mStep == 0)
		{
			DataBase.PlayerLevelData playerLevelData = DataBase.PlayerLevels.Get(mParamLevel.CurrentValue, mUserRarityId);
			mNextExp = playerLevelData.exp;
			mNextMaxExp = playerLevelData.exp;
			mInterval = mNextExp - mParamExp.CurrentValue;

			SetCountValue(mNextExp);

			if(mParamLevel.CurrentValue >= mParamLevel.MaxValue)
			{
				mStep = 100;
				return;
			}
			else
			{
				if(mTotalGetExp <= 0)
				{
					mStep = 100;
					return;
				}

				if((mParamExp.CurrentValue + mTotalGetExp) < mNextExp)
				{
					// The target becomes the final exp within this level, while mNextMaxExp keeps
					// the full requirement as the gauge divisor.
					mNextExp = (mParamExp.CurrentValue + mTotalGetExp);
					mStep = 2;
				}
				else
				{
					mStep = 1;
				}
			}
		}
		else
		if(mStep == 1)
		{
			mParamExp.CurrentValue += addCount;
			// Overshoot is dropped: the gauge resets to 0, the whole gap is taken from the
			// remaining total, and the level rises by one.
			if(mParamExp.CurrentValue >= mNextExp)
			{
				mTotalGetExp -= mInterval;
				mParamExp.CurrentValue = 0;
				mParamLevel.CurrentValue ++;
				mIsLevelUp = true;
				if(mParamLevel.CurrentValue >= mParamLevel.MaxValue)
				{
					mParamLevel.CurrentValue = mParamLevel.MaxValue;
					mParamExp.CurrentValue = 0;
				}

				mLevelLabel.text = string.Format(UP_FORMAT, mParamLevel.CurrentValue, mParamLevel.MaxValue, mParamLevel.NextValue);

				// Going back to step 0 reloads the new level's requirement and repeats the
				// decision.
				mStep = 0;
			}

			mExpLabel.text = string.Format(UP_FORMAT, mParamExp.CurrentValue, mNextMaxExp, mParamExp.NextValue);
			mExpGauge.fillAmount = (float)mParamExp.CurrentValue / mNextMaxExp;
		}
		else
		if(mStep == 2)
		{
			mParamExp.CurrentValue += addCount;
			if(mParamExp.CurrentValue >= mNextExp)
			{
				// Clamps the overshoot so the gauge stops exactly at the target.
				mParamExp.CurrentValue = mNextExp;
				mStep = 100;
			}

			mExpLabel.text = string.Format(UP_FORMAT, mParamExp.CurrentValue, mNextMaxExp, mParamExp.NextValue);
			mExpGauge.fillAmount = (float)mParamExp.CurrentValue / mNextMaxExp;
		}
		else
		if(mStep == 100)
		{
			// Runs on the frame after step 100 was chosen. The callback fires before mIsStart is
			// cleared, so IsFinishAnimation still returns false inside it.
			if(mCallbackFinishAnimation != null)
			{
				mCallbackFinishAnimation();
			}
			mIsStart = false;
			GrandMenuManager.Instance.SetEnableTouchScreen(false);
		}
	}


	void ProcLevelUpAnimation(float time)
	{
		int addCount = UnityEngine.Random.Range(mCountMinValue, mCountMaxValue);
		if(mStep == 0)
		{
			DataBase.PlayerLevelData playerLevelData = DataBase.PlayerLevels.Get(mParamLevel.CurrentValue, mUserRarityId);
			mNextExp = playerLevelData.exp;
			mNextMaxExp = playerLevelData.exp;

			SetCountValue(mNextExp);

			// Decides by comparing the level with its NextValue, not by remaining exp; each pass
			// through step 1 fills one level's gauge to full.
			if(mParamLevel.CurrentValue < mParamLevel.NextValue)
			{
				// レベルアップする場合
				mStep = 1;
				return;
			}
			else
			if(mParamLevel.CurrentValue == mParamLevel.NextValue)
			{
				// レベルアップで、次のレベルの経験値ゲージに移行する場合
				mNextExp = mParamExp.NextValue;
				// mNextExp now holds mParamExp.NextValue, the exp left inside the final level, so
				// step 2 stops the gauge there.
				mStep = 2;
				return;
			}
		}
		else
		if(mStep == 1)
		{
			mParamExp.CurrentValue += addCount;
			// Past full, the overshoot is dropped, the exp resets to 0 and the level advances by
			// one.
			if(mParamExp.CurrentValue >= mNextExp)
			{
				mTotalGetExp -= mInterval;
				mParamExp.CurrentValue = 0;
				mParamLevel.CurrentValue ++;
				mIsLevelUp = true;
				if(mParamLevel.CurrentValue >= mParamLevel.MaxValue)
				{
					mParamLevel.CurrentValue = mParamLevel.MaxValue;
					mParamExp.CurrentValue = 0;
				}
				mLevelLabel.text = string.Format(UP_FORMAT, mParamLevel.CurrentValue, mParamLevel.MaxValue, mParamLevel.NextValue);

				mStep = 0;
			}

			mExpLabel.text = string.Format(UP_FORMAT, mParamExp.CurrentValue, mNextMaxExp, mParamExp.NextValue);
			mExpGauge.fillAmount = (float)mParamExp.CurrentValue / mNextMaxExp;
		}
		else
		if(mStep == 2)
		{
			mParamExp.CurrentValue += addCount;
			if(mParamExp.CurrentValue >= mNextExp)
			{
				mParamExp.CurrentValue = mNextExp;
				mStep = 100;
			}

			mExpLabel.text = string.Format(UP_FORMAT, mParamExp.CurrentValue, mNextMaxExp, mParamExp.NextValue);
			mExpGauge.fillAmount = (float)mParamExp.CurrentValue / mNextMaxExp;
		}
		else
		if(mStep == 100)
		{
			// Finishes the same way as the exp animation: the callback runs, then mIsStart is
			// cleared and touch is passed false.
			if(mCallbackFinishAnimation != null)
			{
				mCallbackFinishAnimation();
			}
			mIsStart = false;
			GrandMenuManager.Instance.SetEnableTouchScreen(false);
		}
	}
}
