using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 交換所データ
    /// </summary>
    [JsonSerializable]
    public class DraftData
    {
        /// <summary>
        /// ドラフトグループID
        /// </summary>
        public int draft_group_id;

        /// <summary>
        /// タイトルの翻訳キー
        /// </summary>
        public string name_key;

        /// <summary>
        /// バナー画像のファイル名
        /// </summary>
        public string banner;

        /// <summary>
        /// ポスター画像のファイル名
        /// </summary>
        public string poster;

        /// <summary>
        /// ポジションID
        /// </summary>
        public int position_id;

        /// <summary>
        /// 交換に必要な通貨の種類
        /// </summary>
        public int payment_type;

        /// <summary>
        /// 交換に必要なアイテムの種類
        /// </summary>
        public int payment_item_id;

        /// <summary>
        /// 交換に必要な金額
        /// </summary>
        public int price;

        /// <summary>
        /// 通常のセット報酬に必要な金額
        /// </summary>
        public int normal_price;

        /// <summary>
        /// 交換リストのプレイヤーID一覧
        /// </summary>
        public List<int> players;

        /// <summary>
        /// キャンペーンで交換した回数
        /// </summary>
        public int user_played_at;

        /// <summary>
        /// キャンペーンの状態
        /// </summary>
        public int campaign_status;

        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
