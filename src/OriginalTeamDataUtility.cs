using DataBase;

/// <summary>
/// オリジナルチームのマスターデータ取得
/// </summary>
public static class OriginalTeamDataUtility
{
	/// <summary>
	/// original_team_id のチームデータ（なければ null）
	/// </summary>
	public static OriginalTeamData GetOriginalTeamData(int originalTeamId)
	{
		return OriginalTeams.Get(originalTeamId);
	}
}
