/*
 * Holds the match-time state of both teams in static fields and gives the match logic helpers to
 * look up players, pick the player for a set play, and track tiredness. InitGameData loads the
 * stamina cost and recovery amounts from game constants. InitGamePlayerUtillity copies the user
 * team, a converted opponent team and both player lists from GameStateManager, and lookups and
 * tiredness changes read these fields, so both calls come before a match is played. Tiredness is
 * kept twice per player, as a plain value and as an XORTransform-encoded copy, and every change
 * here updates both. Clear drops the team data between matches.
 */
using System.Collections.Generic;
using DataBase;
using Network;

namespace GameDecisions
{
    /// <summary>
    /// プレイヤーデータの情報
    /// </summary>
    public class GamePlayerUtillity
    {
        /// <summary>
        /// The current user team, which starter and position lookups read. It is set from the first
        /// entry of GameStateManager.UserTeams.
        /// </summary>
        public static UserTeamData m_UserTeam;
        /// <summary>
        /// The opponent team, converted to UserTeamData by ChangeOpponentTeamData so both sides can
        /// be read through the same slot fields.
        /// </summary>
        public static UserTeamData m_OppTeam;
        /// <summary>
        /// User players built from the team's non-zero slot ids. GetTeamUserPlayerData searches
        /// this list when the owner is User.
        /// </summary>
        public static List<UserPlayerData> m_UserTeamPlayers;
        /// <summary>
        /// The opponent players. After InitGamePlayerUtillity this is the same List instance as
        /// GameStateManager.OpponentPlayers, so edits to its entries are seen through both.
        /// </summary>
        public static List<UserPlayerData> m_OpponentTeamPlayers;

        /// <summary>
        /// Tiredness added per player on an Action event. Like the fields below, it is read from
        /// game constants in InitGameData and stays 0 until that call, so tiredness changes made
        /// earlier add or subtract nothing.
        /// </summary>
        static int m_ActionStamina;
        /// <summary>
        /// Tiredness added per player on a Lose event in ChangePlayerTiredness.
        /// </summary>
        static int m_LoseStamina;
        static int m_StaminaRecovery;
        /// <summary>
        /// Recovery subtracted from bench players by RecoveryTiredness.
        /// </summary>
        static int m_StaminaRecoveryRest;
        /// <summary>
        /// Recovery subtracted from starters by RecoveryTiredness.
        /// </summary>
        static int m_StaminaRecoveryStartingMember;

        /// <summary>
        /// 情報クリア
        /// </summary>
        public static void Clear()
        {
            // Resets the team data and the two tiredness increments. The three recovery amounts
            // keep their loaded values until InitGameData runs again.
            m_UserTeam = null;
            m_OppTeam = null;
            m_UserTeamPlayers = null;
            m_OpponentTeamPlayers = null;
            m_ActionStamina = 0;
            m_LoseStamina = 0;
        }

