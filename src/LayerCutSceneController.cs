/*
 * Drives a timed cut-scene overlay that compares two players' stats and offers dribble, pass and
 * shoot buttons. Initial must run first: it replays the panel tweens, sets which buttons are
 * usable, scales both players' six stats to a shared maximum for the graphs, and fills in names
 * and position icons. After StartTimeCount, the caller feeds frame deltas to UpdateLeftTime, which
 * counts down from ten seconds. Each tick it plays a heartbeat once per second, animates both
 * graphs, and slides the light effect from start to end. Counting stops when time runs out or
 * SelectController hides the panel.
 */
using System;
using UnityEngine;

public class LayerCutSceneController : MonoBehaviour
{
	private readonly Vector3 LIGHT_START_POSITION = new Vector3(0f, 0f, 0f);

	private readonly Vector3 LIGHT_END_POSITION = new Vector3(960f, 0f, 0f);

	/// <summary>
	/// Countdown length in the same units as the deltas passed to UpdateLeftTime; the light
	/// position and the timer labels are both derived from it.
	/// </summary>
	private const float COUNT_TIME_MAX = 10f;

	[SerializeField]
	private UILabel mLeftSecondLabel;

	[SerializeField]
	private UILabel mLeftMilliSecondLabel;

	[SerializeField]
	private UILabel[] mButtonLabels;

	[SerializeField]
	private UISprite[] mDribbleButtonSprites;

	[SerializeField]
	private UISprite[] mPassButtonSprites;

	[SerializeField]
	private UISprite[] mShootButtonSprites;

	[SerializeField]
	private BoxCollider mDribbleButtonCollider;

	[SerializeField]
	private BoxCollider mPassButtonCollider;

	[SerializeField]
	private BoxCollider mShootButtonCollider;

	[SerializeField]
	private StatGraph mOwnPlayerStatGraph;

	[SerializeField]
	private StatGraph mOpponentPlayerStatGraph;

	[SerializeField]
	private GameObject mObjectControllButton;

	[SerializeField]
	private GameObject mObjectGraph;

	[SerializeField]
	private GameObject mObjectPlayerInfo;

	[SerializeField]
	private GameObject mObjectTimer;

	[SerializeField]
	private GameObject mEffectStartPosition;

	[SerializeField]
	private GameObject mEffectEndPosition;

	[SerializeField]
	private GameObject mEffectLight;

	[SerializeField]
	private UILabel mOwnPlayerName;

	[SerializeField]
	private UILabel mOpponentPlayerName;

	[SerializeField]
	private UISprite mOwnPlayerPosition;

	[SerializeField]
	private UISprite mOpponentPlayerPosition;

	/// <summary>
	/// Starts at 1, so stats that are all at or below 1 are not scaled up; Initial does not reset
	/// it, so it keeps the largest value seen by any earlier call.
	/// </summary>
	private float mMaxValue = 1f;

	private CutScene mCutScene;

	private bool mIsStartCountLeftTime;

	private float mLeftTime;

	/// <summary>
	/// Seconds since the last heartbeat; Initial sets it to 1 so the first counted tick plays the
	/// sound at once.
	/// </summary>
	private float mSoundTime;

	public void Initial(int ownPositionId, int ownUserPlayerId, int opponentPositionId, int opponentUserPlayerId)
	{
		if (Singleton<GameStateManager>.Instance.Scene == GameScene.Match)
		{
			InitialButtons();
		}
		ResetTween(mObjectControllButton);
		ResetTween(mObjectGraph);
		ResetTween(mObjectPlayerInfo);
		ResetTween(mObjectTimer);
		mLeftTime = COUNT_TIME_MAX;
		SetLeftTime(mLeftTime);
		float[] ownParamValues = GetParamValues(ownUserPlayerId, true);
		float[] opponentParamValues = GetParamValues(opponentUserPlayerId, false);
		// Both arrays are scanned against one shared maximum so the two graphs use the same scale;
		// e.g. stats peaking at 80 make 80 plot as 1 and 40 as 0.5 on both graphs.
		for (int i = 0; i < ownParamValues.Length; i++)
		{
			if (mMaxValue < ownParamValues[i])
			{
				mMaxValue = ownParamValues[i];
			}
		}
		for (int i = 0; i < opponentParamValues.Length; i++)
		{
			if (mMaxValue < opponentParamValues[i])
			{
				mMaxValue = opponentParamValues[i];
			}
		}
		for (int i = 0; i < ownParamValues.Length; i++)
		{
			ownParamValues[i] /= mMaxValue;
		}
		for (int i = 0; i < opponentParamValues.Length; i++)
		{
			opponentParamValues[i] /= mMaxValue;
		}
		mOwnPlayerStatGraph.CreatePlane(ownParamValues);
		mOpponentPlayerStatGraph.CreatePlane(opponentParamValues);
		SetupPlayerInfo(ownPositionId, ownUserPlayerId, true);
		SetupPlayerInfo(opponentPositionId, opponentUserPlayerId, false);
		SetButtonLabels();
		mSoundTime = 1f;
	}

