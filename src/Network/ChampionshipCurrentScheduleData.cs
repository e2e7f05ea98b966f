/*
 * Holds the current championship schedule as received from JSON and answers lookups over its
 * phase_schedules list, mostly by matching phase_number against current_phase_number. IsOpening
 * builds on GetNowPhaseData and also writes the current phase's start and end times into
 * GameStateManager. Only GetNowPhaseData and GetPhaseCnt check for a null list.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;

namespace Network
{
    /// <summary>
    /// 現在開催されているチャンピオンシップの情報データ
    /// </summary>
    [System.Serializable]
    [JsonSerializable]
    public class ChampionshipCurrentScheduleData
    {
        /// <summary>
        /// 現在のフェイズ番号
        /// </summary>
        public int current_phase_number;
        /// <summary>
        /// 今何回目のシーズンならこの変数に格納される。
        /// </summary>
        public int open_number;
        /// <summary>
        /// 勝利ごとにもらえるゲストのプレイヤーID
        /// </summary>
        public int award_player_id;
        /// <summary>
        /// 一日何回までプレイできるか
        /// </summary>
        public int max_game_cnt;
        /// <summary>
        /// チャンピオンシッププレイにかかるポイント
        /// </summary>
        public int match_point_cost;
        /// <summary>
        /// プレイできる人の最低レベル
        /// </summary>
        public int min_level;
        /// <summary>
        /// プレイできる人の最大レベル
        /// </summary>
        public int max_level;
        /// <summary>
        /// 使用できるキャラの最大レアリティ
        /// </summary>
        public int rarity_limit;
        /// <summary>
        /// 現在のエントリー状態
        /// </summary>
        public EntryStatus entry_status;
        /// <summary>
        /// 開催フェイズスケジュールデータ群
        /// </summary>
        public List<ChampionshipPhaseScheduleData> phase_schedules;
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
		
		/// <summary>
		/// アクセス用
		/// </summary>
		/// <returns>現在のフェイズ情報</returns>
		public ChampionshipPhaseScheduleData GetNowPhaseData()
		{
            // A missing list, or no phase matching current_phase_number, gives null.
            if(phase_schedules == null)
            {
                return null;
            }

			foreach(var data in phase_schedules)
			{
                if (data.phase_number == current_phase_number)
                {
                    return data;
                }
			}
            return null;
		}

        /// <summary>
        /// 進行中のIDを取得
        /// </summary>
        public int GetNowPhaseDataId()
        {
            // Returns the list index of the current phase; with no match it returns the list
            // count, for example 3 for a three-item list.
            int id = 0;
            foreach (var data in phase_schedules)
            {
                if (data.phase_number == current_phase_number)
                {
                    return id;
                }
                id++;
            }
            return id;
        }

        /// <summary>
        /// 次フェイズの情報を取得
        /// </summary>
        public ChampionshipPhaseScheduleData GetNextPhaseData(int _phase)
        {
            // Looks up phase _phase + 1, so _phase 1 finds phase 2; null when no such phase
            // exists.
            foreach (var data in phase_schedules)
            {
                if (data.phase_number == _phase + 1)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// 前のフェイズ情報を取得
        /// </summary>
        public ChampionshipPhaseScheduleData GetPreviousPhaseData()
        {
            // Previous phase number, clamped at 0: current phase 0 and current phase 1 both look
            // up phase 0.
            int id = current_phase_number - 1;
            if (id <= 0)
            {
                id = 0;
            }
            foreach (var data in phase_schedules)
            {
                if (data.phase_number == id)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// フェイズ番号を取得
        /// </summary>
        public int GetPhaseNumber(int _id)
        {
            // 0 is returned when no phase has that schedule id, which is the same value as phase
            // number 0.
            int id = 0;
            foreach (var data in phase_schedules)
            {
                if (data.championship_schedule_id == _id)
                {
                    id = data.phase_number;
                    break;
                }
            }
            return id;
        }

        /// <summary>
        /// 最終フェイズの情報を取得
        /// </summary>
        public ChampionshipPhaseScheduleData GetFinalPhaseData()
        {
            // Index of the last entry, clamped to 0.
            int data_num = phase_schedules.Count - 1;
            if (data_num < 0)
            {
                data_num = 0;
            }
            return phase_schedules[data_num];
        }

        /// <summary>
        /// フェイズ数。
        /// </summary>
        public int GetPhaseCnt()
        {
            // A null list counts as zero phases.
            int num = 0;
            if (phase_schedules != null)
            {
                num = phase_schedules.Count;
            }
            return num;
        }
		
		/// <summary>
		/// 現在開催されているか
		/// </summary>
		/// <returns>true:開催中 false:未開催</returns>
		public bool IsOpening()
		{
			var phaseSchedule = GetNowPhaseData();
			if(phaseSchedule == null)
			{
				return false;
			}
            // Side effect: each call that finds a current phase stores its times in
            // GameStateManager, even when the result is false.
            Singleton<GameStateManager>.Instance.ChampionshipStartTime = phaseSchedule.start_at_time;
            Singleton<GameStateManager>.Instance.ChampionshipEndTime = phaseSchedule.end_at_time;
            var spanStart = System.DateTime.Now - phaseSchedule.start_at_time;
            var spanEnd = phaseSchedule.end_at_time - System.DateTime.Now;
            // Open when start <= now < end, compared against local DateTime.Now; at exactly
            // end_at_time spanEnd is 0 and the result is false.
            return (spanStart.TotalSeconds >= 0 && spanEnd.TotalSeconds > 0);
        }
    }
}
