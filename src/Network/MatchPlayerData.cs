using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 試合クオーター間結果に含まれるプレイヤー情報。
    /// </summary>
    [JsonSerializable]
    public class MatchPlayerData
    {
        /// <summary>
        /// プレイヤーユーザのプレイヤーデータID
        /// </summary>
        public int user_player_id;

        /// <summary>
        /// 得点
        /// </summary>
        public int point;

        /// <summary>
        /// リバウンド（相手）
        /// </summary>
        public int rebound;

        /// <summary>
        /// アシスト
        /// </summary>
        public int assist;

        /// <summary>
        /// ブロック
        /// </summary>
        public int block;

        /// <summary>
        /// スティール
        /// </summary>
        public int steal;

        /// <summary>
        /// クォーター間終了時の体力
        /// </summary>
        public int tiredness;
        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