        public static void InitGameData()
        {
            // Each Get looks a constant up by key and takes its intValue. InitGamePlayerUtillity
            // does not call this method, so it has to be called on its own before any tiredness is
            // changed.
            m_ActionStamina = ManagerBase<GameConstants, GameConstantData>.Get("ACTION_STAMINA_DOWN").intValue;                                    //行動でのスタミナ
            m_LoseStamina = ManagerBase<GameConstants, GameConstantData>.Get("LOSE_STAMINA_DOWN").intValue;                                        //勝敗でのスタミナ
            m_StaminaRecovery = ManagerBase<GameConstants, GameConstantData>.Get("STAMINA_RECOVERY_POINT").intValue;                               //試合スタミナ回復
            m_StaminaRecoveryRest = ManagerBase<GameConstants, GameConstantData>.Get("STAMINA_RECOVERY_REST_POINT").intValue;                      //試合スタミナ回復(ベンチ)
            // This reads the same key as m_StaminaRecovery, so starters recover by that amount.
            m_StaminaRecoveryStartingMember = ManagerBase<GameConstants, GameConstantData>.Get("STAMINA_RECOVERY_POINT").intValue;                 //試合スタミナ回復(スタメン)
        }
        public static void InitGamePlayerUtillity()
        {
            // Only the first team in UserTeams is used.
            m_UserTeam = Singleton<GameStateManager>.Instance.UserTeams.Value[0];                                           //自分のチーム
            m_OppTeam = ChangeOpponentTeamData();                                                                           //敵のチーム
            m_UserTeamPlayers = new List<UserPlayerData>();                                                                 //自分の選手
            // Builds the list from the team's non-zero slots, starters first and then the bench.
            m_UserTeamPlayers = GetUserTeamPlayerData(Singleton<GameStateManager>.Instance.UserTeams.Value[0]);             //自分の選手
            {
                // Stores encoded copies of level and tiredness next to the plain values. Later
                // tiredness updates decode tiredness_crypto with XORTransform, change it and
                // encode it again, so these copies must be set before any such update.
                int count = m_UserTeamPlayers.Count;
                for (int i = 0; i < count; i++)
                {
                    int level = m_UserTeamPlayers[i].level;
                    int tiredness = m_UserTeamPlayers[i].tiredness;
                    m_UserTeamPlayers[i].level_crypto      = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(level);
                    m_UserTeamPlayers[i].tiredness_crypto  = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(tiredness);
                }
            }


            // Assigns the shared list itself rather than building one from the opponent team's
            // slots, so it holds whatever players GameStateManager has loaded.
            m_OpponentTeamPlayers = Singleton<GameStateManager>.Instance.OpponentPlayers;                                   //敵の選手

            {
                // The same encoding pass as for the user players.
                int count = m_OpponentTeamPlayers.Count;
                for (int i = 0; i < count; i++)
                {
                    int level = m_OpponentTeamPlayers[i].level;
                    int tiredness = m_OpponentTeamPlayers[i].tiredness;
                    m_OpponentTeamPlayers[i].level_crypto     = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(level);
                    m_OpponentTeamPlayers[i].tiredness_crypto = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(tiredness);
                }
            }
        }

        /// <summary>
        /// チームの情報を更新
        /// </summary>
        public static void UpDateTeamData()
        {
            // Refreshes only the two team records. The player lists and their encoded values stay
            // as they are, so a slot that now names a player not in a list resolves to a default
            // object in GetTeamUserPlayerData.
            m_UserTeam = Singleton<GameStateManager>.Instance.UserTeams.Value[0];                   //自分のチーム
            m_OppTeam = ChangeOpponentTeamData();                                                   //敵のチーム
        }

