using System;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// チャンピオンシップ開催スケジュールデータ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionshipPhaseScheduleData
    {
        /// <summary>
        /// チャンピオンシップ開催スケジュールデータID
        /// </summary>
        public int championship_schedule_id;

        /// <summary>
        /// 開催フェイズ番号
        /// </summary>
        /// 0:準備期間 1:予選期間1日目　2:予選期間2日目...
        /// N:予選期間N日目　N+1:本戦1日目 N+2:本戦2日目...
        /// COUNT:最終日　COUNT+1:閉幕
        public int phase_number;
        
        /// <summary>
        /// そのフェイズ開始時のプレイヤー総数
        /// </summary>
        public int all_user_cnt;

        /// <summary>
        /// ユーザの参加情報
        /// </summary>
        public ChampionshipUserResultData user_result;

        /// <summary>
        /// 開催期間開始日時
        /// </summary>
        public int start_at;

        /// <summary>
        /// Derived from start_at on the client. It is excluded from JSON so it is never sent back.
        /// </summary>
        [JsonNonSerialized]
        public DateTime start_at_time;

        /// <summary>
        /// 開催期間終了日時
        /// </summary>
        public int end_at;

        /// <summary>
        /// Derived from end_at, and likewise not serialized.
        /// </summary>
        [JsonNonSerialized]
        public DateTime end_at_time;
		
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }
}
