/*
 * Fills one announcement record from a championship result or from a monthly or weekly quest
 * result, so the announcement window can read title, names, rank, next placement and a reward flag
 * from plain fields. Each DataSet overload writes only the fields its result supplies. The window
 * keeps one instance, calls one overload per popup and then reads the fields back while drawing.
 */
using DataBase;
using Network;

//告知Window初期化
public class AnnounceData
{
	public AnnounceType announceType;		//告知タイプ
	public string title;       				//タイトル
	public string mainName;       			//リーグ名、大会名
	public string subName;       			//セカンドリーグ名、フェイズ名
	public int nowCategoryOrReague;			//現在のカテゴリorリーグ
	public int rank;						//順位
	public int nextPhase;					//次回參加phase
	public int nextCategoryOrReague;		//次のカテゴリorリーグ
	/// <summary>
	/// This is used as a flag, not an id: DataSet stores 1 when any award is present and 0
	/// otherwise, and the window moves to its reward page only when the value is non-zero.
	/// </summary>
	public int itemId;						//報酬有無

	public string message;					//メッセージ

	//コンストラクタ
	public AnnounceData()
	{
	}

	// 告知データ挿入 (Network.ChampionshipPreviousResultData)
	public void DataSet(Network.ChampionshipPreviousResultData _data)
	{
		ChampionshipPhaseScheduleData phaseData = GameStateManager.Instance.CurrentPhase;

		title = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_ANNOUNCEMENT_SUBJECT");
		announceType = AnnounceType.Championship;
		mainName = TextDataManagerBase<ChampionshipNames>.Change(_data.open_number);
		subName = CategoryUtility.GetPhaseCategoryName(_data.phase_number, _data.user_result.entry_category);

		nowCategoryOrReague = _data.user_result.entry_category;
		rank = _data.user_result.rank;
		// Next-phase details come from the current phase only when the result belongs to the
		// championship running now. For a past or absent championship both next fields are zeroed,
		// which makes the window skip its next page.
		if (GameStateManager.Instance.CurrentChampionship != null)
		{
			if (_data.open_number == GameStateManager.Instance.CurrentChampionship.open_number)
			{
				//次回情報DataSet
				if (phaseData != null)
				{
					nextPhase = phaseData.phase_number;
					if (phaseData.user_result != null)
					{
						this.nextCategoryOrReague = phaseData.user_result.entry_category;
					}
				}
			}
			else
			{
				nextPhase = 0;
				nextCategoryOrReague = 0;
			}
		}
		else
		{
			nextPhase = 0;
			nextCategoryOrReague = 0;
		}

		//報酬挿入
		itemId = 0;
		// Any ranking award, or any MVP or same-player entry under the five stat categories, sets
		// the flag to 1. With none of them it stays 0.
		if (_data.ranking_awards != null &&
		    _data.ranking_awards.Count > 0)
		{
			itemId = 1;
		}

		if (_data.stats_award != null)
		{
			if (_data.stats_award.point != null)
			{
				if (_data.stats_award.point.mvp != null)
				{
					itemId = 1;
				}
				if (_data.stats_award.point.same_player != null)
				{
					itemId = 1;
				}
			}
			if (_data.stats_award.rebound != null)
			{
				if (_data.stats_award.rebound.mvp != null)
				{
					itemId = 1;
				}
				if (_data.stats_award.rebound.same_player != null)
				{
					itemId = 1;
				}
			}
			if (_data.stats_award.assist != null)
			{
				if (_data.stats_award.assist.mvp != null)
				{
					itemId = 1;
				}
				if (_data.stats_award.assist.same_player != null)
				{
					itemId = 1;
				}
			}
			if (_data.stats_award.steal != null)
			{
				if (_data.stats_award.steal.mvp != null)
				{
					itemId = 1;
				}
				if (_data.stats_award.steal.same_player != null)
				{
					itemId = 1;
				}
			}
			if (_data.stats_award.block != null)
			{
				if (_data.stats_award.block.mvp != null)
				{
					itemId = 1;
				}
				if (_data.stats_award.block.same_player != null)
				{
					itemId = 1;
				}
			}
		}
	}

	// 告知データ挿入 (Network.QuestUserMonthlyResultData)
	public void DataSet(Network.QuestUserMonthlyResultData _data)
	{
		title = TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_SUBJECT");
		mainName = CategoryUtility.GetReagueName(_data.league_up_down.previous_league_id, false);

		announceType = AnnounceType.Quest;
		nowCategoryOrReague = _data.league_up_down.previous_league_id;
		// Quest results have no phase, so only the league ids feed the next page. A next league id
		// of 0 skips that page.
		nextPhase = 0;
		nextCategoryOrReague = _data.league_up_down.next_league_id;
		rank = _data.league_up_down.rank;

		if (_data.get_awards != null &&
		    _data.get_awards.Length > 0)
		{
			itemId = 1;
		}
		else
		{
			itemId = 0;
		}
	}

	// 告知データ挿入 (Network.QuestUserWeeklyResultData)
	public void DataSet(Network.QuestUserWeeklyResultData _data, int _league_id)
	{
		title = TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_SUBJECT");

		announceType = AnnounceType.Quest;
		mainName = CategoryUtility.GetReagueName(_league_id, false);
		nowCategoryOrReague = _league_id;
	}
}
