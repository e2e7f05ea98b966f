/*
 * A user's own copy of a player: identity, level and experience, rarity, nine ability values,
 * tiredness and three skill slots. It can be cloned from another user player or seeded from a
 * PlayerData master row. Its ability and crypto fields are JsonNonSerialized, so JsonFx neither
 * reads nor writes them.
 */
using System;
using JsonFx.Json;
using DataBase;
using Network;

namespace Network
{
	[Serializable]
	[JsonSerializable]
	public class UserPlayerData : ICloneable
	{
		public int user_player_id;
		public int player_id;
		/// <summary> 選手レベル判定にも使うので null は絶対にセットしない </summary>
		public int level;
		/// <summary> null あり(EXPなら level の変化しかない?) </summary>
		public int exp;
		public int exp_total;
		/// <summary> 同 ID 内で RANK に有効リンクするので null は絶対にセットしない </summary>
		public int rarity_id;
		/// <summary>
		/// JsonFx skips these nine ability values, so after parsing they stay 0 until CopyFrom or
		/// other code fills them.
		/// </summary>
		[JsonNonSerialized]	public int inside_shoot;
		[JsonNonSerialized]	public int outside_shoot;
		[JsonNonSerialized]	public int dribble;
		[JsonNonSerialized]	public int pass;
		[JsonNonSerialized]	public int rebound;
		[JsonNonSerialized]	public int block;
		[JsonNonSerialized]	public int steal;
		[JsonNonSerialized]	public int passcut;
		[JsonNonSerialized] public int stamina;

		/// <summary> null あり(今の状態) </summary>
		public int tiredness;

		// モザイク不要化で 64bit->32bit 一括変換するので null は絶対に入れてはならない!!
		public int skill_id1;
		/// <summary> Master.Skillを参照し, 数値がセットされていない場合は, スロットが空いている事を意味する </summary>
		public int skill_id2;
		/// <summary> Master.Skillを参照し, 数値がセットされていない場合は, スロットが空いている事を意味する </summary>
		public int skill_id3;
		// サーバへ値を送らないように JsonNonSerialized にしています
		[JsonNonSerialized] public int level_crypto;
		[JsonNonSerialized] public int tiredness_crypto;


		/// <summary>
		/// Returns a new instance filled through the UserPlayerData overload of CopyFrom, typed as
		/// object.
		/// </summary>
		public object Clone()
		{
			var clone = new UserPlayerData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copies every field one by one, including the ability values and crypto fields that JSON
		/// never carries; src must not be null.
		/// </summary>
		public void CopyFrom( UserPlayerData src)
		{
			this.user_player_id = src.user_player_id;
			this.player_id = src.player_id;
			this.level = src.level;
			this.exp = src.exp;
			this.exp_total = src.exp_total;
			this.rarity_id = src.rarity_id;
			this.inside_shoot = src.inside_shoot;
			this.outside_shoot = src.outside_shoot;
			this.dribble = src.dribble;
			this.pass = src.pass;
			this.rebound = src.rebound;
			this.block = src.block;
			this.steal = src.steal;
			this.passcut = src.passcut;
			this.stamina = src.stamina;
			this.tiredness = src.tiredness;
			this.skill_id1 = src.skill_id1;
			this.skill_id2 = src.skill_id2;
			this.skill_id3 = src.skill_id3;
			this.level_crypto = src.level_crypto;
			this.tiredness_crypto = src.tiredness_crypto;
		}

		/// <summary>
		/// Seeds this record from a PlayerData row: player id, rarity, abilities and skill slots
		/// come from src, while user_player_id, exp, exp_total and tiredness keep whatever this
		/// object held before, so use it on a fresh object or set those fields afterwards.
		/// </summary>
		public void CopyFrom(PlayerData src )
		{
			this.player_id = src.player_id;
			// Level is fixed at 1 here rather than taken from src, so a seeded player always
			// starts at the first level.
			this.level = 1;
			this.rarity_id = src.rarity_id;
			this.inside_shoot = src.inside_shoot;
			this.outside_shoot = src.outside_shoot;
			this.dribble = src.dribble;
			this.pass = src.pass;
			this.rebound = src.rebound;
			this.block = src.block;
			this.steal = src.steal;
			this.passcut = src.passcut;
			this.stamina = src.stamina;
			this.skill_id1 = src.skill_id1;
			this.skill_id2 = src.skill_id2;
			this.skill_id3 = src.skill_id3;
			this.level_crypto = level_crypto;
			this.tiredness_crypto = tiredness_crypto;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString( this );
		}
	}
}