        /// <summary>
        /// 選手情報を取得
        /// </summary>
        public static List<UserPlayerData> GetUserTeamPlayerData(UserTeamData _team)
        {
            // Checks the five starter slots and then the five bench slots, in order. A slot id of
            // 0 means empty and is skipped, so the list holds 0 to 10 entries, and its index does
            // not match the slot number when a slot is empty.
            List<UserPlayerData> players = new List<UserPlayerData>();
            if (_team.user_player_id1 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id1));
            }
            if (_team.user_player_id2 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id2));
            }
            if (_team.user_player_id3 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id3));
            }
            if (_team.user_player_id4 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id4));
            }
            if (_team.user_player_id5 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id5));
            }
            if (_team.user_player_id_bench1 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id_bench1));
            }
            if (_team.user_player_id_bench2 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id_bench2));
            }
            if (_team.user_player_id_bench3 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id_bench3));
            }
            if (_team.user_player_id_bench4 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id_bench4));
            }
            if (_team.user_player_id_bench5 != 0)
            {
                players.Add(PlayerDataUtility.GetUserPlayerData(_team.user_player_id_bench5));
            }

            return players;
        }

        /// <summary>
        /// パラメーターを取得
        /// </summary>
        public static ParamType GetParamType(int _id)
        {
            // A plain cast: any int is accepted, including one that has no named ParamType member.
            return (ParamType)_id;
        }

        /// <summary>
        /// ユーザー選手の情報を取得
        /// </summary>
        public static UserPlayerData GetTeamUserPlayerData(int _userPlayerId, StateTypes.OwnerType _owner)
        {
            List<UserPlayerData> players;
            // If no player matches, this default-constructed object is returned rather than null.
            UserPlayerData team = new UserPlayerData();

            players = m_UserTeamPlayers;
            // Any owner other than User, not just Opponent, searches the opponent list.
            if (_owner != StateTypes.OwnerType.User)
            {
                players = m_OpponentTeamPlayers;
            }

            // The loop does not stop at a match, so when ids repeat the last match wins.
            foreach (UserPlayerData player in players)
            {
                if (player.user_player_id == _userPlayerId)
                {
                    team = player;
                }
            }
            return team;
        }

        /// <summary>
        /// スタメンの合計が高い選手のIDを取得
        /// </summary>
        public static int GetNo1TotalPowPlayerId()
        {
            // Slot 1 seeds the best total, and each later starter replaces it only with a strictly
            // greater TotalPower, so ties keep the earlier slot. For example, totals 50, 70, 70,
            // 40 and 60 give the id in slot 2.
            int iPlayerId = 0;
            int iHigh = 0;
            int iNum = 0;

            UserPlayerData player = GetTeamUserPlayerData(m_UserTeam.user_player_id1, StateTypes.OwnerType.User);
            iHigh = TeamUtility.TotalPower(player);
            iPlayerId = m_UserTeam.user_player_id1;
            //2
            player = GetTeamUserPlayerData(m_UserTeam.user_player_id2, StateTypes.OwnerType.User);
            iNum = TeamUtility.TotalPower(player);
            if (iHigh < iNum)
            {
                iHigh = iNum;
                iPlayerId = m_UserTeam.user_player_id2;
            }
            //3
            player = GetTeamUserPlayerData(m_UserTeam.user_player_id3, StateTypes.OwnerType.User);
            iNum = TeamUtility.TotalPower(player);
            if (iHigh < iNum)
            {
                iHigh = iNum;
                iPlayerId = m_UserTeam.user_player_id3;
            }
            //4
            player = GetTeamUserPlayerData(m_UserTeam.user_player_id4, StateTypes.OwnerType.User);
            iNum = TeamUtility.TotalPower(player);
            if (iHigh < iNum)
            {
                iHigh = iNum;
                iPlayerId = m_UserTeam.user_player_id4;
            }
            //5
            player = GetTeamUserPlayerData(m_UserTeam.user_player_id5, StateTypes.OwnerType.User);
            iNum = TeamUtility.TotalPower(player);
            if (iHigh < iNum)
            {
                iHigh = iNum;
                iPlayerId = m_UserTeam.user_player_id5;
            }

            return iPlayerId;
        }

        /// <summary>
        /// 選手の疲労度を変更
        /// </summary>
        public static void ChangePlayerTiredness(UserPlayerData _player, StateTypes.TirednessType _type )
        {
            // The upper limit for tiredness, taken from the player's Stamina parameter.
            int iTired = PlayerDataUtility.GetOneParam(_player, ParamType.Stamina,false);       //スタミナ値

            // Any other TirednessType value leaves the player unchanged.
            switch (_type)
            {
                case StateTypes.TirednessType.Action:
                    DebugWindowMatchLogic.Log("UserPlayerId:" + _player.user_player_id + " " + PlayerNames.ChangeFromPlayerId(_player.player_id) );
                    DebugWindowMatchLogic.Log("現在疲労度: " + _player.tiredness + " += " + m_ActionStamina);
                    // Example: with Stamina 100, tiredness 95 and an action amount of 10, this
                    // gives 105, which the check below clamps to 100.
                    _player.tiredness += m_ActionStamina;
                    DebugWindowMatchLogic.Log("更新疲労度: " + _player.tiredness);

                    if (_player.tiredness >= iTired)       //スタミナ省略しない
                    {
                        _player.tiredness = iTired;
                    }

                    // The encoded copy is decoded, increased and clamped on its own instead of
                    // being copied from the plain value. The two therefore stay equal only if they
                    // were equal before the call.
                    int dec_tiredness = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(_player.tiredness_crypto);
                    dec_tiredness += m_ActionStamina;

                    if (dec_tiredness >= iTired)       //スタミナ省略しない
                    {
                        dec_tiredness = iTired;
                    }

                    // Encodes the clamped value again so the next decode returns it.
                    _player.tiredness_crypto  = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(dec_tiredness);

                    break;
                case StateTypes.TirednessType.Lose:
                    DebugWindowMatchLogic.Log("UserPlayerId:" + _player.user_player_id + " " + PlayerNames.ChangeFromPlayerId(_player.player_id));
                    DebugWindowMatchLogic.Log("現在疲労度: " + _player.tiredness + " += " + m_LoseStamina);
                    // The same steps as the Action case, using the lose amount.
                    _player.tiredness += m_LoseStamina;
                    DebugWindowMatchLogic.Log("更新疲労度: " + _player.tiredness);

                    if (_player.tiredness >= iTired)       //スタミナ省略しない
                    {
                        _player.tiredness = iTired;
                    }

                    int dec_tiredness2 = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(_player.tiredness_crypto);
                    dec_tiredness2 += m_LoseStamina;

                    if (dec_tiredness2 >= iTired)       //スタミナ省略しない
                    {
                        dec_tiredness2 = iTired;
                    }

                    _player.tiredness_crypto  = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(dec_tiredness2);

                    break;
            }
        }

        /// <summary>
        /// 疲労度回復(ハーフ時の処理)
        /// </summary>
        public static void RecoveryTiredness()
        {
            DebugWindowMatchLogic.Log("//////////////////////////////疲労度値回復//////////////////////////////");

            // ユーザチーム
            DebugWindowMatchLogic.Log("-----------------------ユーザーチーム-----------------------");
            DebugWindowMatchLogic.Log(" ----- スタメン ----- ");
            // Every one of the ten slots is passed on, and PlayerTiredness skips empty ones.
            // Starters recover by m_StaminaRecoveryStartingMember and bench players by
            // m_StaminaRecoveryRest.
            PlayerTiredness(m_UserTeam.user_player_id1       , StateTypes.OwnerType.User , m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_UserTeam.user_player_id2       , StateTypes.OwnerType.User , m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_UserTeam.user_player_id3       , StateTypes.OwnerType.User , m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_UserTeam.user_player_id4       , StateTypes.OwnerType.User , m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_UserTeam.user_player_id5       , StateTypes.OwnerType.User , m_StaminaRecoveryStartingMember);

            DebugWindowMatchLogic.Log(" ----- サブ ----- ");
            PlayerTiredness(m_UserTeam.user_player_id_bench1 , StateTypes.OwnerType.User , m_StaminaRecoveryRest);
            PlayerTiredness(m_UserTeam.user_player_id_bench2 , StateTypes.OwnerType.User , m_StaminaRecoveryRest);
            PlayerTiredness(m_UserTeam.user_player_id_bench3 , StateTypes.OwnerType.User , m_StaminaRecoveryRest);
            PlayerTiredness(m_UserTeam.user_player_id_bench4 , StateTypes.OwnerType.User , m_StaminaRecoveryRest);
            PlayerTiredness(m_UserTeam.user_player_id_bench5 , StateTypes.OwnerType.User , m_StaminaRecoveryRest);

            // 相手チーム
            DebugWindowMatchLogic.Log("-----------------------相手チーム-----------------------");
            DebugWindowMatchLogic.Log(" ----- スタメン ----- ");
            // Opponent slots come from m_OppTeam, so InitGamePlayerUtillity or UpDateTeamData must
            // have set it first.
            PlayerTiredness(m_OppTeam.user_player_id1        , StateTypes.OwnerType.Opponent, m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_OppTeam.user_player_id2        , StateTypes.OwnerType.Opponent, m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_OppTeam.user_player_id3        , StateTypes.OwnerType.Opponent, m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_OppTeam.user_player_id4        , StateTypes.OwnerType.Opponent, m_StaminaRecoveryStartingMember);
            PlayerTiredness(m_OppTeam.user_player_id5        , StateTypes.OwnerType.Opponent, m_StaminaRecoveryStartingMember);

            DebugWindowMatchLogic.Log(" ----- サブ ----- ");
            PlayerTiredness (m_OppTeam.user_player_id_bench1  , StateTypes.OwnerType.Opponent, m_StaminaRecoveryRest);
            PlayerTiredness (m_OppTeam.user_player_id_bench2  , StateTypes.OwnerType.Opponent, m_StaminaRecoveryRest);
            PlayerTiredness (m_OppTeam.user_player_id_bench3  , StateTypes.OwnerType.Opponent, m_StaminaRecoveryRest);
            PlayerTiredness (m_OppTeam.user_player_id_bench4  , StateTypes.OwnerType.Opponent, m_StaminaRecoveryRest);
            PlayerTiredness (m_OppTeam.user_player_id_bench5  , StateTypes.OwnerType.Opponent, m_StaminaRecoveryRest);
        }

        /// <summary>
        /// 選手の疲労度回復
        /// </summary>
        private static void PlayerTiredness(int _userPlayerID, StateTypes.OwnerType _owner, int _recovery)
        {
            // An id of 0 marks an empty slot.
            if(_userPlayerID == 0)
            {
                return;
            }

            // An id missing from the list yields a default object, and the changes below then
            // affect only that object.
            UserPlayerData player = GetTeamUserPlayerData(_userPlayerID , _owner);

            DebugWindowMatchLogic.Log(_userPlayerID + "・" + PlayerNames.ChangeFromPlayerId(player.player_id));
            DebugWindowMatchLogic.Log("疲労度: " + player.tiredness + " + 回復値: " + _recovery);
            
            // Tiredness drops by the recovery amount and is floored at 0. For example, 30 with a
            // recovery of 50 becomes 0.
            player.tiredness -= _recovery;
            if (player.tiredness <= 0)
            {
                player.tiredness = 0;
            }
            DebugWindowMatchLogic.Log("回復後: " + player.tiredness);
            // The encoded copy gets the same decrease and floor, computed from its own decoded
            // value.
            int dec_tire = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(player.tiredness_crypto);
            dec_tire -= _recovery;
            if (dec_tire <= 0)
            {
                dec_tire = 0;
            }
            player.tiredness_crypto  = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(dec_tire);
        }

        /// <summary>
        /// 選手のシュート攻撃力を取得
        /// </summary>
        public static int GetPlayerShootPow(int _userPlayerId, StateTypes.OwnerType _owner)
        {
            UserPlayerData player = new UserPlayerData();
            player = GetTeamUserPlayerData(_userPlayerId, _owner);

            // Both shoot parameters are read with the true flag and averaged with integer
            // division, so 71 and 80 give 151 / 2 = 75.
            int iShoot = PlayerDataUtility.GetOneParam(player, ParamType.InsideShoot, true) +  PlayerDataUtility.GetOneParam(player, ParamType.OutsideShoot, true);

            iShoot /=2;                                                                                                         //シュート攻撃力
            return iShoot;
        }

        /// <summary>
        /// 敵チームのデータを構造体を入れ替える
        /// </summary>
        public static UserTeamData ChangeOpponentTeamData()
        {
            // Copies the tactics id and the ten slot ids from GameStateManager.OpponentTeam. Any
            // other UserTeamData fields keep their default values.
            UserTeamData data = new UserTeamData();
            OpponentTeamData oppTeam = Singleton<GameStateManager>.Instance.OpponentTeam;

            data.tactics_id = oppTeam.tactics_id;
            data.user_player_id1 = oppTeam.user_player_id1;
            data.user_player_id2 = oppTeam.user_player_id2;
            data.user_player_id3 = oppTeam.user_player_id3;
            data.user_player_id4 = oppTeam.user_player_id4;
            data.user_player_id5 = oppTeam.user_player_id5;
            data.user_player_id_bench1 = oppTeam.user_player_id_bench1;
            data.user_player_id_bench2 = oppTeam.user_player_id_bench2;
            data.user_player_id_bench3 = oppTeam.user_player_id_bench3;
            data.user_player_id_bench4 = oppTeam.user_player_id_bench4;
            data.user_player_id_bench5 = oppTeam.user_player_id_bench5;

            return data;
        }

        /// <summary>
        /// 敵チームのデータを構造体を入れ替える
        /// </summary>
        public static OpponentTeamData ChangeUserToOpponentTeamData(UserTeamData _oppTeam )
        {
            // The reverse mapping of ChangeOpponentTeamData, copying the same eleven fields into a
            // new OpponentTeamData.
            OpponentTeamData data = new OpponentTeamData
            {
                tactics_id = _oppTeam.tactics_id,
                user_player_id1 = _oppTeam.user_player_id1,
                user_player_id2 = _oppTeam.user_player_id2,
                user_player_id3 = _oppTeam.user_player_id3,
                user_player_id4 = _oppTeam.user_player_id4,
                user_player_id5 = _oppTeam.user_player_id5,
                user_player_id_bench1 = _oppTeam.user_player_id_bench1,
                user_player_id_bench2 = _oppTeam.user_player_id_bench2,
                user_player_id_bench3 = _oppTeam.user_player_id_bench3,
                user_player_id_bench4 = _oppTeam.user_player_id_bench4,
                user_player_id_bench5 = _oppTeam.user_player_id_bench5
            };

            return data;
        }

        /// <summary>
        /// セットプレイとマッチアップから判定する選手IDを取得
        /// </summary>
        public static int GetDecisionPlayerId(UserTeamData _team ,int _setPlayId, int _matchUpNum, StateTypes.ActionType _action = StateTypes.ActionType.Offense)
        {
            // Maps the set play and matchup to a position, then to that position's starter id on
            // the given team. It returns 0 when the position is outside 1 to 5 or that slot is
            // empty.
            return GetPositionPlayerID(_team, GetPositionId(_setPlayId, _matchUpNum, _action));
        }
        /// <summary>
        /// セットプレイとマッチアップから判定するユーザー選手IDを取得
        /// </summary>
        public static int GetDecisionUserPlayerId(int _setPlayId, int _matchUpNum, StateTypes.ActionType _action = StateTypes.ActionType.Offense)
        {
            // The same as GetDecisionPlayerId, but uses the stored user team.
            return GetPositionPlayerID(m_UserTeam, GetPositionId(_setPlayId, _matchUpNum, _action));
        }

        /// <summary>
        /// Reads the set play record by id and picks a position column by matchup number. 1 to 3
        /// choose the numbered columns, 4 chooses the rebound columns, and any other number falls
        /// back to matchup 1. For example, matchup 4 with Defense returns df_rebound_position_id.
        /// </summary>
        public static int GetPositionId(int _setPlayId, int _matchUpNum , StateTypes.ActionType _action = StateTypes.ActionType.Offense )
        {
            int iPosition = 0;

            SetPlayData setPlayData = ManagerBase<SetPlays, SetPlayData>.Get(_setPlayId);

            switch (_matchUpNum)
            {
                case 1:
                    //オフェンスディフェンスか
                    iPosition = setPlayData.of1_position_id;
                    // Offense is the default. Only Defense switches to the df column, and any
                    // other action keeps the of column; this holds for every case below.
                    if (_action == StateTypes.ActionType.Defense)
                    {
                        iPosition = setPlayData.df1_position_id;
                    }
                    break;
                case 2:
                    iPosition = setPlayData.of2_position_id;
                    if (_action == StateTypes.ActionType.Defense)
                    {
                        iPosition = setPlayData.df2_position_id;
                    }
                    break;
                case 3:
                    iPosition = setPlayData.of3_position_id;
                    if (_action == StateTypes.ActionType.Defense)
                    {
                        iPosition = setPlayData.df3_position_id;
                    }
                    break;
                case 4:
                    iPosition = setPlayData.of_rebound_position_id;
                    if (_action == StateTypes.ActionType.Defense)
                    {
                        iPosition = setPlayData.df_rebound_position_id;
                    }
                    break;
                default:
                    iPosition = setPlayData.of1_position_id;
                    if (_action == StateTypes.ActionType.Defense)
                    {
                        iPosition = setPlayData.df1_position_id;
                    }
                    break;
            }

            DebugWindowMatchLogic.Log("判定を行うポジション: " + iPosition + "番");

            return iPosition;
        }

        /// <summary>
        /// ポジションから選手IDを取得
        /// </summary>
        private static int GetPositionPlayerID(UserTeamData _team, int _position)
        {
            // Positions outside 1 to 5 leave this at 0, so a bench slot is never returned.
            int iPlayerId = 0;

            switch (_position)
            {
                case 1:
                     iPlayerId = _team.user_player_id1;
                     break;
                case 2:
                    iPlayerId = _team.user_player_id2;
                    break;
                case 3:
                    iPlayerId = _team.user_player_id3;
                    break;
                case 4:
                    iPlayerId = _team.user_player_id4;
                    break;
                case 5:
                    iPlayerId = _team.user_player_id5;
                    break;
            }

            DebugWindowMatchLogic.Log("判定を行う選手: UserPlayerId " + iPlayerId);

            return iPlayerId;
        }

        /// <summary>
        /// プレイヤーの疲労値を０にする
        /// </summary>
        public static void ClearPlayersTiredness()
        {
            // Works on GameStateManager's full player list, not on m_UserTeamPlayers, and sets
            // both the plain and the encoded tiredness to 0.
            List<UserPlayerData> userPlayers = Singleton<GameStateManager>.Instance.UserPlayers.Value;
            for( int i =0; i < userPlayers.Count; i++ )
            {
                userPlayers[i].tiredness = 0;
                userPlayers[i].tiredness_crypto = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(0);
            }
        }
        public static void ClearOpponentTiredness()
        {
            // If GameStateManager.OpponentPlayers still holds the list assigned in
            // InitGamePlayerUtillity, m_OpponentTeamPlayers sees these resets.
            List<UserPlayerData> opponentPlayers = Singleton<GameStateManager>.Instance.OpponentPlayers;
            for (int i = 0; i < opponentPlayers.Count; i++)
            {
                opponentPlayers[i].tiredness = 0;
                opponentPlayers[i].tiredness_crypto = Singleton<GameStateManager>.Instance.UserCheat.encoder.XORTransform(0);
            }
        }

        /// <summary>
        /// 選手のポジションを探す
        /// </summary>
        public static int GetPlayerPosition(int _userPlayerId, StateTypes.OwnerType _owner )
        {
            UserTeamData team;
            // Any owner other than User searches the opponent team.
            if( _owner == StateTypes.OwnerType.User )
            {
                team = m_UserTeam;
            }
            else
            {
                team = m_OppTeam;
            }

            // Returns the starter slot number, 1 to 5, that holds the id, checking the slots in
            // order. It returns 0 when the id is only on the bench or absent. An id of 0 matches
            // the first empty starter slot.
            int iCount = 1;
            if (team.user_player_id1 == _userPlayerId)
            {
                return iCount;
            }
            iCount++;
            if (team.user_player_id2 == _userPlayerId)
            {
                return iCount;
            }
            iCount++;
            if (team.user_player_id3 == _userPlayerId)
            {
                return iCount;
            }
            iCount++;
            if (team.user_player_id4 == _userPlayerId)
            {
                return iCount;
            }
            iCount++;
            if (team.user_player_id5 == _userPlayerId)
            {
                return iCount;
            }

            return 0;
        }

        /// <summary>
        /// スタメン選手の得意・不得意たちをログに出力
        /// </summary>
        public static void LogTeamPlayers()
        {
            // Starters are logged with their slot numbers 1 to 5 and bench players with 0, which
            // PlayerLog prints as the position number.
            DebugWindowMatchLogic.Init( );

            DebugWindowMatchLogic.Log("**********************************ユーザーチーム**********************************");
            DebugWindowMatchLogic.Log("----- スタメン -----");
            PlayerLog(1, m_UserTeam.user_player_id1, StateTypes.OwnerType.User);
            PlayerLog(2, m_UserTeam.user_player_id2, StateTypes.OwnerType.User);
            PlayerLog(3, m_UserTeam.user_player_id3, StateTypes.OwnerType.User);
            PlayerLog(4, m_UserTeam.user_player_id4, StateTypes.OwnerType.User);
            PlayerLog(5, m_UserTeam.user_player_id5, StateTypes.OwnerType.User);

            DebugWindowMatchLogic.Log("----- サブ -----");
            PlayerLog(0, m_UserTeam.user_player_id_bench1, StateTypes.OwnerType.User);
            PlayerLog(0, m_UserTeam.user_player_id_bench2, StateTypes.OwnerType.User);
            PlayerLog(0, m_UserTeam.user_player_id_bench3, StateTypes.OwnerType.User);
            PlayerLog(0, m_UserTeam.user_player_id_bench4, StateTypes.OwnerType.User);
            PlayerLog(0, m_UserTeam.user_player_id_bench5, StateTypes.OwnerType.User);

            DebugWindowMatchLogic.Log("**********************************相手チーム**********************************");
            DebugWindowMatchLogic.Log("----- スタメン -----");
            PlayerLog(1, m_OppTeam.user_player_id1, StateTypes.OwnerType.Opponent);
            PlayerLog(2, m_OppTeam.user_player_id2, StateTypes.OwnerType.Opponent);
            PlayerLog(3, m_OppTeam.user_player_id3, StateTypes.OwnerType.Opponent);
            PlayerLog(4, m_OppTeam.user_player_id4, StateTypes.OwnerType.Opponent);
            PlayerLog(5, m_OppTeam.user_player_id5, StateTypes.OwnerType.Opponent);

            DebugWindowMatchLogic.Log("----- サブ -----");
            PlayerLog(0, m_OppTeam.user_player_id_bench1, StateTypes.OwnerType.Opponent);
            PlayerLog(0, m_OppTeam.user_player_id_bench2, StateTypes.OwnerType.Opponent);
            PlayerLog(0, m_OppTeam.user_player_id_bench3, StateTypes.OwnerType.Opponent);
            PlayerLog(0, m_OppTeam.user_player_id_bench4, StateTypes.OwnerType.Opponent);
            PlayerLog(0, m_OppTeam.user_player_id_bench5, StateTypes.OwnerType.Opponent);
        }

        /// <summary>
        /// 選手の得意・不得意たちをログに出力
        /// </summary>
        private static void PlayerLog(int _num, int _userPayerId, StateTypes.OwnerType _owner)
        {
            // Empty slots are skipped and produce no output.
            if(_userPayerId == 0)
            {
                return;
            }
            DebugWindowMatchLogic.Log("------------------------------------------------");

            var param = GetTeamUserPlayerData( _userPayerId , _owner );
            // The master player record, looked up by player_id, supplies the main position id and
            // four sub position ids shown in the log.
            var paramPlayer = ManagerBase<Players, PlayerData>.Get(param.player_id);

            string strPlayerName = PlayerNames.ChangeFromPlayerId(param.player_id);

            DebugWindowMatchLogic.Log("PlayerID : " + param.player_id + " UserPlayerID : " + param.user_player_id);
            DebugWindowMatchLogic.Log("ポジションNo." + _num + " : " + strPlayerName + " LV." + param.level + "得意ポジションNo.[" + paramPlayer.position_id_main 
                                                                                                        + "]." + paramPlayer.position_id_sub1 + "." + paramPlayer.position_id_sub2 + "." + paramPlayer.position_id_sub3 + "." + paramPlayer.position_id_sub4);
            // Each parameter is read with GetOneParamLogicTest and logged on its own line.
            DebugWindowMatchLogic.Log("InsideShoot [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.InsideShoot )   + "]");
            DebugWindowMatchLogic.Log("OutsideShoot[" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.OutsideShoot)  + "]");
            DebugWindowMatchLogic.Log("Dribble     [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Dribble)       + "]");
            DebugWindowMatchLogic.Log("Pass        [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Pass)          + "]");
            DebugWindowMatchLogic.Log("Rebound     [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Rebound)       + "]");
            DebugWindowMatchLogic.Log("Block       [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Block)         + "]");
            DebugWindowMatchLogic.Log("Steal       [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Steal)         + "]");
            DebugWindowMatchLogic.Log("Passcut     [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Passcut)       + "]");
            DebugWindowMatchLogic.Log("Stamina     [" + PlayerDataUtility.GetOneParamLogicTest(param, ParamType.Stamina)       + "]");
        }
    }
}
