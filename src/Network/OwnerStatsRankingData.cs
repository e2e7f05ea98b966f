using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 自チームのスタッツランキングに使用するデータ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class OwnerStatsRankingData
    {
        /// <summary>
		/// 得点(ポイント)のスタッツランキング情報群
        /// </summary>
        public List<OwnerStatsRankingDetailData> point;
        /// <summary>
        /// リバウンドのスタッツランキング情報群
        /// </summary>
        public List<OwnerStatsRankingDetailData> rebound;
        /// <summary>
        /// アシストのスタッツランキング情報群
        /// </summary>
        public List<OwnerStatsRankingDetailData> assist;
        /// <summary>
        /// スティールのスタッツランキング情報群
        /// </summary>
        public List<OwnerStatsRankingDetailData> steal;
        /// <summary>
        /// ブロックのスタッツランキング情報群
        /// </summary>
        public List<OwnerStatsRankingDetailData> block;
        /// <summary>
        /// ToString formats the fields for logging.
        /// </summary>
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
    /// <summary>
    /// 自チーム用のスタッツランキング詳細情報データ
    /// </summary>
    [JsonSerializable]
    public class OwnerStatsRankingDetailData
    {
        /// <summary>
        /// スタッツ順位
        /// </summary>
        public int rank;

        /// <summary>
        /// プレイヤーID
        /// </summary>
        public int player_id;
        /// <summary>
        /// レベル
        /// </summary>
        public int level;
        /// <summary>
        /// リーダーボードスコア情報
        /// </summary>
        public int score;
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
