using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 課金ポイント追加点数情報データ
    /// </summary>
    [JsonSerializable]
    public class IapPointAdditionData
    {
        /// <summary>
        /// 課金ポイント追加点数情報ID
        /// </summary>
        public int shop_iap_point_id;
        /// <summary>
        /// 基本課金ポイント
        /// </summary>
        public int iap_point;
        /// <summary>
        /// 購入額
        /// </summary>
        public float price;
        /// <summary>
        /// 更新日時(UnixTime)
        /// </summary>
        public System.Int64 updated_at;
        /// <summary>
        /// Derived from updated_at. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime updated_at_time;
        /// <summary>
        /// アイコン
        /// </summary>
        public string icon;
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
