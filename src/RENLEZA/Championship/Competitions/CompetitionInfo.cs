/*
 * Holds one championship's display and entry state, filled from up to four kinds of server data
 * through the Set overloads, each of which overwrites only the fields its own source carries.
 * Every constructor first runs the parameterless one, so Rules starts as a single FreeRule until
 * Set with a schedule rebuilds it. Set with a schedule is the only path that fills the rule list,
 * its cached team-level and rarity rules and the detailed flag. RarityLimitRange reads the rule
 * list lazily and caches its rarity rule. CopyFrom makes a new rules array but shares the rule
 * objects and the schedule with its source.
 */
using RENLEZA.Championship.Competitions;
using Network;
using System;
using System.Linq;
using UnityEngine;

namespace RENLEZA.Championship.Competitions
{
    /// <summary>
    /// 大会の情報を扱うクラス
    /// </summary>
    [Serializable]
    public class CompetitionInfo
    {
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        public CompetitionInfo()
        {
            // This is the default before any Set: an entry with no limits. The Set overloads that
            // skip rule building leave this list in place.
            m_rules = new Rule[] { new FreeRule() };
        }
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="source">コピー元</param>
        public CompetitionInfo(CompetitionInfo source)
            : this()
        {
            // The copy lands on top of the defaults, so source must be non-null; a null source
            // throws on the first field read in CopyFrom.
            CopyFrom(source);
        }
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="data">大会の情報</param>
        public CompetitionInfo(ChampionshipData data)
            : this()
        {
            this.Set(data);
        }
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="rank">大会順位</param>
        public CompetitionInfo(UserChampionshipRankData rank)
            : this()
        {
            this.Set(rank);
        }
        /// <summary>
        /// Fills the detailed state from the schedule, then records the previous result. Either may
        /// be null, which leaves the matching fields at their defaults.
        /// </summary>
        public CompetitionInfo(ChampionshipCurrentScheduleData schedule, ChampionshipPreviousResultData previousResult)
            : this()
        {
            this.Set(schedule);
            this.Set(previousResult);
        }
        /// <summary>
        /// 開催中のスケジュール情報
        /// </summary>
        public ChampionshipCurrentScheduleData CurrentSchedule { get { return this.m_schedule; } }
        /// <summary>
        /// 終了した大会の開催された結果
        /// </summary>
        public ChampionshipPreviousResultData PreviousResult { get { return this.m_previousResult; } }
        /// <summary>
        /// 開催番号
        /// </summary>
        public int OpenNumber { get { return m_openNumber; } }
        /// <summary>
        /// 大会名
        /// </summary>
        public string Name { get { return this.m_name; } }
        /// <summary>
        /// 出場条件
        /// </summary>
        public Rule[] Rules { get { return this.m_rules; } }
        /// <summary>
        /// チームレベルの制限を示す参加ルール
        /// </summary>
        public TeamLevelLimitedRule TeamLevelLimitedRule { get { return this.m_teamLevelLimitedRule; } }
        /// <summary>
        /// 選手のレアリティの制限を示す参加ルール
        /// </summary>
        public RarityLimitedRule RarityLimitedRule { get { return this.m_rarityLimitedRule; } }
        /// <summary>
        /// 大会の部門
        /// </summary>
        public int CategoryNumber { get { return this.m_categoryNumber; } }
        /// <summary>
        /// 大会順位
        /// </summary>
        public int RankNumber { get { return this.m_rankNumber; } }
        /// <summary>
        /// 大会の開催中のスケジュールID
        /// </summary>
        public int CurrentScheduleId { get { return m_currentScheduleId; } }
        /// <summary>
        /// 参加したフェーズ数
        /// </summary>
        public int CurrentPhaseNumber { get { return this.m_currentPhaseNumber; } }
        /// <summary>
        /// 参加ステータス
        /// </summary>
        public EntryStatus EntryStatus { get { return m_entryStatus; } }
        /// <summary>
        /// 選手レアリティの制限下限と制限上限を得る
        /// </summary>
        public ValueRange<int> RarityLimitRange
        {
            // The first call caches the first RarityLimited rule from Rules into
            // m_rarityLimitedRule; later calls reuse that cached rule until a new schedule
            // clears it.
            get
            {
                //  参加条件のキャッシュを初期化
                if (m_rarityLimitedRule == null)
                {
                    //  参加条件リストを選り出す
                    var ruleList = Rules
                        .Where(r => r.type == RuleType.RarityLimited)
                        .ToArray();
                    //  条件が複数あった場合は先頭要素をキャッシュする
                    if (0 < ruleList.Length)
                    {
                        // The cast uses as, so a rule tagged RarityLimited that is not a
                        // RarityLimitedRule leaves the cache null, and the scan repeats on the
                        // next read.
                        m_rarityLimitedRule = ruleList[0] as RarityLimitedRule;
                    }
                }
                //  レアリティ★の値域
                var rarityRange = new ValueRange<int>(0, int.MaxValue);
                //  レアリティ条件が存在する場合は適切な値にする
                if (m_rarityLimitedRule != null)
                {
                    rarityRange.Min = m_rarityLimitedRule.minRarityStar;
                    rarityRange.Max = m_rarityLimitedRule.maxRarityStar;
                }
                return rarityRange;
            }
        }
        /// <summary>
        /// 詳細情報になっているかどうか
        /// </summary>
        public bool HasDetailed { get { return this.m_detailed; } }
        /// <summary>
        /// 開催番号
        /// </summary>
        [SerializeField]
        private int m_openNumber;
        /// <summary>
        /// 大会名
        /// </summary>
        [SerializeField]
        private string m_name;
        /// <summary>
        /// 出場条件
        /// </summary>
        [SerializeField]
        private Rule[] m_rules;
        /// <summary>
        /// チームレベルの制限を示す参加ルール
        /// </summary>
        [SerializeField]
        private TeamLevelLimitedRule m_teamLevelLimitedRule;
        /// <summary>
        /// 選手のレアリティの制限を示す参加ルール
        /// </summary>
        [SerializeField]
        private RarityLimitedRule m_rarityLimitedRule;
        /// <summary>
        /// 大会の開催スケジュール情報
        /// </summary>
        [SerializeField]
        private ChampionshipCurrentScheduleData m_schedule;
        /// <summary>
        /// 大会の部門
        /// </summary>
        [SerializeField]
        private int m_categoryNumber;
        /// <summary>
        /// 大会順位
        /// </summary>
        [SerializeField]
        private int m_rankNumber;
        /// <summary>
        /// 終了した大会の開催された結果
        /// </summary>
        [SerializeField]
        private ChampionshipPreviousResultData m_previousResult;
        /// <summary>
        /// 開催中のスケジュールID
        /// </summary>
        [SerializeField]
        private int m_currentScheduleId;
        /// <summary>
        /// 身を置いているフェーズ（状況的に参加しているフェーズ）
        /// </summary>
        [SerializeField]
        private int m_currentPhaseNumber;
        /// <summary>
        /// 参加に関する情報
        /// </summary>
        [SerializeField]
        private EntryStatus m_entryStatus;
        /// <summary>
        /// 詳細情報になっているかどうか
        /// </summary>
        [SerializeField]
        private bool m_detailed;
        /// <summary>
        /// 大会の情報を設定する
        /// </summary>
        /// <param name="data">大会の情報</param>
        public void Set(ChampionshipData data)
        {
            // A null payload is ignored, and all fields keep their current values.
            if (data == null)
            {
                return;
            }
            this.m_openNumber = data.open_number;
            this.m_entryStatus = data.entry_status;
            // Without user_result, the category and rank keep whatever an earlier Set or CopyFrom
            // wrote.
            if (data.user_result != null)
            {
                //  大会への参加結果
                this.m_categoryNumber = data.user_result.entry_category;
                this.m_rankNumber = data.user_result.rank;
            }
            // The name is derived from the open number, not taken from the payload.
            this.m_name = DataBase.ChampionshipNames.Change(data.open_number);
        }

