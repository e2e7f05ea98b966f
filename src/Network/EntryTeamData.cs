using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// エントリー情報
    /// </summary>
    [JsonSerializable]
    public class EntryTeamData
    {
        /// <summary>
        /// チャンピオンシップの何期に対するチーム情報かをここで表す
        /// </summary>
        public int open_number;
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
		/// ToString formats the fields for logging.
		/// </summary>
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
    }
}
