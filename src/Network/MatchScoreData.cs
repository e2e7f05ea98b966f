using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// The score at a quarter boundary. quarter_state is a name such as "Q1" or "MatchEnd".
    /// </summary>
    [JsonSerializable]
    public class MatchScoreData
    {
        /// <summary>
        /// クォーター状態
        /// None,    クエスト開始時
        /// Q1, Q2, Q3, Q4, OverTime,
        /// MatchEnd 試合終了段階
        /// </summary>
        public string quarter_state;
        
        /// <summary>
        /// 自チーム得点
        /// </summary>
        public int user_score;

        /// <summary>
        /// 相手チーム得点
        /// </summary>
        public int opponent_score;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
