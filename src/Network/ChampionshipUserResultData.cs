using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// リザルトに使用するデータ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionshipUserResultData
    {
        /// <summary>
        /// チャンピオンシップエントリー需要。
        /// </summary>
        public int entry_category;

        /// <summary>
        /// 現時点で記録している勝利数。
        /// </summary>
        public int win;

        /// <summary>
        /// 現時点で記録している敗北数。
        /// </summary>
        public int lose;

        /// <summary>
        /// 現時点での得失点差
        /// </summary>
        public int goal_diff;

        /// <summary>
        /// 注目エントリーの総合順位
        /// </summary>
        public int rank;
		
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
    }
}
