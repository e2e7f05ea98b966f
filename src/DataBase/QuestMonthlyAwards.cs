/*
 * Builds display lists of monthly ranking rewards from the quest_monthly_awards master.
 * GetRewardListData first filters AllData down to one schedule and one league, then collects the
 * distinct rank_start values in ascending order, and finally emits one RewardListData per
 * rank_start holding every award of that bracket. Each entry is tagged as a Ranking list and
 * copies rank_start and rank_end from its rows.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataBase
{
	public class QuestMonthlyAwards : ManagerBase<QuestMonthlyAwards, QuestMonthlyAwardsData>
	{
		public QuestMonthlyAwards() : base( "quest_monthly_awards", 1, "quest_monthly_award_id" ) { }
		
		/// <summary>
		///  月間報酬マスタから特定月・特定リーグのみの報酬一覧を取得
		/// </summary>
		public static List<RewardListData> GetRewardListData( int _monthlyId, int _leagueId )
		{
			List<RewardListData> rewardListData_List = new List<RewardListData>();

			//特定月・特定リーグの報酬データをリスト格納
			List<QuestMonthlyAwardsData> dataList = new List<QuestMonthlyAwardsData>();
			foreach(var _data in QuestMonthlyAwards.AllData )
			{
				if(_monthlyId == _data.quest_monthly_schedule_id && _leagueId == _data.league_id)
				{
					dataList.Add( _data );
				}
			}

			// rank_startを順番に並び変える
			List<int> orderDataList = new List<int>();
			// Because the query is sorted, comparing with the last kept value is enough to drop
			// duplicates: rank_start values 4, 1, 1, 11, 4 give 1, 4, 11.
			int beforID = 0;
			IEnumerable<QuestMonthlyAwardsData> query = dataList.OrderBy(n => n.rank_start);
			foreach(var _QuestMonthlyAwardsData in query )
			{
				if( beforID != _QuestMonthlyAwardsData.rank_start )
				{
					beforID = _QuestMonthlyAwardsData.rank_start;
					orderDataList.Add( beforID );
				}
			}

			// 報酬データへ格納
			RewardListData rewardListData;
			Network.AwardData awardData;
			foreach ( var _rakningID in orderDataList )
			{
				rewardListData = new RewardListData();
				rewardListData.awards = new List<Network.AwardData>();

				//並び変えたランキング順位から合致する順位をawards内へ格納
				foreach(var _QuestMonthlyAwardsData in dataList )
				{
					//もし合致したら格納
					if( _rakningID == _QuestMonthlyAwardsData.rank_start )
					{
						//報酬データ格納
						awardData = new Network.AwardData();
						awardData.player_id 	= _QuestMonthlyAwardsData.player_id;
						awardData.item_id 		= _QuestMonthlyAwardsData.item_id;
						awardData.cnt 			= _QuestMonthlyAwardsData.cnt;

						//リストタイプは順位タイプ
						rewardListData.list_type = RewardListData.ListType.Ranking;
						rewardListData.rank_start = _QuestMonthlyAwardsData.rank_start;
						rewardListData.rank_end 	= _QuestMonthlyAwardsData.rank_end;
						rewardListData.awards.Add( awardData );
					}
				}

				//並び込んだ報酬をリストへ格納
				rewardListData_List.Add( rewardListData );

			}

			return rewardListData_List;
		}
		
	}
}
