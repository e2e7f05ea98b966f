/*
 * Shows the previous raid result with the player's group and rank, scaling the popup in from near
 * zero while fading in its background, and reversing this on close. Initial fills the labels and
 * starts the opening state. Update drives the animation each frame from mCurrentState, mStep and
 * mRatio. ClosePopUp starts the closing state, which deactivates the object when it finishes.
 */
using UnityEngine;
using Network;
using DataBase;

public class RaidRankingPopup : MonoBehaviour
{
	private const int STATE_NONE = 0;
	private const int STATE_START = 1;
	private const int STATE_END = 2;

	[SerializeField]
	private GameObject			mPopUpObject;
	[SerializeField]
	private UILabel				mRankTitleMessageLabel;
	[SerializeField]
	private UILabel				mRankTopMessageLabel;
	[SerializeField]
	private UILabel				mRankBottomMessageLabel;
	[SerializeField]
	private UILabel				mRankParamLabel;
	[SerializeField]
	private UILabel				mRankValueLabel;
	[SerializeField]
	private UISprite			mBackGround;
	[SerializeField]
	private UITexture			mNaviSprite;

	private readonly Vector3	START_SCALE = new Vector3(0.001f, 0.001f, 0.001f);
	private readonly Vector3	FINISH_SCALE = new Vector3(1, 1, 1);

	private int					mCurrentState = STATE_NONE;
	private int					mStep = 0;
	private float				mRatio = 0.0f;


	public void Initial(UserRaidGroupPreviousResultData resultData)
	{
		// A result with rank 0 never opens the popup.
		if (resultData.rank == 0)
		{
			return;
		}

		// タイトルセット
		mRankTitleMessageLabel.text = TextDataManager.Change("RAID_RANK_GETITEM_TITLE");

		// トップメッセージ
		if (resultData.raid_group_id > 0)
		{
			mRankTopMessageLabel.text = RaidGroupNames.Change( resultData.raid_group_id );
		}
		else
		{
			mRankTopMessageLabel.text = string.Empty;
		}

		// ボトムメッセージ
		mRankBottomMessageLabel.text = TextDataManager.Change("RAID_RANK_GETITEM_TOPRESENTBOX");

		// あなたの順位
		mRankParamLabel.text = TextDataManager.Change("COMMON_PLACE");
		if (resultData.rank == 0)
		{
			mRankValueLabel.text = TextDataManager.Change("CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE");
		}
		else
		{
			mRankValueLabel.text = resultData.rank.ToString();
		}

		gameObject.SetActive(true);

		ChangeState(STATE_START);
	}

	private void Update()
	{
		// The ratio advances four units per second, so each animation lasts about a quarter
		// second.
		float deltaT = UnityEngine.Time.deltaTime * 4;

		switch(mCurrentState)
		{
		case STATE_NONE:
			break;
		case STATE_START:
			if (mStep == 0)
			{
				mRatio += deltaT;
				if (mRatio >= 1)
				{
					mRatio = 1;
					// mStep 1 marks opening as finished; the popup then stays fully shown until it
					// is closed.
					mStep = 1;
				}
				mPopUpObject.transform.localScale = Util.Lerp.Linear(mRatio, START_SCALE, FINISH_SCALE);
				mBackGround.alpha = Util.Lerp.Linear(mRatio, 0, 1);
				mNaviSprite.alpha = Util.Lerp.Linear(mRatio, 0, 1);
			}
			break;
		case STATE_END:
			if (mStep == 0)
			{
				mRatio += deltaT;
				if (mRatio >= 1)
				{
					mRatio = 1;
				}
				// Closing plays the opening curve backwards by using 1 - mRatio, then resets to
				// the idle state and deactivates the object.
				mPopUpObject.transform.localScale = Util.Lerp.Linear(1 - mRatio, START_SCALE, FINISH_SCALE);
				mBackGround.alpha = Util.Lerp.Linear(1 - mRatio, 0, 1);
				mNaviSprite.alpha = Util.Lerp.Linear(1 - mRatio, 0, 1);

				if (mRatio >= 1)
				{
					mStep = 1;
					ChangeState(STATE_NONE);
					gameObject.SetActive(false);
				}
			}
			break;
		}
	}

	private void ChangeState(int state)
	{
		// Every state change restarts the animation from step 0 and ratio 0.
		mCurrentState = state;
		mStep = 0;
		mRatio = 0;
	}

	public bool IsOnPopUp()
	{
		// Stays true through the close animation, because the object is deactivated only after
		// that animation ends.
		return gameObject.activeSelf;
	}

	public void ClosePopUp()
	{
		// Starting the close again mid-close would restart the animation, so the repeat request is
		// ignored.
		if (mCurrentState == STATE_END)
		{
			return;
		}

		ChangeState(STATE_END);
	}
	
	private void OnClickScreen()
	{
		ClosePopUp();
	}
}