        /// <summary>
        /// 大会の情報を設定する
        /// </summary>
        /// <param name="data">大会順位情報</param>
        public void Set(UserChampionshipRankData data)
        {
            // Null is ignored. Unlike the ChampionshipData overload, this one takes the rank
            // straight from the payload and sets the phase number, but it leaves category, rules
            // and the detailed flag untouched.
            if (data == null)
            {
                return;
            }
            this.m_openNumber = data.open_number;
            this.m_currentPhaseNumber = data.phase_number;
            this.m_entryStatus = data.entry_status;
            this.m_rankNumber = data.rank;

            this.m_name = DataBase.ChampionshipNames.Change(data.open_number);
        }

        /// <summary>
        /// 開催中の大会の情報を設定する
        /// </summary>
        /// <param name="schedule">開催中のスケジュール情報</param>
        public void Set(ChampionshipCurrentScheduleData schedule)
        {
            // The schedule is stored before the null check, so CurrentSchedule becomes null when
            // null is passed; the other fields then keep their old values.
            this.m_schedule = schedule;
            if (schedule == null)
            {
                return;
            }
            //  開催中のフェーズ
            var nowPhase = schedule.GetNowPhaseData();
            //  フェーズが存在しなかったら
            if (nowPhase == null)
            {
                // Without a current phase the method stops here. The schedule is stored, but
                // rules, entry status, rank and the detailed flag stay as they were.
                Debug.LogWarning("<color=yellow>開催中のフェーズが無い</color>");
                return;
            }
            this.m_currentScheduleId = nowPhase.championship_schedule_id;

            this.m_name = DataBase.ChampionshipNames.Change(schedule.open_number);

            //  参加制限
            var rules = new System.Collections.Generic.List<Rule>();
            // Both cached rules are cleared before rebuilding, so a limit missing from this
            // schedule is not carried over from an earlier one; RarityLimitRange relies on this
            // cache.
            this.m_teamLevelLimitedRule = null;
            this.m_rarityLimitedRule = null;
            //  チームレベル制限
            if (schedule.min_level != 0 || schedule.max_level != 0)
            {
                // A zero bound means no bound on that side, so either non-zero level creates the
                // rule. The assignment inside Add keeps the cached property and the list pointing
                // at the same object.
                rules.Add(this.m_teamLevelLimitedRule =
                    new TeamLevelLimitedRule(schedule.min_level, schedule.max_level));
            }
            //  レアリティの制限
            if (schedule.rarity_limit != 0)
            {
                // The single-argument constructor fixes the minimum star count at 1.
                rules.Add(this.m_rarityLimitedRule = new RarityLimitedRule(schedule.rarity_limit));
            }
            //  制限無しの場合
            if (rules.Count == 0)
            {
                // The list is never left empty: with no level limit and no rarity limit it holds
                // one FreeRule. Example: min_level 0, max_level 50 and rarity_limit 3 give
                // [TeamLevelLimitedRule(0, 50), RarityLimitedRule(1, 3)].
                rules.Add(new FreeRule());
            }
            this.m_rules = rules.ToArray();

            //  参加ステータス
            this.m_entryStatus = schedule.entry_status;

            //  現在のフェーズID
            this.m_currentPhaseNumber = schedule.current_phase_number;
            // Category and rank come from the current phase's user result; without one they keep
            // their previous values.
            if (nowPhase.user_result != null)
            {
                //  大会への参加結果
                this.m_categoryNumber = nowPhase.user_result.entry_category;
            }
            var userResult = nowPhase.user_result;
            if (userResult != null)
            {
                this.m_rankNumber = userResult.rank;
            }

            //  詳細情報です
            m_detailed = true;
        }
        /// <summary>
        /// 終了した大会の開催された結果を設定する
        /// </summary>
        /// <param name="previousResult">開催された結果</param>
        public void Set(ChampionshipPreviousResultData previousResult)
        {
            // There is no null check, so passing null clears the stored result.
            this.m_previousResult = previousResult;
        }
        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }

        /// <summary>
        /// 別の大会情報からコピーする
        /// </summary>
        /// <param name="other">コピー元</param>
        public void CopyFrom(CompetitionInfo other)
        {
            // The schedule is shared by reference with the source rather than duplicated.
            this.m_schedule = other.m_schedule;
            this.m_previousResult = other.m_previousResult;
            this.m_openNumber = other.m_openNumber;
            this.m_name = other.m_name;
            // ToArray gives this instance its own array, so writing an element through one
            // instance's Rules does not show in the other. The rule objects inside, and the two
            // cached rules, are still shared.
            this.m_rules = other.m_rules.ToArray();
            this.m_teamLevelLimitedRule = other.m_teamLevelLimitedRule;
            this.m_rarityLimitedRule = other.m_rarityLimitedRule;
            this.m_categoryNumber = other.m_categoryNumber;
            this.m_rankNumber = other.m_rankNumber;
            this.m_currentScheduleId = other.m_currentScheduleId;
            this.m_currentPhaseNumber = other.m_currentPhaseNumber;
            this.m_entryStatus = other.m_entryStatus;
            this.m_detailed = other.m_detailed;
        }
    }
}
