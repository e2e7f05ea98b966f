/*
 * The user's profile record read from JSON, which Clone and CopyFrom can copy field by field.
 * MaxPlayerCnt adds add_player_cnt to the team-level table entry for the user's level. Fields
 * marked JsonNonSerialized are not filled from JSON, so other code has to set them.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class UserData : ICloneable
	{
		public string nickname;
		public int original_team_id;
		/// <summary> 選手レベル判定にも使うので null は絶対にセットしない </summary>
		public int level;
		/// <summary> null あり(EXPなら下の 3 メンバ丸ごと?) </summary>
		public int exp;
		public int exp_total;
		public int team_point;
		/// <summary> null の可能性あり </summary>
		[JsonNonSerialized] public int match_point;
		[JsonNonSerialized] public int max_match_point;
		public int match_point_recovers_at;
		/// <summary> null の可能性あり </summary>
		[JsonNonSerialized] public int training_point;
		[JsonNonSerialized] public int max_training_point;
		public int training_point_recovers_at;
		public int login_days;

		public int daily_login_bonus_day;

		public int tutorial_state;

		public int add_player_cnt;

		public int friendly_match_cnt;
		public int max_friendly_match_cnt;

		public long sns_share_at;

		/// <summary>
		/// Returns a new UserData filled by CopyFrom; the result is typed object, so callers cast
		/// it back.
		/// </summary>
		public object Clone()
		{
			var clone = new UserData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copies every field of src, including the four JsonFx-skipped point fields, so a clone
		/// keeps values that the JSON would not carry; src must not be null, because its fields are
		/// read without a check.
		/// </summary>
		public void CopyFrom(UserData src)
		{
			// daily_login_bonus_day and sns_share_at are copied along with the other fields.
			this.nickname = src.nickname;
			this.original_team_id = src.original_team_id;
			this.level = src.level;
			this.exp = src.exp;
			this.exp_total = src.exp_total;
			this.team_point = src.team_point;
			this.match_point = src.match_point;
			this.max_match_point = src.max_match_point;
			this.match_point_recovers_at = src.match_point_recovers_at;
			this.training_point = src.training_point;
			this.max_training_point = src.max_training_point;
			this.training_point_recovers_at = src.training_point_recovers_at;
			this.login_days = src.login_days;
			this.daily_login_bonus_day = src.daily_login_bonus_day;
			this.add_player_cnt = src.add_player_cnt;
			this.friendly_match_cnt = src.friendly_match_cnt;
			this.max_friendly_match_cnt = src.max_friendly_match_cnt;
			this.sns_share_at = src.sns_share_at;

			// Any field added to this class must be copied here as well, or Clone will leave it at
			// its default.
			this.tutorial_state = src.tutorial_state;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}

		/// <summary>
		/// Looks up the team-level row for the current level on every access and adds
		/// add_player_cnt; for example, a row with max_player_cnt 12 and add_player_cnt 3 gives 15,
		/// so level has to match a row that the table holds.
		/// </summary>
		public int MaxPlayerCnt
		{
			get
			{
				return DataBase.TeamLevels.Get(this.level).max_player_cnt + add_player_cnt;
			}
		}
	}
}
