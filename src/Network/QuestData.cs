/*
 * Gathers the quest state that is handled together: special quest group definitions, the current
 * weekly and monthly schedules, the user's group and quest completion lists, and the overall,
 * weekly and monthly results, plus an int QuestStatus.
 */
using System.Collections.Generic;

namespace Network
{
	public class QuestData
	{
		public List<SpecialQuestGroupsData>		SpecialQuestGroups;
		public QuestWeeklyScheduleData			WeeklyScheduleData;
		public QuestMonthlyScheduleData			MonthlyScheduleData;
		public List<QuestUserGroupData>			UserQuestGroups;
		public List<QuestUserData>				UserQuests;
		public List<SpecialQuestUserGroupData>	UserSpecialQuestGroups;
		public List<SpecialQuestUserData>		UserSpecialQuests;
		public QuestUserResultData				UserQuestResult;
		public QuestUserWeeklyResultData		UserQuestWeeklyResult;
		public QuestUserMonthlyResultData		UserQuestMonthlyResult;

		public int QuestStatus;
	}
}
