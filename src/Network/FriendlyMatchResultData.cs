using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// フレンドリーマッチ戦績データ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class FriendlyMatchResultData
    {
        /// <summary>
        /// ユーザー情報
        /// </summary>
        public FriendData user;
        /// <summary>
        /// 勝敗
        /// 0:Loss 1:Draw 2:Win
        /// </summary>
        public int state;
        /// <summary>
        /// 自チームの得点
        /// </summary>
        public int user_score;
        /// <summary>
        /// 相手の得点
        /// </summary>
        public int opponent_score;
        /// <summary>
        /// 戦闘開始日時(unixtime)
        /// </summary>
        public System.Int64 created_at;
        /// <summary>
        /// Derived from created_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime created_at_time;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
