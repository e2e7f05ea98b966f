/*
 * Records in-game box-score statistics for both teams in two shared lists on the GameStateManager
 * singleton: Stats for the user's players and OpponentStats for the opponent's. InitStatsData must
 * run first; it empties both lists and adds one zeroed entry per rostered player. Event helpers
 * turn a play result into SetStatsParam calls. Each picks the list a player belongs to from the
 * ActionType, where Defense puts the user's side on defence. SetStatsParam finds the entry by user
 * player id and applies the change, keeping steals, blocks, assists and turnovers only on a random
 * roll. GetPlayerStats, GetStatsPfCount and GetStatsOneTotal read the results.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDecisions.StateTypes;

public class StatsUtillity
{
    /// <summary>
    /// Every other member is static; the instance constructor does nothing.
    /// </summary>
    public StatsUtillity()
    {
    }


    //-------------------------------
    // スタッツ初期化
    //-------------------------------
    public static void InitStatsData()
    {
        // Existing lists are reused and cleared rather than replaced, so anything holding the same
        // list references sees the reset.
        if (Singleton<GameStateManager>.Instance.Stats == null)
        {
            Singleton<GameStateManager>.Instance.Stats = new List<StatsData>();
        }

        if (Singleton<GameStateManager>.Instance.OpponentStats == null)
        {
            Singleton<GameStateManager>.Instance.OpponentStats = new List<StatsData>();
        }

        Singleton<GameStateManager>.Instance.Stats.Clear();
        Singleton<GameStateManager>.Instance.OpponentStats.Clear();

        // These rosters decide which ids can be found later; an id missing here makes
        // SetStatsParam fail for that player.
        List<Network.UserPlayerData> userPlayer = Singleton<GameStateManager>.Instance.UserPlayers.Value;
        List<Network.UserPlayerData> opponentPlayer = Singleton<GameStateManager>.Instance.OpponentPlayers;

        // The lists were just cleared, so this check always passes and both lists are rebuilt on
        // every call.
        if (Singleton<GameStateManager>.Instance.Stats.Count <= 0)
        {
            Debug.Log("ユーザー選手Statsデータ生成");
            foreach (Network.UserPlayerData data in userPlayer)
            {
                // Counters are zeroed explicitly; time is not assigned and keeps whatever a new
                // StatsData starts with.
                var temp = new StatsData();
                temp.userPlayerId = data.user_player_id;
                temp.playerId = data.player_id;
                temp.pts = 0;
                temp.fg = 0;
                temp.threePoint = 0;
                temp.freeThrow = 0;
                temp.fgSuccess = 0;
                temp.threePointSuccess = 0;
                temp.freeThrowSuccess = 0;
                temp.scoreDifference = 0;
                temp.offenseReb = 0;
                temp.defenseReb = 0;
                temp.reb = 0;
                temp.ast = 0;
                temp.stl = 0;
                temp.pf = 0;
                temp.to = 0;
                temp.blk = 0;
                temp.skillCnt = 0;
                temp.playWin = 0;
                temp.playLose = 0;
                Singleton<GameStateManager>.Instance.Stats.Add(temp);
            }
        }
        if (Singleton<GameStateManager>.Instance.OpponentStats.Count <= 0)
        {
            Debug.Log("相手選手Statsデータ生成");
            foreach (Network.UserPlayerData data in opponentPlayer)
            {
                var temp = new StatsData();
                temp.userPlayerId = data.user_player_id;
                temp.playerId = data.player_id;
                temp.pts = 0;
                temp.fg = 0;
                temp.threePoint = 0;
                temp.freeThrow = 0;
                temp.fgSuccess = 0;
                temp.threePointSuccess = 0;
                temp.freeThrowSuccess = 0;
                temp.scoreDifference = 0;
                temp.offenseReb = 0;
                temp.defenseReb = 0;
                temp.reb = 0;
                temp.ast = 0;
                temp.stl = 0;
                temp.pf = 0;
                temp.to = 0;
                temp.blk = 0;
                temp.skillCnt = 0;
                temp.playWin = 0;
                temp.playLose = 0;
                Singleton<GameStateManager>.Instance.OpponentStats.Add(temp);
            }
        }

        Debug.Log("Stats.Count = " + Singleton<GameStateManager>.Instance.Stats.Count);
        Debug.Log("OpponentStats.Count = " + Singleton<GameStateManager>.Instance.OpponentStats.Count);
    }

    //--------------------------------------------------
    // スタッツの値設定
    //--------------------------------------------------
    public static void SetStatsParam(int _userPlayerId, OwnerType _owner, StatsParamType _type, int _value)
    {

        // The index counts entries passed before the match. If no entry matches, it ends equal to
        // the list count, and the write-back below throws ArgumentOutOfRangeException.
        StatsData templeteData = new StatsData();
        int searchTempleteDataStatsIndex = 0;

        if (_owner == OwnerType.User)
        {
            // With duplicate ids only the first matching entry is updated.
            foreach (var stats in Singleton<GameStateManager>.Instance.Stats)
            {
                if (stats.userPlayerId == _userPlayerId)
                {
                    templeteData = stats;
                    break;
                }

                ++searchTempleteDataStatsIndex;
            }
        }
        else
        {
            foreach (var stats in Singleton<GameStateManager>.Instance.OpponentStats)
            {
                if (stats.userPlayerId == _userPlayerId)
                {
                    templeteData = stats;
                    break;
                }

                ++searchTempleteDataStatsIndex;
            }
        }

        // Random.Range with int arguments excludes the upper bound, so the roll is 0-100 inclusive
        // and is drawn on every call, even for types that ignore it. A stat gated by weight W is
        // kept when roll <= W. W = 60 keeps it on 61 of 101 rolls, W = 100 always keeps it, and a
        // negative W never does.
        var lotteryData = UnityEngine.Random.Range(0, 101);

        switch (_type)
        {
            // None of the event helpers below pass Pts; LogicTestPlayerStatsData derives points
            // from makes instead.
            case StatsParamType.Pts:
                templeteData.pts += _value;
                break;
            case StatsParamType.OnTime:
                templeteData.time += _value;
                break;
            case StatsParamType.Fg:
                templeteData.fg += _value;
                break;
            case StatsParamType.ThreePoint:
                templeteData.threePoint += _value;
                break;
            case StatsParamType.FreeThrow:
                templeteData.freeThrow += _value;
                break;
            case StatsParamType.FgSuccess:
                templeteData.fgSuccess += _value;
                break;
            case StatsParamType.ThreePointSuccess:
                templeteData.threePointSuccess += _value;
                break;
            case StatsParamType.FreeThrowSuccess:
                templeteData.freeThrowSuccess += _value;
                break;
            case StatsParamType.ScoreDifference:
                templeteData.scoreDifference += _value;
                break;
            case StatsParamType.OffenseReb:
                templeteData.offenseReb += _value;
                break;
            case StatsParamType.DefenseReb:
                templeteData.defenseReb += _value;
                break;
            case StatsParamType.Reb:
                templeteData.reb += _value;
                break;
            case StatsParamType.Ast:
                if (lotteryData <= DataBase.GameConstants.Get("APPLY_STAT_ASSIST_WEIGHT").intValue)
                {
                    templeteData.ast += _value;
                }
                break;
            case StatsParamType.Pf:
                // The limit is checked before adding, so with _value 1 fouls stop at 5; a larger
                // _value can pass it, as in 4 + 2 = 6.
                if (templeteData.pf < 5)
                {
                    templeteData.pf += _value;
                }
                break;
            case StatsParamType.Stl:
                if (lotteryData <= DataBase.GameConstants.Get("APPLY_STAT_STEAL_WEIGHT").intValue)
                {
                    templeteData.stl += _value;
                }
                break;
            case StatsParamType.To:
                if (lotteryData <= DataBase.GameConstants.Get("APPLY_STAT_TURN_OVER_WEIGHT").intValue)
                {
                    templeteData.to += _value;
                }
                break;
            case StatsParamType.Blk:
                if (lotteryData <= DataBase.GameConstants.Get("APPLY_STAT_BLOCK_WEIGHT").intValue)
                {
                    templeteData.blk += _value;
                }
                break;
            case StatsParamType.SkillNum:
                templeteData.skillCnt += _value;
                break;
            case StatsParamType.PlayWin:
                templeteData.playWin += _value;
                break;
            case StatsParamType.PlayLose:
                templeteData.playLose += _value;
                break;
        }

        // Writing the changed value back by index keeps the list current whether StatsData is a
        // value or a reference type.
        if (_owner == OwnerType.User)
        {
            Singleton<GameStateManager>.Instance.Stats[searchTempleteDataStatsIndex] = templeteData;
        }
        else
        {
            Singleton<GameStateManager>.Instance.OpponentStats[searchTempleteDataStatsIndex] = templeteData;
        }
    }
    /// <summary>
    /// Only Stats is null-checked, even when the opponent list is read; an unknown id returns the
    /// pf of a new StatsData.
    /// </summary>
    public static int GetStatsPfCount(int _userPlayerId, OwnerType _owner)
    {
        if (Singleton<GameStateManager>.Instance.Stats == null)
        {
            return 0;
        }

        StatsData templeteData = new StatsData();

        if (_owner == OwnerType.User)
        {
            foreach (var stats in Singleton<GameStateManager>.Instance.Stats)
            {
                if (stats.userPlayerId == _userPlayerId)
                {
                    templeteData = stats;
                    break;
                }
            }
        }
        else
        {
            foreach (var stats in Singleton<GameStateManager>.Instance.OpponentStats)
            {
                if (stats.userPlayerId == _userPlayerId)
                {
                    templeteData = stats;
                    break;
                }
            }
        }

        return templeteData.pf;
    }

    // 攻撃側負けのスタッツを反映
    public static void SetOffenseLoseStats(int _defenseId, ActionType _action)
    {
        // The steal goes to the defender's side: Opponent by default, User when the user is
        // defending; the offense player gets no stat here.
        OwnerType point = OwnerType.Opponent;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.User;
        }

        SetStatsParam(_defenseId, point, StatsParamType.Stl, 1);
    }
    // 攻撃側シュート失敗のスタッツを反映
    public static void SetOffenseShotLoseStats(int _offenseId, int _defenseId, int _point, ActionType _action)
    {
        // A miss records attempts only: Fg always, and ThreePoint when _point is exactly 3.
        OwnerType offensePoint = OwnerType.User;
        OwnerType defensePoint = OwnerType.Opponent;
        if (_action == ActionType.Defense)
        {
            offensePoint = OwnerType.Opponent;
            defensePoint = OwnerType.User;
        }

        SetStatsParam(_offenseId, offensePoint, StatsParamType.Fg, 1);
        if (_point == 3)
        {
            SetStatsParam(_offenseId, offensePoint, StatsParamType.ThreePoint, 1);
        }

        // The block is subject to the block-weight roll, so a miss does not always credit the
        // defender.
        SetStatsParam(_defenseId, defensePoint, StatsParamType.Blk, 1);
    }
    // 守備側ファウルのスタッツを反映
    public static void SetDefenseFoulStats(int _defenseId, ActionType _action)
    {
        OwnerType point = OwnerType.Opponent;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.User;
        }

        // SetStatsParam stops counting fouls once this player has 5.
        SetStatsParam(_defenseId, point, StatsParamType.Pf, 1);
    }
    // 攻撃側勝ちのスタッツを反映
    public static void SetOffenseWinStats(int _offenseID, int _preOffenseId, PointType _point, ActionType _action)
    {
        OwnerType point = OwnerType.User;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.Opponent;
        }

        // An assist needs a nonzero previous handler different from the scorer, and then the
        // assist roll must pass. Example: on a three by player 12 after a pass from 7, player 7
        // may get an assist, and 12 gets Fg, FgSuccess, ThreePoint and ThreePointSuccess.
        if (_preOffenseId != 0 && _offenseID != _preOffenseId)
        {
            SetStatsParam(_preOffenseId, point, StatsParamType.Ast, 1);
        }

        SetStatsParam(_offenseID, point, StatsParamType.Fg, 1);
        SetStatsParam(_offenseID, point, StatsParamType.FgSuccess, 1);

        // _point is a PointType here, unlike the int taken by SetOffenseShotLoseStats.
        if (_point == PointType.Three)
        {
            SetStatsParam(_offenseID, point, StatsParamType.ThreePoint, 1);
            SetStatsParam(_offenseID, point, StatsParamType.ThreePointSuccess, 1);
        }
    }

    // カウンターを受けたスタッツを反映
    public static void SetCounterStats(int _defenseId, int _offenseId, ActionType _action)
    {
        // The defending player scores on a counter, so the defender's side is Opponent by default
        // and the offense player's side User, swapped when the user defends.
        OwnerType point = OwnerType.Opponent;
        OwnerType otherPoint = OwnerType.User;

        if (_action == ActionType.Defense)
        {
            point = OwnerType.User;
            otherPoint = OwnerType.Opponent;
        }

        // カウンター側(守備の選手から見て)
        SetStatsParam(_defenseId, point, StatsParamType.Fg, 1);
        SetStatsParam(_defenseId, point, StatsParamType.FgSuccess, 1);

        // カウンターを受けた側(オフェンスの選手から見て)
        SetStatsParam(_offenseId, otherPoint, StatsParamType.To, 1);
    }

    // オフェンスリバウンドを獲得したスタッツを反映
    public static void SetOffenseReboundStats(int _offenseReboundId, ActionType _action)
    {
        OwnerType point = OwnerType.User;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.Opponent;
        }

        // The offensive rebounder is credited with a made field goal as well as the rebound, so
        // each call adds a make.
        SetStatsParam(_offenseReboundId, point, StatsParamType.Fg, 1);
        SetStatsParam(_offenseReboundId, point, StatsParamType.FgSuccess, 1);

        SetStatsParam(_offenseReboundId, point, StatsParamType.OffenseReb, 1);
        // Reb is raised alongside OffenseReb, so Reb stays the sum of offensive and defensive
        // rebounds as long as only these two helpers add rebounds.
        SetStatsParam(_offenseReboundId, point, StatsParamType.Reb, 1);
    }
    // ディフェンスリバウンドを獲得したスタッツを反映
    public static void SetDefenseReboundStats(int _defenseReboundId, ActionType _action)
    {
        // The defensive rebound goes to the defending side's list, chosen as in
        // SetOffenseLoseStats.
        OwnerType point = OwnerType.Opponent;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.User;
        }

        SetStatsParam(_defenseReboundId, point, StatsParamType.DefenseReb, 1);
        SetStatsParam(_defenseReboundId, point, StatsParamType.Reb, 1);
    }

    // フリースローを獲得したスタッツを反映
    public static void SetFreeThrowStats(int _offenseId, ActionType _action, int _num)
    {
        Debug.Log("フリースロー回数のスタッツ反映");
        OwnerType point = OwnerType.User;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.Opponent;
        }

        // フリースローを決めた選手のスタッツ
        Debug.Log(DataBase.Players.Get(GameDecisions.GamePlayerUtillity.GetTeamUserPlayerData(_offenseId, point).player_id).name);
        // Attempts arrive as one batch of _num, while makes are added one call at a time by
        // SetFreeThrowSuccessStats.
        SetStatsParam(_offenseId, point, StatsParamType.FreeThrow, _num);
    }

    // フリースロー成功のスタッツを反映
    public static void SetFreeThrowSuccessStats(int _offenseId, ActionType _action)
    {
        OwnerType point = OwnerType.User;
        if (_action == ActionType.Defense)
        {
            point = OwnerType.Opponent;
        }

        // フリースローを成功した選手のスタッツ
        SetStatsParam(_offenseId, point, StatsParamType.FreeThrowSuccess, 1);
    }

    //----------------------------------------------
    // ユーザー選手の出場時間,得失点差をスタッツに反映
    //----------------------------------------------
    public static void SetUserPlayingTimeAndScoreDifference(Network.UserTeamData _team, int _scoreDiff, QuarterType _quarer)
    {
        // Each of the five listed players gets 720 per regular quarter or 300 for overtime.
        // Example: a player in the five for Q1-Q4 and one overtime totals 4*720 + 300 = 3180.
        // LogicTestPlayerStatsData detects quarter appearances from these changes in time.
        if (_quarer != QuarterType.OverTime)
        {
            SetStatsParam(_team.user_player_id1, OwnerType.User, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id2, OwnerType.User, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id3, OwnerType.User, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id4, OwnerType.User, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id5, OwnerType.User, StatsParamType.OnTime, 720);
        }
        else
        {
            SetStatsParam(_team.user_player_id1, OwnerType.User, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id2, OwnerType.User, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id3, OwnerType.User, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id4, OwnerType.User, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id5, OwnerType.User, StatsParamType.OnTime, 300);
        }
        // _scoreDiff is added unchanged to all five players; its sign is whatever the caller
        // passes.
        SetStatsParam(_team.user_player_id1, OwnerType.User, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id2, OwnerType.User, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id3, OwnerType.User, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id4, OwnerType.User, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id5, OwnerType.User, StatsParamType.ScoreDifference, _scoreDiff);
    }
    //----------------------------------------------
    // 相手選手の出場時間,得失点差をスタッツに反映
    //----------------------------------------------
    public static void SetOpponentPlayingTimeAndScoreDifference(Network.OpponentTeamData _team, int _scoreDiff, QuarterType _quarer)
    {
        // Same rule as the user version, written to OpponentStats from the opponent team's five id
        // slots.
        if (_quarer != QuarterType.OverTime)
        {
            SetStatsParam(_team.user_player_id1, OwnerType.Opponent, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id2, OwnerType.Opponent, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id3, OwnerType.Opponent, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id4, OwnerType.Opponent, StatsParamType.OnTime, 720);
            SetStatsParam(_team.user_player_id5, OwnerType.Opponent, StatsParamType.OnTime, 720);
        }
        else
        {
            SetStatsParam(_team.user_player_id1, OwnerType.Opponent, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id2, OwnerType.Opponent, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id3, OwnerType.Opponent, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id4, OwnerType.Opponent, StatsParamType.OnTime, 300);
            SetStatsParam(_team.user_player_id5, OwnerType.Opponent, StatsParamType.OnTime, 300);
        }
        SetStatsParam(_team.user_player_id1, OwnerType.Opponent, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id2, OwnerType.Opponent, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id3, OwnerType.Opponent, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id4, OwnerType.Opponent, StatsParamType.ScoreDifference, _scoreDiff);
        SetStatsParam(_team.user_player_id5, OwnerType.Opponent, StatsParamType.ScoreDifference, _scoreDiff);
    }

    //----------------------------------------
    // 選手のスタッツを取得
    //----------------------------------------
    public static StatsData GetPlayerStats(int _userPlayerId, OwnerType _owner)
    {
        List<StatsData> statsList;
        // Falls back to a new StatsData when the id is absent, so a missing player reads as
        // default counters instead of failing; the chosen list must exist or the foreach throws
        // NullReferenceException.
        var data = new StatsData();

        if (_owner == OwnerType.User)
        {
            statsList = Singleton<GameStateManager>.Instance.Stats;
        }
        else
        {
            statsList = Singleton<GameStateManager>.Instance.OpponentStats;
        }

        foreach (var stats in statsList)
        {
            if (stats.userPlayerId == _userPlayerId)
            {
                data = stats;
                break;
            }
        }

        return data;
    }

    //-----------------------------------------
    // スタッツ合計をタイプ別でを取得
    //-----------------------------------------
    public static int GetStatsOneTotal(StatsParamType _type, OwnerType _owner)
    {
        // Sums one counter over every player of a side, for example Reb of 3, 5 and 0 gives 8.
        // Types without a case here (SkillNum, PlayWin, PlayLose) add nothing, so the result for
        // them is 0.
        int count = 0;
        List<StatsData> statsList;

        if (_owner == OwnerType.User)
        {
            statsList = Singleton<GameStateManager>.Instance.Stats;
        }
        else
        {
            statsList = Singleton<GameStateManager>.Instance.OpponentStats;
        }

        foreach (var stats in statsList)
        {
            switch (_type)
            {
                case StatsParamType.Pts:
                    count += stats.pts;
                    break;
                case StatsParamType.OnTime:
                    count += stats.time;
                    break;
                case StatsParamType.Fg:
                    count += stats.fg;
                    break;
                case StatsParamType.ThreePoint:
                    count += stats.threePoint;
                    break;
                case StatsParamType.FreeThrow:
                    count += stats.freeThrow;
                    break;
                case StatsParamType.FgSuccess:
                    count += stats.fgSuccess;
                    break;
                case StatsParamType.ThreePointSuccess:
                    count += stats.threePointSuccess;
                    break;
                case StatsParamType.FreeThrowSuccess:
                    count += stats.freeThrowSuccess;
                    break;
                case StatsParamType.ScoreDifference:
                    count += stats.scoreDifference;
                    break;
                case StatsParamType.OffenseReb:
                    count += stats.offenseReb;
                    break;
                case StatsParamType.DefenseReb:
                    count += stats.defenseReb;
                    break;
                case StatsParamType.Reb:
                    count += stats.reb;
                    break;
                case StatsParamType.Ast:
                    count += stats.ast;
                    break;
                case StatsParamType.Pf:
                    count += stats.pf;
                    break;
                case StatsParamType.Stl:
                    count += stats.stl;
                    break;
                case StatsParamType.To:
                    count += stats.to;
                    break;
                case StatsParamType.Blk:
                    count += stats.blk;
                    break;
            }
        }

        return count;
    }



    //-------------------------------
    // オフェンス側のセットプレイが成功したスタッツを反映
    // 守備側のセットプレイが失敗したスタッツを反映
    //-------------------------------
    public static void SetOffenseSetPlayWinStats(int _offenseId, int _defenseId, ActionType _action)
    {
        // PlayWin goes to the offense player and PlayLose to the defender, with sides chosen from
        // _action as in the other helpers.
        OwnerType offensePoint = OwnerType.User;
        OwnerType defensePoint = OwnerType.Opponent;


        if (_action == ActionType.Defense)
        {
            offensePoint = OwnerType.Opponent;
            defensePoint = OwnerType.User;
        }

        SetStatsParam(_offenseId, offensePoint, StatsParamType.PlayWin, 1);
        SetStatsParam(_defenseId, defensePoint, StatsParamType.PlayLose, 1);
    }
    //-------------------------------
    // オフェンス側のセットプレイが失敗したスタッツを反映
    // 守備側のセットプレイが成功したスタッツを反映
    //-------------------------------
    public static void SetDefenseSetPlayWinStats(int _offenseId, int _defenseId, ActionType _action)
    {
        // Reverse of SetOffenseSetPlayWinStats: PlayLose to the offense player, PlayWin to the
        // defender.
        OwnerType offensePoint = OwnerType.User;
        OwnerType defensePoint = OwnerType.Opponent;


        if (_action == ActionType.Defense)
        {
            offensePoint = OwnerType.Opponent;
            defensePoint = OwnerType.User;
        }

        SetStatsParam(_offenseId, offensePoint, StatsParamType.PlayLose, 1);
        SetStatsParam(_defenseId, defensePoint, StatsParamType.PlayWin, 1);
    }
    //-------------------------------
    // スキル発動回数スタッツを反映
    //-------------------------------
    public static void SetSkillCnt(int userPlayerId, OwnerType _owner)
    {
        // Takes the owner directly instead of deriving it from an ActionType, and the skill count
        // has no random gate.
        SetStatsParam(userPlayerId, _owner, StatsParamType.SkillNum, 1);
    }
}
