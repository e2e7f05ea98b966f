using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 昇格・降格データ
    /// </summary>
    [JsonSerializable]
    public class LeagueUpDownData
    {
        /// <summary>
        /// 昇格リーグID。なければ0
        /// </summary>
        public int previous_league_id;
        /// <summary>
        /// 降格リーグID。なければ0
        /// </summary>
        public int next_league_id;
        /// <summary>
        /// リーグスコア
        /// </summary>
        public int score;
        /// <summary>
        /// ランキング
        /// </summary>
        public int rank;
        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
