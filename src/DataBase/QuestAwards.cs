/*
 * Manager for quest award rows, plus a filter that returns every award row of one quest in AllData
 * order; an unknown quest yields an empty list, not null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class QuestAwards : ManagerBase<QuestAwards,QuestAwardsData>
	{
		public QuestAwards() : base("quest_awards", 1, "quest_award_id") { }

		public static List<QuestAwardsData> GetFirstAwardDataList(int _questId)
		{
			List<QuestAwardsData> awardDataList = new List<QuestAwardsData>();

			foreach (var awardData in QuestAwards.AllData)
			{
				if (awardData.quest_id == _questId)
				{
					awardDataList.Add( awardData );
				}
			}
			return awardDataList;
		}
	}
}
