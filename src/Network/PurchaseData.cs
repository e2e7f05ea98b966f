using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 課金履歴データ
    /// </summary>
    [JsonSerializable]
    public class PurchaseData
    {
        /// <summary>
        /// ユーザーログ課金履歴ID
        /// </summary>
        public int user_log_purchase_id;
        /// <summary>
        /// ショップアイテムID
        /// </summary>
        public int shop_item_id;
        /// <summary>
        /// アイコン
        /// </summary>
        public string icon;
        /// <summary>
        /// 支払いタイプ
        /// </summary>
        public int payment_type;
        /// <summary>
        /// 購入額
        /// </summary>
        public int price;
        /// <summary>
        /// 購入日時(UnixTime)
        /// </summary>
        public System.Int64 created_at;
        /// <summary>
        /// Derived from created_at, which is 64-bit unixtime. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime created_at_time;
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
