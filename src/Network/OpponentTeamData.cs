/*
 * Opponent team lineup from JSON: a tactics id, five starter ids and five bench ids, all ints.
 * Clone makes a separate copy through CopyFrom, which assigns all eleven fields.
 */
using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 対戦相手のチームデータ
    /// </summary>
    [JsonSerializable]
    public class OpponentTeamData : ICloneable
    {
        /// <summary>
        /// 戦術ID
        /// </summary>
        public int tactics_id;

        /// <summary>
        /// 選手1番目(ポジション 1)のID
        /// </summary>
        public int user_player_id1;

        /// <summary>
        /// 選手2番目(ポジション 2)のID
        /// </summary>
        public int user_player_id2;

        /// <summary>
        /// 選手3番目(ポジション 3)のID
        /// </summary>
        public int user_player_id3;

        /// <summary>
        /// 選手4番目(ポジション 4)のID
        /// </summary>
        public int user_player_id4;

        /// <summary>
        /// 選手5番目(ポジション 5)のID
        /// </summary>
        public int user_player_id5;

        /// <summary>
        /// 交代枠の選手1番目ID
        /// </summary>
        public int user_player_id_bench1;

        /// <summary>
        /// 交代枠の選手2番目ID
        /// </summary>
        public int user_player_id_bench2;

        /// <summary>
        /// 交代枠の選手3番目ID
        /// </summary>
        public int user_player_id_bench3;

        /// <summary>
        /// 交代枠の選手4番目ID
        /// </summary>
        public int user_player_id_bench4;

        /// <summary>
        /// 交代枠の選手5番目ID
        /// </summary>
        public int user_player_id_bench5;

        /// <summary>
        /// Callers get object back and must cast it to OpponentTeamData; because every field is an
        /// int, the copy shares nothing with the source.
        /// </summary>
        public object Clone()
        {
            OpponentTeamData dst = new OpponentTeamData();
            dst.CopyFrom(this);
            return dst;
        }

        /// <summary>
        /// Assigns tactics_id, the five position slots and the five bench slots in the order they
        /// are declared. A new lineup field must be added here too, or Clone will leave it at 0.
        /// </summary>
        public void CopyFrom(OpponentTeamData src)
        {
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
            return Utility.ToDefaultString(this);
        }
    }
}
