/*
 * Models a championship's entry conditions as small immutable objects. The abstract base stores a
 * type tag, set once through its protected constructor, and each subclass supplies a display Name
 * built from a text resource key, a pattern string and its bounds. For team levels, a zero bound
 * means no limit on that side. CompetitionInfo filters rules by the tag and then casts to the
 * concrete class to read the bounds; TeamLevelLimitedRule can also check a level against its
 * limits.
 */
using DataBase;
using System;
using UnityEngine;

namespace RENLEZA.Championship.Competitions
{
    /// <summary>
    /// 参加条件
    /// </summary>
    [Serializable]
    public abstract class Rule
    {
        /// <summary>
        /// 参加条件の種類
        /// </summary>
        public readonly RuleType type;
        /// <summary>
        /// 参加条件名
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        private Rule() { }

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="ruleType">参加条件の種類</param>
        protected Rule(RuleType ruleType)
        {
            // The tag is readonly and set only here, so a rule's type cannot change after
            // construction; the private parameterless constructor cannot be reached by subclasses.
            this.type = ruleType;
        }

        public override string ToString()
        {
            return Utility.ToDefaultString(this);
        }
    }

    /// <summary>
    /// 条件無し
    /// </summary>
    [Serializable]
    public sealed class FreeRule : Rule
    {
        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        public FreeRule() : base(RuleType.Free) { }

        public override string Name
        {
            get
            {
                // FreeRule has no bounds, so its name is a fixed resource lookup.
                return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_NONE", "/制限無し/");
            }
        }
    }

    /// <summary>
    /// チームレベルの制限
    /// </summary>
    [Serializable]
    public class TeamLevelLimitedRule : Rule
    {
        /// <summary>
        /// 参加を許可する最低チームレベル
        /// </summary>
        public readonly int minTeamLevel;
        /// <summary>
        /// 参加を許可する最高チームレベル
        /// </summary>
        public readonly int maxTeamLevel;

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="min">未満は参加不能なチームレベルの下限値</param>
        /// <param name="max">より大きい値は参加不能なチームレベルの上限値</param>
        public TeamLevelLimitedRule(int min, int max)
            : base(RuleType.TeamLevelLimited)
        {
            // The bounds are stored as given, with no ordering check, and 0 on either side means
            // that side is open.
            this.minTeamLevel = min;
            this.maxTeamLevel = max;
        }

        /// <summary>
        /// 参加条件名をリソースキーから得る
        /// </summary>
        public override string Name
        {
            get
            {
                //  	・min=0, max=0：空文字
                if (minTeamLevel == 0 && maxTeamLevel == 0)
                {
                    // Both bounds zero gives an empty name, matching ConformsLevel, which accepts
                    // every level in that case.
                    return string.Empty;
                }
                //  	・min=0, max=50：XX以下
                if (minTeamLevel == 0 && maxTeamLevel != 0)
                {
                    // With only an upper bound, for example min 0 and max 50, the name shows 50 as
                    // the maximum.
                    return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_TEAMLEVEL_MAX", "/チームレベル {0:D} 以下/", maxTeamLevel);
                }
                //  	・min=30, max=0：XX以上
                if (minTeamLevel != 0 && maxTeamLevel == 0)
                {
                    return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_TEAMLEVEL_MIN", "/チームレベル {0:D} 以上/", minTeamLevel);
                }
                //  	・それ以外：XX〜YY
                return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_TEAMLEVEL_MINMAX", "/チームレベル {0:D} ~ {1:D}/", minTeamLevel, maxTeamLevel);
            }
        }
        /// <summary>
        /// 参加を許可するかどうか
        /// </summary>
        /// <param name="teamLevel">チームレベル</param>
        /// <returns>最低チームレベルの制限値未満もしくは最高チームレベルの制限値より大きい場合は<c>false</c></returns>
        public bool ConformsLevel(int teamLevel)
        {
            //  min=0, max=0：制限無し
            if (this.minTeamLevel == 0 && this.maxTeamLevel == 0)
            {
                // With both bounds zero there is no limit, and every level passes, including 0 and
                // negatives.
                return true;
            }
            //  min=0, max=50：XX以下
            if (this.minTeamLevel == 0 && this.maxTeamLevel != 0)
            {
                return (teamLevel <= this.maxTeamLevel);
            }
            //  min=30, max=0：XX以上
            if (this.minTeamLevel != 0 && this.maxTeamLevel == 0)
            {
                // With only a lower bound the check is inclusive: for min 30, level 30 passes and
                // 29 fails. When both bounds are set, the final line checks min through max
                // inclusive, so 30..50 rejects 51.
                return (this.minTeamLevel <= teamLevel);
            }
            //  それ以外：XX〜YY
            return (this.minTeamLevel <= teamLevel && teamLevel <= this.maxTeamLevel);
        }
    }

    /// <summary>
    /// 選手のレアリティ(★)の制限
    /// </summary>
    [Serializable]
    public class RarityLimitedRule : Rule
    {
        /// <summary>
        /// 参加を許可する最低レアリティの★の数
        /// </summary>
        public readonly int minRarityStar;
        /// <summary>
        /// 参加を許可する最高レアリティの★の数
        /// </summary>
        public readonly int maxRarityStar;

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="min">参加を許可する最低レアリティの★の数</param>
        /// <param name="max">参加を許可する最高レアリティの★の数</param>
        public RarityLimitedRule(int min, int max) : base(RuleType.RarityLimited)
        {
            // Bounds are stored as given; Name branches on whether they are equal and on whether
            // min is at most 1.
            this.minRarityStar = min;
            this.maxRarityStar = max;
        }

        /// <summary>
        /// インスタンスの初期化
        /// </summary>
        /// <param name="max">参加を許可する最高レアリティの★の数</param>
        public RarityLimitedRule(int max) : this(1, max) { }

        /// <summary>
        /// 参加条件名
        /// </summary>
        public override string Name
        {
            get
            {
                //  min=max:★数表記
                if (minRarityStar == maxRarityStar)
                {
                    // Equal bounds name a single star count. Example: RarityLimitedRule(1) gives
                    // min 1 and max 1 and reads as a single-star limit; equal bounds of 0 or below
                    // give an empty name.
                    if (1 <= minRarityStar)
                    {
                        return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_RARITY", "/★{0}限定/", minRarityStar);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
                //  min=1：☆1～N限定
                if (minRarityStar <= 1)
                {
                    // This is reached only when the bounds differ and min is 1 or less, so only
                    // the maximum is shown. Example: RarityLimitedRule(3), built from a schedule's
                    // rarity_limit 3, has min 1 and max 3 and uses this pattern with 3.
                    return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_RARITY_MAX", "/★{0:D}以下限定/", maxRarityStar);
                }
                //  それ以外：☆M～N限定
                return TextRecouceCheckKey.CheckTextResourcesKey("CHAMPIONSHIP_LIMIT_RARITY_MINMAX", "/★{0:D}〜{1:D}限定/", minRarityStar, maxRarityStar);
            }
        }
    }
}
