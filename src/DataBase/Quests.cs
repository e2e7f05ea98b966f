/*
 * Manager for quest rows with two group lookups over AllData: GetQuestsData collects every quest
 * of a group and gives an empty list when none match, while GetFirstQuestsData returns only the
 * first in AllData order, or null.
 */
using System.Collections.Generic;

namespace DataBase
{
	public class Quests : ManagerBase<Quests,QuestsData>
	{
		public Quests() : base( "quests", 1, "quest_id" ) {}
		
		public static List<QuestsData> GetQuestsData( int _groupId )
		{
			List<QuestsData> QuestsDataList = new List<QuestsData>();

			foreach (var QuestsData in Quests.AllData)
			{
				if (QuestsData.quest_group_id == _groupId)
				{
					QuestsDataList.Add( QuestsData );
				}
			}
			return QuestsDataList;
		}
		/// <summary>
		/// 初期表示はここを使ってください
		/// </summary>
		public static QuestsData GetFirstQuestsData( int _groupId )
		{
			foreach (var QuestsData in Quests.AllData)
			{
				if (QuestsData.quest_group_id == _groupId)
				{
					return QuestsData;
				}
			}
			return null;
		}
	}
}
