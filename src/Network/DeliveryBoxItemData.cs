using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// プレゼントボックスアイテム情報
    /// </summary>
    [JsonSerializable]
    public class DeliveryBoxItemData
    {
        /// <summary>
        /// ユーザアイテムID
        /// </summary>
        public int user_delivery_box_item_id;
        /// <summary>
        /// ユーザID
        /// </summary>
        public int user_id;
        /// <summary>
        /// アイテムID
        /// </summary>
        public int item_id;
        /// <summary>
        /// アイテム数
        /// </summary>
        public int cnt;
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
        /// The DateTime fields are derived from the integer timestamps beside them and are not
        /// serialized.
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

        [JsonNonSerialized]
        public DateTime created_at_time;
        /// <summary>
        /// 更新日時
        /// </summary>
        public int updated_at;

        [JsonNonSerialized]
        public DateTime updated_at_time;

        /// <summary>
        /// From here on, the item details are client-side copies that JSON never reads or writes.
        /// </summary>
        [JsonNonSerialized]
        /// <summary>
        /// アイテム名
        /// </summary>
        public string name;
        /// <summary>
        /// アイテムカテゴリID
        /// </summary>
		[JsonNonSerialized]
        public int category_id;
        /// <summary>
        /// アイテム効果ID
        /// </summary>
		[JsonNonSerialized]
        public int effect_id;
        /// <summary>
        /// アイテムアイコン名
        /// </summary>
		[JsonNonSerialized]
        public string icon;
        /// <summary>
        /// 売却可能フラグ
        /// </summary>
		[JsonNonSerialized]
        public int sell_flg;
        /// <summary>
        /// 売却価格
        /// </summary>
		[JsonNonSerialized]
        public int sell_price;
        /// <summary>
        /// ドラフトグループID
        /// </summary>
		[JsonNonSerialized]
        public int draft_group_id;
        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
