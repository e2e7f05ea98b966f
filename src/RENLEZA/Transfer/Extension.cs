/*
 * Extension methods for the transfer screen. One pair reports whether a player is absent from
 * every team formation; the other reports whether the player's master rarity is 3 or more. The
 * single-team overload wraps its team in a one-element array and defers to the sequence overload.
 */
namespace RENLEZA.Transfer
{
	using System.Collections.Generic;

	public static class Extension
	{
		public static bool CanTransferInTeam(this Network.UserTeamData userTeam, Network.UserPlayerData userPlayer)
		{
			return new Network.UserTeamData[] { userTeam }.CanTransferInTeam(userPlayer);
		}

		/// <summary>
		/// 指定の選手がチーム編成に入っていないかどうかを返します。
		/// </summary>
		/// <returns><c>true</c> もし入っていないなら; それ以外なら <c>false</c>。</returns>
		/// <param name="userTeams">ユーザーチームデータ。</param>
		/// <param name="userPlayer">ユーザー選手データ。</param>
		public static bool CanTransferInTeam(this IEnumerable<Network.UserTeamData> userTeams, Network.UserPlayerData userPlayer)
		{
			// Member ids are gathered across all team categories. The scan stops at the first id
			// equal to the player's user_player_id, and an empty id array yields true.
			int[] teamPlayerIds = TeamUtility.GetTeamMemberArray(userTeams, UserTeamCategory.All);
			foreach (int teamPlayerId in teamPlayerIds)
			{
				if (teamPlayerId == userPlayer.user_player_id)
				{
					return false;
				}
			}
			return true;
		}


		/// <summary>
		/// ★３以上の選手かどうかを返します。
		/// </summary>
		/// <returns><c>true</c> もし★３以上なら; それ以外なら <c>false</c>。</returns>
		/// <param name="userPlayer">ユーザー選手データ。</param>
		public static bool IsHighRarity(this Network.UserPlayerData userPlayer)
		{
			// The player's master row is found by player_id, then its rarity row by rarity_id; a
			// rarity of 2 gives false and 3 gives true.
			return 3 <= DataBase.Rarities.Get(DataBase.Players.Get(userPlayer.player_id).rarity_id).rarity;
		}
	}
}
