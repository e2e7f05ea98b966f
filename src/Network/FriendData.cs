using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// フレンド一覧データ
    /// </summary>
    [JsonSerializable]
    public class FriendData
    {
        /// <summary>
        /// ユーザID
        /// </summary>
        public int user_id;
        /// <summary>
        /// ニックネーム
        /// </summary>
        public string nickname;
        /// <summary>
        /// オリジナルチームID
        /// </summary>
        public int original_team_id;
        /// <summary>
        /// レベル
        /// </summary>
        public int level;
        /// <summary>
        /// 最終ログイン日時(unixtime)
        /// </summary>
        public System.Int64 logged_in_at;
        /// <summary>
        /// Derived from logged_in_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime logged_in_at_time;
        /// <summary>
        /// メインチーム評価値
        /// </summary>
        public int main_team_power;
        /// <summary>
        /// 主力プレイヤー・プレイヤーID
        /// </summary>
        public int key_player_id;
        /// <summary>
        /// 主力プレイヤー・プレイヤーレベル
        /// </summary>
        public int key_player_level;
        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
