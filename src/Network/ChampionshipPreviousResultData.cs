using System;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 過去のチャンピオンシップに使用するデータ。
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionshipPreviousResultData
    {
        /// <summary>
        /// チャンピオンシップ開催スケジュールデータID
        /// </summary>
        public int championship_schedule_id;
        /// <summary>
        /// リザルトで何期目のリザルトなのかを表示するために使用する変数
        /// </summary>
        public int open_number;

        /// <summary>
        /// 指定した時点での進行状況。
        /// </summary>
		public int phase_number;
		
        /// <summary>
        /// ユーザの参加情報
        /// </summary>
        public ChampionshipUserResultData user_result;
		
		/// <summary>
		/// チャンピオンの情報
		/// </summary>
		public ChampionResultData champion_result;
		
        /// <summary>
        /// 順位報酬
        /// </summary>
        public List<AwardData> ranking_awards;

        /// <summary>
        /// スタッツランク
        /// </summary>
        public StatsMvps stats_mvps;

        /// <summary>
        /// スタッツ報酬
        /// </summary>
        public StatsAwardData stats_award;

        /// <summary>
        /// 開催期間開始日時
        /// </summary>
        public int start_at;

        /// <summary>
        /// Derived from start_at on the client. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime start_at_time;

        /// <summary>
        /// 開催期間終了日時
        /// </summary>
        public int end_at;

        /// <summary>
        /// Derived from end_at on the client. It is excluded from JSON.
        /// </summary>
        [JsonNonSerialized]
        public DateTime end_at_time;
		
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
    }
}
