/*
 * Manager over QuestTeamsData, passing "quest_team_id" to ManagerBase's constructor.
 */
namespace DataBase
{
	public class QuestTeams : ManagerBase<QuestTeams,QuestTeamsData>
	{
		public QuestTeams() : base( "quest_teams", 1, "quest_team_id" ) {}
	}
}
