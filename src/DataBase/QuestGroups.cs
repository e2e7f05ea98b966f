/*
 * Manager over QuestGroupsData, passing "quest_group_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class QuestGroups : ManagerBase<QuestGroups,QuestGroupsData>
	{
		public QuestGroups() : base( "quest_groups", 1, "quest_group_id" ) {}
	}
}
