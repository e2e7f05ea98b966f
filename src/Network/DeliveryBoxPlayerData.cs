using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// プレゼントボックスプレイヤー情報
    /// </summary>
    [JsonSerializable]
    public class DeliveryBoxPlayerData
    {
        /// <summary>
        /// ユーザプレイヤーID
        /// </summary>
        public int user_delivery_box_player_id;
        /// <summary>
        /// ユーザID
        /// </summary>
        public int user_id;
        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int player_id;
        /// <summary>
        /// プレイヤー経験
        /// </summary>
        public int level;
        /// <summary>
        /// 付与理由
        /// </summary>
        public int reason_id;
        /// <summary>
        /// 有効期限
        /// </summary>
        public int expires;
        /// <summary>
        /// 有効期限(UTC)
        /// </summary>
        public int expires_at;
        /// <summary>
        /// Derived from expires_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime expires_at_time;
        /// <summary>
        /// ステータス
        /// </summary>
        public int state;
        /// <summary>
        /// 取得日時
        /// </summary>
        public int created_at;
        /// <summary>
        /// Derived from created_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime created_at_time;
        /// <summary>
        /// 更新日時
        /// </summary>
        public int updated_at;
        /// <summary>
        /// Derived from updated_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime updated_at_time;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
