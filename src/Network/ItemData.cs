/*
 * Item record whose JSON carries only item_id, expires_at and cnt; the other fields are marked
 * JsonNonSerialized and are not set by this class. Clone and CopyFrom copy every field, the
 * non-serialized ones included.
 */
using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// アイテム情報データ
    /// </summary>
    [JsonSerializable]
    public class ItemData : ICloneable
    {
        /// <summary>
        /// アイテムID
        /// </summary>
        public int item_id;
        /// <summary>
        /// アイテム名
        /// </summary>
		[JsonNonSerialized]public string name;
        /// <summary>
        /// アイテムカテゴリID
        /// </summary>
		[JsonNonSerialized]public int category_id;
        /// <summary>
        /// アイテム効果ID
        /// </summary>
		[JsonNonSerialized]public int effect_id;
        /// <summary>
        /// アイテム効果量
        /// </summary>
		[JsonNonSerialized]public int effect_value;
        /// <summary>
        /// アイテムアイコン名
        /// </summary>
		[JsonNonSerialized]public string icon;
        /// <summary>
        /// 売却可能フラグ
        /// </summary>
		[JsonNonSerialized]public int sell_flg;
        /// <summary>
        /// 売却価格
        /// </summary>
		[JsonNonSerialized]public int sell_price;
        /// <summary>
        /// ドラフトグループID
        /// </summary>
		[JsonNonSerialized]public int draft_group_id;

		/// <summary>
		/// Serialized, unlike name and the other fields above it.
		/// </summary>
		public int expires_at;

        /// <summary>
        /// アイテム数
        /// </summary>
        public int cnt;

		/// <summary>
		/// Returns object, as ICloneable requires, so callers cast the result back to ItemData.
		/// </summary>
		public object Clone()
        {
            ItemData dst = new ItemData();
            dst.CopyFrom(this);
            return dst;
        }

        /// <summary>
        /// Field-by-field copy in which the strings are shared references. A new field must be
        /// added here, or clones will lose its value.
        /// </summary>
        public void CopyFrom(ItemData src)
        {
            item_id = src.item_id;
            name = src.name;
            category_id = src.category_id;
            effect_id = src.effect_id;
            effect_value = src.effect_value;
            icon = src.icon;
            sell_flg = src.sell_flg;
            sell_price = src.sell_price;
            draft_group_id = src.draft_group_id;
            expires_at = src.expires_at;
            cnt = src.cnt;
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
