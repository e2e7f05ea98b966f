/*
 * Builds display lists of weekly point rewards from the quest_weekly_awards master.
 * GetRewardListData keeps the rows of one weekly schedule, gathers the distinct score_and_over
 * thresholds from highest to lowest, and emits one RewardListData per threshold holding all of its
 * awards. Entries are tagged Point and reuse the rank_start and rank_end fields to carry
 * score_and_over and score_and_less.
 */
using System.Collections.Generic;
using System.Linq;

namespace DataBase
{
	public class QuestWeeklyAwards : ManagerBase<QuestWeeklyAwards, QuestWeeklyAwardsData>
	{
		public QuestWeeklyAwards() : base( "quest_weekly_awards", 1, "quest_weekly_award_id" ) { }
		
		/// <summary>
		///  週間報酬マスタから特定週のみの報酬一覧を取得
		/// </summary>
		public static List<RewardListData> GetRewardListData( int _weeklyId )
		{
			List<RewardListData> rewardListData_List = new List<RewardListData>();

			//特定週の報酬データをリスト格納
			List<QuestWeeklyAwardsData> dataList = new List<QuestWeeklyAwardsData>();
			foreach(var _data in QuestWeeklyAwards.AllData )
			{
				if(_weeklyId == _data.quest_weekly_schedule_id)
				{
					dataList.Add( _data );
				}
			}

			// score_and_overを順番に並び変える（点数は降順）
			List<int> orderDataList = new List<int>();
			// The sort is descending, so equal thresholds sit together and a change test removes
			// the duplicates: 100, 500, 100, 1000 becomes 1000, 500, 100.
			int beforID = 0;
			IEnumerable<QuestWeeklyAwardsData> query = dataList.OrderByDescending(n => n.score_and_over);
			foreach(var _QuestWeeklyAwardsData in query )
			{
				if( beforID != _QuestWeeklyAwardsData.score_and_over )
				{
					beforID = _QuestWeeklyAwardsData.score_and_over;
					orderDataList.Add( beforID );
				}
			}

			// 報酬データへ格納
			RewardListData rewardListData;
			Network.AwardData awardData;
			foreach ( var _pointID in orderDataList )
			{
				rewardListData = new RewardListData();
				rewardListData.awards = new List<Network.AwardData>();

				//並び変えたポイント順位から合致する順位をawards内へ格納
				foreach(var _QuestWeeklyAwardsData in dataList )
				{
					//もし合致したら格納
					if( _pointID == _QuestWeeklyAwardsData.score_and_over )
					{
						//報酬データ格納
						awardData = new Network.AwardData();
						awardData.player_id 	= _QuestWeeklyAwardsData.player_id;
						awardData.item_id 		= _QuestWeeklyAwardsData.item_id;
						awardData.cnt 			= _QuestWeeklyAwardsData.cnt;

						//リスト格納
						rewardListData.list_type = RewardListData.ListType.Point;
						// Here rank_start and rank_end hold point bounds, not ranks, and both come
						// from the last row matching the threshold.
						rewardListData.rank_start = _QuestWeeklyAwardsData.score_and_over;
						rewardListData.rank_end 	= _QuestWeeklyAwardsData.score_and_less;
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
