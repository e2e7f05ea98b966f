/*
 * One team lineup: its id and number, its tactics, five starter slots and five bench slots, each
 * holding a user_player_id rather than a player record. Clone and CopyFrom copy the lineup field
 * by field, so changes to a clone leave the source unchanged.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class UserTeamData : ICloneable
	{
		public int user_team_id;
		public int team_no;
		public int tactics_id;
		/// <summary>
		/// The ten slots are separate ints rather than an array, so code that walks the lineup must
		/// name each one; CopyFrom lists all ten.
		/// </summary>
		public int user_player_id1;
		public int user_player_id2;
		public int user_player_id3;
		public int user_player_id4;
		public int user_player_id5;
		public int user_player_id_bench1;
		public int user_player_id_bench2;
		public int user_player_id_bench3;
		public int user_player_id_bench4;
		public int user_player_id_bench5;

		/// <summary>
		/// Returns a new UserTeamData filled by CopyFrom; every field is an int, so the copy shares
		/// nothing with the source.
		/// </summary>
		public object Clone()
		{
			var clone = new UserTeamData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// src must not be null, because every field is read from it without a check.
		/// </summary>
		public void CopyFrom(UserTeamData src )
		{
			this.user_team_id = src.user_team_id;
			this.team_no = src.team_no;
			this.tactics_id = src.tactics_id;
			this.user_player_id1 = src.user_player_id1;
			this.user_player_id2 = src.user_player_id2;
			this.user_player_id3 = src.user_player_id3;
			this.user_player_id4 = src.user_player_id4;
			this.user_player_id5 = src.user_player_id5;
			this.user_player_id_bench1 = src.user_player_id_bench1;
			this.user_player_id_bench2 = src.user_player_id_bench2;
			this.user_player_id_bench3 = src.user_player_id_bench3;
			this.user_player_id_bench4 = src.user_player_id_bench4;
			this.user_player_id_bench5 = src.user_player_id_bench5;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString( this );
		}
	}
}