	public void StartTimeCount()
	{
		mIsStartCountLeftTime = true;
	}

	private void SetupPlayerInfo(int positionId, int userPlayerId, bool isOwnPlayer)
	{
		// -1 means no real player; the labels are left untouched while GetParamValues supplies
		// random stats.
		if (userPlayerId == -1)
		{
			return;
		}
		if (!PvScene.IsPvScene)
		{
			if (isOwnPlayer)
			{
				if (PlayerDataUtility.GetUserPlayerData(userPlayerId) != null)
				{
					mOwnPlayerName.text = DataBase.PlayerNames.ChangeFromPlayerId(PlayerDataUtility.GetUserPlayerData(userPlayerId).player_id);
					mOwnPlayerPosition.spriteName = PlayerDataUtility.GetPositionIconName(positionId);
				}
			}
			else if (PlayerDataUtility.GetOpponentPlayerData(userPlayerId) != null)
			{
				mOpponentPlayerName.text = DataBase.PlayerNames.ChangeFromPlayerId(PlayerDataUtility.GetOpponentPlayerData(userPlayerId).player_id);
				// Opponent position ids are shifted down by 5 before the icon lookup, while own
				// ids are used as given.
				mOpponentPlayerPosition.spriteName = PlayerDataUtility.GetPositionIconName(positionId - 5);
			}
		}
		else if (isOwnPlayer)
		{
			mOwnPlayerName.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerId).name;
			mOwnPlayerPosition.spriteName = PlayerDataUtility.GetPositionIconName(1);
		}
		else
		{
			mOpponentPlayerName.text = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerId).name;
			positionId = 1;
			mOpponentPlayerPosition.spriteName = PlayerDataUtility.GetPositionIconName(positionId);
		}
	}

	private float[] GetParamValues(int userPlayerId, bool isOwnPlayer)
	{
		// Slot order inside_shoot, dribble, pass, block, steal, passcut is the order handed to
		// StatGraph.CreatePlane.
		float[] array = new float[6];
		if (userPlayerId == -1)
		{
			// Range with int bounds excludes the upper bound, so each value is a tenth between 0.1
			// and 0.9.
			array[0] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			array[1] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			array[2] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			array[3] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			array[4] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			array[5] = (float)UnityEngine.Random.Range(1, 10) / 10f;
			return array;
		}
		if (!PvScene.IsPvScene)
		{
			Network.UserPlayerData userPlayerData;
			if (isOwnPlayer)
			{
				userPlayerData = PlayerDataUtility.GetAllParam(PlayerDataUtility.GetUserPlayerData(userPlayerId), false);
			}
			else
			{
				userPlayerData = PlayerDataUtility.GetAllParam(PlayerDataUtility.GetOpponentPlayerData(userPlayerId), false);
			}
			array[0] = userPlayerData.inside_shoot;
			array[1] = userPlayerData.dribble;
			array[2] = userPlayerData.pass;
			array[3] = userPlayerData.block;
			array[4] = userPlayerData.steal;
			array[5] = userPlayerData.passcut;
		}
		else
		{
			DataBase.PlayerData playerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(userPlayerId);
			array[0] = playerData.inside_shoot;
			array[1] = playerData.dribble;
			array[2] = playerData.pass;
			array[3] = playerData.block;
			array[4] = playerData.steal;
			array[5] = playerData.passcut;
		}
		return array;
	}

	/// <summary>
	/// IsCountingLeftTime and IsFinishCountingLeftTime read the same flag, so exactly one of them
	/// is true at any moment.
	/// </summary>
	public bool IsCountingLeftTime()
	{
		return mIsStartCountLeftTime;
	}

	public bool IsFinishCountingLeftTime()
	{
		return !mIsStartCountLeftTime;
	}

	public void SkipTime()
	{
		mIsStartCountLeftTime = true;
	}

	public void SelectController()
	{
		// Clears the flag so that later UpdateLeftTime calls return at once and the countdown
		// stops while the panel is hidden.
		mIsStartCountLeftTime = false;
		SetActive(false);
		SoundManager.Instance.StopSe();
	}

	public void UpdateLeftTime(float time)
	{
		if (!mIsStartCountLeftTime)
		{
			return;
		}
		// time is the elapsed delta for this frame, and it drives both the countdown and the
		// heartbeat accumulator.
		mLeftTime -= time;
		mSoundTime += time;
		if (mLeftTime <= 0f)
		{
			// On expiry the time scale goes back to 1, the time is clamped to 0, and the rest of
			// this call still runs, so the light reaches its end point and the labels show 00:00.
			Time.timeScale = 1f;
			mLeftTime = 0f;
			mIsStartCountLeftTime = false;
			SoundManager.Instance.StopSe();
		}
		else if (mSoundTime >= 1f)
		{
			mSoundTime = 0f;
			SoundManager.Instance.PlaySe(SOUND_LIST.SE.HEART_SOUND.GetLabel());
		}
		mOwnPlayerStatGraph.UpdatePlane(time);
		mOpponentPlayerStatGraph.UpdatePlane(time);
		// Fraction of the countdown used so far; e.g. 7.5 left gives (10 - 7.5) / 10 = 0.25 of the
		// way from start to end.
		float t = (COUNT_TIME_MAX - mLeftTime) / COUNT_TIME_MAX;
		mEffectLight.transform.position = Util.Lerp.Linear(t, mEffectStartPosition.transform.position, mEffectEndPosition.transform.position);
		SetLeftTime(mLeftTime);
	}

	public void SetActive(bool isActive)
	{
		base.gameObject.SetActive(isActive);
	}

	private void SetLeftTime(float leftTime)
	{
		// Whole seconds and hundredths, each shown as two digits; e.g. 7.456 becomes (int)7.456 =
		// 7, shown as "07", and (int)745.6 % 100 = 45, shown as "45".
		int seconds = (int)leftTime % 60;
		int hundredths = (int)(leftTime * 100f) % 100;
		mLeftSecondLabel.text = string.Format("{0:D2}", seconds);
		mLeftMilliSecondLabel.text = string.Format("{0:D2}", hundredths);
	}

	private void ResetTween(GameObject obj)
	{
		// Each tween type is optional; any that are present are rewound and replayed so the panel
		// animates in again every time Initial runs.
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

	private void SetButtonLabels()
	{
		// Indexes 0, 1 and 2 stand for dribble, pass and shoot, matching the indexes
		// InitialButtons uses, so mButtonLabels needs at least three entries.
		mButtonLabels[0].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_DRIBBLE");
		mButtonLabels[1].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_PASS");
		mButtonLabels[2].text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_PLAYER_PARAMETER_SHOOT");
	}

	private void InitialButtons()
	{
		// Everything is first dimmed to 0.3 with colliders off, and then only the button for the
		// selected cut-scene type is lit and clickable.
		SetAlphaDribbleButton(0.3f);
		SetAlphaPassButton(0.3f);
		SetAlphaShootButton(0.3f);
		SetAlphaButtonLabel(0.3f);
		mDribbleButtonCollider.enabled = false;
		mPassButtonCollider.enabled = false;
		mShootButtonCollider.enabled = false;
		switch (Singleton<GameStateManager>.Instance.SelectedControllCutSceneTypeId)
		{
		case CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_DRIBBLE:
			SetAlphaDribbleButton(1f);
			mButtonLabels[0].alpha = 1f;
			mDribbleButtonCollider.enabled = true;
			break;
		case CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_PASS:
			SetAlphaPassButton(1f);
			mButtonLabels[1].alpha = 1f;
			mPassButtonCollider.enabled = true;
			break;
		case CutSceneDefine.CONTROLL_CUT_SCENE_TYPE_ID_SHOOT:
			SetAlphaShootButton(1f);
			mButtonLabels[2].alpha = 1f;
			mShootButtonCollider.enabled = true;
			break;
		// With any other type id, all three buttons and their labels are fully visible and
		// clickable.
		default:
			SetAlphaDribbleButton(1f);
			SetAlphaPassButton(1f);
			SetAlphaShootButton(1f);
			SetAlphaButtonLabel(1f);
			mDribbleButtonCollider.enabled = true;
			mPassButtonCollider.enabled = true;
			mShootButtonCollider.enabled = true;
			break;
		}
	}

	private void SetAlphaDribbleButton(float alpha)
	{
		// Null slots in the sprite arrays are skipped, so unused entries left empty in the
		// inspector do no harm; the other alpha helpers do the same.
		for (int i = 0; i < mDribbleButtonSprites.Length; i++)
		{
			if (mDribbleButtonSprites[i] != null)
			{
				mDribbleButtonSprites[i].alpha = alpha;
			}
		}
	}

	private void SetAlphaPassButton(float alpha)
	{
		for (int i = 0; i < mPassButtonSprites.Length; i++)
		{
			if (mPassButtonSprites[i] != null)
			{
				mPassButtonSprites[i].alpha = alpha;
			}
		}
	}

	private void SetAlphaShootButton(float alpha)
	{
		for (int i = 0; i < mShootButtonSprites.Length; i++)
		{
			if (mShootButtonSprites[i] != null)
			{
				mShootButtonSprites[i].alpha = alpha;
			}
		}
	}

	private void SetAlphaButtonLabel(float alpha)
	{
		for (int i = 0; i < mButtonLabels.Length; i++)
		{
			if (mButtonLabels[i] != null)
			{
				mButtonLabels[i].alpha = alpha;
			}
		}
	}
}
