/*
 * Manager for first-win awards of quest groups; GetFirstAwardData returns the first AllData row of
 * a group, or null when none matches.
 */
namespace DataBase
{
	public class QuestGroupAwards : ManagerBase<QuestGroupAwards,QuestGroupAwardsData>
	{
		public QuestGroupAwards() : base("quest_group_awards", 1, "quest_group_award_id") { }
		
		public static QuestGroupAwardsData GetFirstAwardData(int _groupId)
		{
			
			foreach (var awardData in QuestGroupAwards.AllData)
			{
				if (awardData.quest_group_id == _groupId)
				{
					return awardData;
				}
			}
			return null;
		}
	}
}
