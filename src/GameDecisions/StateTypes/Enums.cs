/*
 * Enumerations for match decision state: play kinds, point and score kinds, outcomes, rebound
 * results, quarters and tiredness causes. No member sets a value, so each one counts up from zero.
 */
using System;

namespace GameDecisions.StateTypes
{
    public enum SetPlayType

    {
        MatchUpNo1,
        MatchUpNo2,
        MatchUpNo3,
        Foul,
        Revenge,
        Rebound,
        FreeThrow,
    }

    /// <summary>
    /// No is 0 through Three is 3, so casting a member to int gives its point count.
    /// </summary>
    public enum PointType
    {
        No,
        One,
        Two,
        Three,
    }

    public enum ScoreType
    {
        No,
        Normal,
        Revenge,
        Rebound,
        FreeThrow,
    }

    public enum ResultType
    {
        Draw,
        User,
        Opponent,
    }

    public enum ReboundResultType
    {
        NoRebound,
        OffenseRebound,
        DefenseRebound,
    }

    public enum QuarterType
    {
        Q1,
        Q2,
        Q3,
        Q4,
        OverTime,
    }

    public enum TirednessType
    {
        Action, //行動による増加
        Lose, //負けたことによる増加
        Skill, //スキル発動時による増加
        Recovery, //回復処理時による増加
        MenberRecovery //回復処理時によるメンバーへの増加
    }
};
