/*
 * Holds several small game-side helpers. MatchUtility turns a remaining time span into localized
 * text, and wraps text in a campaign color tag read from game constants. TeamSlotListView gives
 * each serialized team slot a one-based slot number and a callback that returns to
 * MatchDetailView. While m_debugTestFlg is set and initialization has finished, CAttackTimeAccess
 * counts two 24-second shot clocks down every frame; below five seconds it switches each team's
 * display from a whole-second group to a tenths group. CCursolController keeps an index inside the
 * half-open range [min, max), and either stops or wraps at the ends.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;
using GameDecisions;

public class MatchUtility
{
	#region Public methods
	/// <summary>イベントについての終了時間算出</summary>
	public static string GetTimeCount(TimeSpan _timespan)
	{
		string str = string.Empty;

		//終了処理
		if (_timespan.TotalSeconds <= 0)
		{
			str = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_END");
		}
		//day数処理
		else if (_timespan.Days > 0)
		{
			// Only the largest nonzero unit is shown. For 1 day 5 hours, the day text is formatted
			// with 1 and the hours are dropped; for 3 hours 20 minutes, the hour text gets 3.
			str = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_COUNT_DAYS"), _timespan.Days);
		}
		//時間処理
		else if (_timespan.Hours > 0)
		{
			str = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_COUNT_HOURS"), _timespan.Hours);
		}
		//minute数処理
		else
		{
			// This branch runs when days and hours are both zero, so a span under a minute, such
			// as 40 seconds, still formats Minutes as 0 with the minute text.
			str = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_COUNT_MINUTE"), _timespan.Minutes);
		}

		return str;
	}

	/// <summary>キャンペーン用テキストの色装飾</summary>
	public static string GetCampaignColorString(string _body)
	{
		var c = DataBase.ManagerBase<DataBase.GameConstants, DataBase.GameConstantData>.Get("CAMPAIGN_COLOR");
		// If the CAMPAIGN_COLOR constant is absent, the body is returned unchanged.
		if (c != null)
		{
			// The opening bracket tag carries the constant's string value, and "[-]" ends it, so
			// the result is [value]body[-].
			var first = String.Format("[{0}]", c.stringValue);
			var last = "[-]";
			_body = first + _body + last;
		}
		return _body;
	}
	#endregion Public methods
}

public class TeamSlotListView : MatchViewBase
{
	#region Editor Param
	[SerializeField]
	private TeamDataAccess[] mTeamDataAccesses;
	#endregion

	#region Public methods
	/// <summary>セットアップ</summary>
	public override IEnumerator Setup()
	{
		// Initial runs straight away; the coroutine then yields once before it completes.
		Initial();
		yield return true;
	}

	/// <summary>戻るタッチ時処理</summary>
	public override void Back()
	{
		this.scene.PrevView<MatchDetailView>();
	}
	#endregion Public methods

	#region Private methods
	private void Initial()
	{
		for (int i = 0; i < mTeamDataAccesses.Length; i++)
		{
			// Slots are numbered from 1, so array element 0 becomes slot 1.
			int slotNum = i + 1;
			// Each slot gets ResetTeamData as its callback, so a slot that reports a reset sends
			// the scene back to MatchDetailView.
			mTeamDataAccesses[i].Init(ResetTeamData, slotNum);
		}
	}

	/// <summary>再セットチームデータ</summary>
	private void ResetTeamData()
	{
		Back();
	}
	#endregion Private methods
}
public partial class CAttackTimeAccess : MonoBehaviour
{
	#region メンバ変数

	//得点テーブル
	public NumberAccess[] Access_Agroup_100;
	/// <summary>
	/// These are team A's displays. The _10 array shows whole seconds at five seconds or more, and
	/// the _100 array shows tenths below five. changeScoreTime activates one set and hides the
	/// other.
	/// </summary>
	public NumberAccess[] Access_Agroup_10;

	public NumberAccess[] Access_Bgroup_100;
	public NumberAccess[] Access_Bgroup_10;

	/// <summary>
	/// This is set only at the end of Start, so Update does nothing until every display group has
	/// been initialized.
	/// </summary>
	private bool isReadEnd = false;
	/// <summary>
	/// While true, Update counts both clocks down; clearing it leaves the displays at their last
	/// drawn value.
	/// </summary>
	public bool m_debugTestFlg = true;
	const float ATTACK_DEFALT_TIME = 24f;

	/// <summary>
	/// Each clock starts at 24 seconds. reset only redraws the displays as zero and leaves these
	/// values as they are.
	/// </summary>
	float m_teamAShotClock = ATTACK_DEFALT_TIME;
	float m_teamBShotClock = ATTACK_DEFALT_TIME;

	#endregion メンバ変数

	/// <summary>
	/// 初期化処理　起動開始
	/// </summary>
	/// <returns>IEnumerator.</returns>
	IEnumerator Start()
	{
		{
			for (int i = 0; i < Access_Agroup_100.Length; i++)
			{
				Access_Agroup_100[i].init();
			}
		}
		{
			for (int i = 0; i < Access_Agroup_10.Length; i++)
			{
				Access_Agroup_10[i].init();
			}
		}
		{
			for (int i = 0; i < Access_Bgroup_100.Length; i++)
			{
				Access_Bgroup_100[i].init();
			}
		}
		{
			for (int i = 0; i < Access_Bgroup_10.Length; i++)
			{
				Access_Bgroup_10[i].init();
			}
		}
		// Start waits one frame after initializing all four display groups, and only then draws
		// zero and marks the component ready.
		yield return null;

		this.reset();

		this.isReadEnd =true; //初期化が終了しました
	}

	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void  reset()
	{
		this.changeScoreTime(ESCORETIME_TYPE.AGROUP, 0f);
		this.changeScoreTime(ESCORETIME_TYPE.BGROUP, 0f);
	}

	/// <summary>
	///　更新フレーム
	/// </summary>
	void Update()
	{
		if (!this.isReadEnd) //初期化が終っていないと、フレームの更新を行わない
		{
			return;
		}
		if (m_debugTestFlg)
		{
			if (m_teamAShotClock > 0f)
			{
				// On its last frame the clock can step just below zero. The display still shows 0:
				// -0.01 becomes -0.1 tenths, and the int cast truncates that toward zero. The next
				// frame fails the check and the clock stops.
				m_teamAShotClock -= UnityEngine.Time.deltaTime;
				this.changeScoreTime(ESCORETIME_TYPE.AGROUP, this.m_teamAShotClock);
			}
			if (m_teamBShotClock > 0f)
			{
				m_teamBShotClock -= UnityEngine.Time.deltaTime;
				this.changeScoreTime(ESCORETIME_TYPE.BGROUP, this.m_teamBShotClock);
			}
		}
	}
	//-----------------------------------------------------
	//--------デバッグ用に作ったあとにいらなくなる関数------
	//-----------------------------------------------------

	/// <summary>
	/// Changes the score time.
	/// </summary>
	/// <param name="in_eStType">In e st type.</param>
	/// <param name="in_number">In number.</param>
	public void  changeScoreTime(ESCORETIME_TYPE in_eStType, float in_number)
	{
		bool basisClockFlg = false;
		int l_changeNumber = 0;

		// Below five seconds the value is turned into tenths. For example, 3.47 becomes 34.7, is
		// truncated to 34, is split into 3 and 4, and is recombined to 34, so the result equals
		// the truncated tenths count.
		if (in_number < 5f)
		{
			float l_number = in_number * 10f;
			int l_number10 = (int)l_number / 10;
			int l_number1 = (int)l_number % 10;
			l_changeNumber = (l_number10 * 10) + l_number1;
			basisClockFlg = true;
		}

		// In each branch, the other display group is hidden before this group is shown and
		// updated, so only one group per team is visible.
		switch (in_eStType)
		{
			case ESCORETIME_TYPE.AGROUP:
				if (basisClockFlg)
				{
					for (int ii = 0; ii < this.Access_Agroup_10.Length; ii++)
					{
						this.Access_Agroup_10[ii].setActive(false);
					}
					for (int ii = 0; ii < this.Access_Agroup_100.Length; ii++)
					{
						this.Access_Agroup_100[ii].setActive(true);
					}
					for (int ii = 0; ii < this.Access_Agroup_100.Length; ii++)
					{
						this.Access_Agroup_100[ii].changeShotClock(@l_changeNumber, 10, true);
					}
				}
				else
				{
					for (int ii = 0; ii < this.Access_Agroup_100.Length; ii++)
					{
						this.Access_Agroup_100[ii].setActive(false);
					}
					for (int ii = 0; ii < this.Access_Agroup_10.Length; ii++)
					{
						this.Access_Agroup_10[ii].setActive(true);
					}
					for (int ii = 0; ii < this.Access_Agroup_10.Length; ii++)
					{
						// At five seconds or more only whole seconds are passed, so 12.8 becomes
						// 12, with false as the third argument where the tenths path passes true.
						this.Access_Agroup_10[ii].changeShotClock((int)in_number, 10, false);
					}
				}
				break;
			case ESCORETIME_TYPE.BGROUP:
				if (basisClockFlg)
				{
					for (int ii = 0; ii < this.Access_Bgroup_10.Length; ii++)
					{
						this.Access_Bgroup_10[ii].setActive(false);
					}
					for (int ii = 0; ii < this.Access_Bgroup_100.Length; ii++)
					{
						this.Access_Bgroup_100[ii].setActive(true);
					}
					for (int ii = 0; ii < this.Access_Bgroup_100.Length; ii++)
					{
						this.Access_Bgroup_100[ii].changeShotClock(@l_changeNumber, 10, true);
					}
				}
				else
				{
					for (int ii = 0; ii < this.Access_Bgroup_100.Length; ii++)
					{
						this.Access_Bgroup_100[ii].setActive(false);
					}
					for (int ii = 0; ii < this.Access_Bgroup_10.Length; ii++)
					{
						this.Access_Bgroup_10[ii].setActive(true);
					}
					for (int ii = 0; ii < this.Access_Bgroup_10.Length; ii++)
					{
						this.Access_Bgroup_10[ii].changeShotClock((int)in_number, 10, false);
					}
				}
				break;
		}
	}
}// end class


/// <summary>
/// Cのカーソルコントローラー.
/// </summary>
[SerializeField]
public class CCursolController
{
	/// <summary>
	/// The index stays within [m_min, m_max) whenever that range is non-empty, because the
	/// constructor, SetCursol, the Index setter and both step methods all guard it.
	/// </summary>
	private int m_index;
	private int m_min;
	/// <summary>
	/// This is an exclusive bound: an index equal to m_max already counts as out of range.
	/// </summary>
	private int m_max;
	private bool m_isLoop;

	/// <summary>
	/// Initializes a new instance of the <see cref="CCursolController"/> class.
	/// </summary>
	public CCursolController()
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="CCursolController"/> class.
	/// </summary>
	/// <param name="in_index">In index.</param>
	/// <param name="in_min">In min.</param>
	/// <param name="in_max">In max.</param>
	/// <param name="in_isLoop">If set to <c>true</c> in is loop.</param>
	public CCursolController(int in_index, int in_min, int in_max, bool in_isLoop = false)
	{
		m_min = in_min;
		m_max = in_max;
		m_isLoop = in_isLoop;
		m_index = in_index;

		// An index outside the range falls back to m_min. With min 0 and max 5, an index of 7 or
		// -1 both start at 0.
		if (this.checkMinOver(in_index))
		{
			m_index = m_min;
		}

		if (this.checkMaxOver(in_index))
		{
			m_index = m_min;
		}
	}

	/// <summary>
	/// Gets the index.
	/// </summary>
	/// <value>The index.</value>
	public int Index
	{
		get
		{
			return m_index;
		}
		set
		{
			// Unlike the constructor, an out-of-range assignment is discarded and the previous
			// index is kept. With range [0, 5) and index 2, setting 5 leaves the index at 2.
			int last = m_index;

			m_index = value;
			if (this.checkMinOver(m_index))
			{
				m_index = last;
			}

			if (this.checkMaxOver(m_index))
			{
				m_index = last;
			}
		}
	}

	/// <summary>
	/// Gets the max page.
	/// </summary>
	/// <value>The max page.</value>
	public int MaxPage
	{
		get
		{
			// This returns the exclusive bound, which equals the page count when m_min is 0.
			return m_max;
		}
	}

	/// <summary>
	/// Sets the cursol.
	/// </summary>
	/// <param name="in_index">In index.</param>
	/// <param name="in_min">In min.</param>
	/// <param name="in_max">In max.</param>
	/// <param name="in_isLoop">If set to <c>true</c> in is loop.</param>
	public void SetCursol(int in_index, int in_min, int in_max, bool in_isLoop = false)
	{
		m_min = in_min;
		m_max = in_max;
		m_isLoop = in_isLoop;
		m_index = in_index;

		// This uses the same fallback rule as the constructor, so re-targeting an existing cursor
		// resets an out-of-range index to m_min.
		if (this.checkMinOver(in_index))
		{
			m_index = m_min;
		}

		if (this.checkMaxOver(in_index))
		{
			m_index = m_min;
		}
	}

	/// <summary>
	/// copy this instance.
	/// </summary>
	public void copy(ref CCursolController io_copyCursol)
	{
		if (io_copyCursol != null)
		{
			io_copyCursol = null;
		}
		// The caller's reference is replaced by a new instance with the same index, bounds and
		// loop mode, so later moves on either cursor do not affect the other.
		io_copyCursol = new CCursolController(m_index, m_min, m_max, m_isLoop);
	}

	#region チェック用関数

	public bool IsCheckMinOver()
	{
		// True when one step back would leave the range, which means the index is already at
		// m_min.
		return this.checkMinOver(this.Index - 1);
	}

	/// <summary>
	/// Checks the min over.
	/// </summary>
	/// <returns><c>true</c>, if min over was checked, <c>false</c> otherwise.</returns>
	/// <param name="in_index">In index.</param>
	private bool checkMinOver(int in_index)
	{
		return (m_min > in_index);
	}

	public bool IsCheckMaxOver()
	{
		// True when one step forward would reach m_max, which means the index is at m_max - 1.
		return this.checkMaxOver(this.Index + 1);
	}

	/// <summary>
	/// Checks the max over.
	/// </summary>
	/// <returns><c>true</c>, if max over was checked, <c>false</c> otherwise.</returns>
	/// <param name="in_index">In index.</param>
	private bool checkMaxOver(int in_index)
	{
		return (m_max <= in_index);
	}

	#endregion

	/// <summary>
	/// Advances the cursol.
	/// </summary>
	public void advanceCursol()
	{
		// With range [0, 3) and index 2, the next index 3 is out of range. Loop mode wraps to 0;
		// otherwise the index stays at 2.
		int tmpIndex = m_index + 1;
		if (this.checkMaxOver(tmpIndex)) //デカかったら
		{
			if (m_isLoop) //ループモードだったら
			{
				m_index = m_min;
			}
		}
		else
		{
			m_index = tmpIndex;
		}
	}

	/// <summary>
	/// Prev the cursol.
	/// </summary>
	public void prevCursol()
	{
		// From index 0 in range [0, 3), loop mode wraps to m_max - 1 = 2; otherwise the index
		// stays at 0.
		int tmpIndex = m_index - 1;
		if (this.checkMinOver(tmpIndex)) //ちっちゃかったら
		{
			if (m_isLoop) //ループモードだったら
			{
				m_index = m_max - 1;
			}
		}
		else
		{
			m_index = tmpIndex;
		}
	}
}

public class CDebugTextureChange :  MonoBehaviour
{

};
