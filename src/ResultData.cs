/*
 * Result summary of one match: both owners' names and teams, the round position, a score array for
 * each side and the player results. The arrays are references, so copies of this struct share
 * them.
 */
using DataBase;

public struct ResultData
{
	public string								owner_nickname;
	public string								opponent_nickname;

	public	string								match_name;
	public	OriginalTeamData					owner_team_data;
	public	OriginalTeamData					opponent_team_data;
	public	int									phase_number;
	public	int									category_num;
	public	int									game_num;
	public	int									max_games;
	public	int[]								owner_scores;
	public	int[]								opponent_scores;
	public	PlayerResultData[]					player_item_datas;
}
