using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// フェイズの報酬を入れる場所。
    /// </summary>
    [JsonSerializable]
    public class ChampionshipPhaseAwardData
    {
        /// <summary>
        /// お題
        /// 予選期間日替わり/本戦ラウンド別特殊ルール
        /// </summary>
        public int category;

        /// <summary>
        /// 順位報酬情報
        /// </summary>
        public List<ChampionshipRankAwardData> ranking_awards;

        /// <summary>
        /// スタッツ報酬情報
        /// </summary>
        public StatsAwardData stats_award;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
