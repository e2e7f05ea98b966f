using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 順位報酬
    /// </summary>
    [JsonSerializable]
    public class ChampionshipRankAwardData
    {
        /// <summary>
        /// ランクした開始位置
        /// </summary>
        public int rank_start;

        /// <summary>
        /// ランクした終了位置
        /// </summary>
        public int rank_end;

        /// <summary>
        /// 報酬リスト
        /// </summary>
        public List<AwardData> awards;

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
