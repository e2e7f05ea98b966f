/*
 * Gathers one team's results over repeated simulated matches and formats them as CSV text.
 * SetInitData records the name and toggles, and SetStartingPow and SetTeamPow sum lineup power.
 * SetAverage adds one match's scores, counters and box-score totals. CorrectData divides those
 * sums by LogicTestStateManager.m_MatchNum, and GetExportLog returns a header line followed by the
 * data row. Fields named *Average hold running sums until CorrectData runs, and it must run
 * exactly once after the last SetAverage, because a second call divides again.
 */
using UnityEngine;
using GameDecisions.StateTypes;

namespace GameLogicTest
{
	public class LogicTestTeamStatsData
	{
        /// <summary>
        /// チーム名
        /// </summary>
        public string teamName;

        /// <summary>
        /// 疲労
        /// </summary>
        public int isTiredness;

        /// <summary>
        /// 選手交代
        /// </summary>
        public int isPlayerChange;

        /// <summary>
        /// スキル発動
        /// </summary>
        public int isSkill;

        /// <summary>
        /// ファウル
        /// </summary>
        public int isFoul;

        /// <summary>
        /// 合計（スターティングメンバーのパワー）
        /// </summary>
        public int startingPower;

        /// <summary>
        /// 合計（ベンチに控えた選手も含めた選手パワー）
        /// </summary>
        public int teamPower;

        /// <summary>
        /// 勝敗数
        /// </summary>
        public int win;
        /// <summary>
        /// Counts every match the team did not win outright, so ties are included here.
        /// </summary>
        public int lose;

        /// <summary>
        /// 平均得点/失点
        /// </summary>
        public int pointAverage;
        /// <summary>
        /// Sum of points conceded until CorrectData turns it into a per-match value.
        /// </summary>
        public int lostPointAverage;

        /// <summary>
        /// 一試合平均
        /// </summary>
        public float rebAverage;
        /// <summary>
        /// Declared float so that CorrectData keeps the fractional part, for example 205 / 3 =
        /// 68.33.
        /// </summary>
        public float astAverage;
        public float stlAverage;
        public float blkAverage;

        public float fgmAverage;
        public float fgaAverage;
        public float pm3Average;
        public float pa3Average;
        public float ftmAverage;
        public float ftaAverage;
        public float pfAverage;
        public float toAverage;

        /// <summary>
        /// 一試合平均　スキル発動回数
        /// </summary>
        public int skillAverage;

        /// <summary>
        /// 一試合平均　戦術発動回数
        /// </summary>
        public int tacticsAverage;

        /// <summary>
        /// 一試合平均　プレイイベント回数
        /// </summary>
        public int playWinAverage;
        /// <summary>
        /// Averaged with integer division in CorrectData, so fractions are dropped.
        /// </summary>
        public int playLoseAverage;

        /// <summary>
        /// 初期データ設定
        /// </summary>
        /// <param name="_owner">Owner.</param>
        public void SetInitData( OwnerType _owner )
        {
            // Each toggle defaults to 1 and is set to 0 when the matching LogicTestStateManager
            // flag for this side is off.
            isTiredness = 1;
            isSkill = 1;
            isPlayerChange = 1;

            if( _owner == OwnerType.User )
            {
                // Needs m_SaveData and m_TeamSetting loaded and a saved team with the selected id,
                // because the name is read straight off the lookup result.
                teamName = LogicTestStateManager.m_SaveData.GetNowUserTeam().name;

                if( !LogicTestStateManager.m_isUserTiredness )
                    isTiredness = 0;

                if( !LogicTestStateManager.m_isUserSkill )
                    isSkill = 0;

                if( !LogicTestStateManager.m_isUserChangePlayer )
                    isPlayerChange = 0;
            }
            else
            {
                teamName = LogicTestStateManager.m_SaveData.GetNowOppTeam().name;

                if( !LogicTestStateManager.m_isOppTiredness )
                    isTiredness = 0;

                if( !LogicTestStateManager.m_isOppSkill )
                    isSkill = 0;
                
                if( !LogicTestStateManager.m_isOppChangePlayer )
                    isPlayerChange = 0;
            }

            // Fouls have one shared toggle, so both sides always record the same isFoul value.
            isFoul = 1;

            if( !LogicTestStateManager.m_isFoul )
                isFoul = 0;
        }

        /// <summary>
        /// 合計値を設定（スターティングメンバーの総合力）
        /// </summary>
        public void SetStartingPow( OwnerType _owner )
        {
            int _totalPow = 0;

            // The user side reads the first entry of UserTeams, and the opponent side reads
            // OpponentTeam. Each of the five starter slots is summed through
            // TeamUtility.TotalPower.
            if( _owner == OwnerType.User )
            {
                Network.UserTeamData _userTeamData = Singleton<GameStateManager>.Instance.UserTeams.Value[0];
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id1 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id2 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id3 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id4 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id5 ) );
            }
            else
            {
                Network.OpponentTeamData _oppTeamData =  Singleton<GameStateManager>.Instance.OpponentTeam;
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id1 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id2 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id3 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id4 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id5 ) );
            }

            // The value is replaced, not added to, so repeated calls are harmless.
            startingPower = _totalPow;
        }

        /// <summary>
        /// ベンチに控えた選手も含めたパワー合計
        /// </summary>
        /// <param name="_owner">Owner.</param>
        public void SetTeamPow( OwnerType _owner )
        {
            int _totalPow = 0;

            if( _owner == OwnerType.User )
            {
                Network.UserTeamData _userTeamData = Singleton<GameStateManager>.Instance.UserTeams.Value[0];
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id1 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id2 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id3 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id4 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id5 ) );

                // A bench slot of 0 means empty and is skipped. Starter slots are summed without
                // this check.
                if( _userTeamData.user_player_id_bench1 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id_bench1 ) );
                if( _userTeamData.user_player_id_bench2 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id_bench2 ) );
                if( _userTeamData.user_player_id_bench3 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id_bench3 ) );
                if( _userTeamData.user_player_id_bench4 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id_bench4 ) );
                if( _userTeamData.user_player_id_bench5 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetUserPlayerData( _userTeamData.user_player_id_bench5 ) );
                
            }
            else
            {
                Network.OpponentTeamData _oppTeamData =  Singleton<GameStateManager>.Instance.OpponentTeam;
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id1 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id2 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id3 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id4 ) );
                _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id5 ) );
                
                // Same empty-slot rule on the opponent bench.
                if( _oppTeamData.user_player_id_bench1 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id_bench1 ) );
                if( _oppTeamData.user_player_id_bench2 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id_bench2 ) );
                if( _oppTeamData.user_player_id_bench3 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id_bench3 ) );
                if( _oppTeamData.user_player_id_bench4 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id_bench4 ) );
                if( _oppTeamData.user_player_id_bench5 != 0 )
                    _totalPow += TeamUtility.TotalPower( PlayerDataUtility.GetOpponentPlayerData( _oppTeamData.user_player_id_bench5 ) );
            }

            teamPower = _totalPow;
        }

        /// <summary>
        /// スタッツ加算
        /// </summary>
        /// <param name="_owner">Owner.</param>
        public void SetAverage( OwnerType _owner )
        {
            if( _owner == OwnerType.User )
            {
                // Scores and counters are added as integers, giving totals across all matches so
                // far.
                pointAverage += Singleton<GameStateManager>.Instance.UserScore;
                lostPointAverage += Singleton<GameStateManager>.Instance.OpponentScore;

                skillAverage += LogicTestStateManager.m_UserSkillNum;
                tacticsAverage += LogicTestStateManager.m_UserTacticsNum;

                playWinAverage += LogicTestStateManager.m_UserPlayWinNum;
                playLoseAverage += LogicTestStateManager.m_UserPlayLoseNum;

                // Only a strictly higher score counts as a win, so a tie falls into lose.
                if( Singleton<GameStateManager>.Instance.UserScore > Singleton<GameStateManager>.Instance.OpponentScore )
                    win++;
                else
                    lose++;
            }
            else
            {
                pointAverage += Singleton<GameStateManager>.Instance.OpponentScore;
                lostPointAverage += Singleton<GameStateManager>.Instance.UserScore;

                skillAverage += LogicTestStateManager.m_OppSkillNum;
                tacticsAverage += LogicTestStateManager.m_OppTacticsNum;

                playWinAverage += LogicTestStateManager.m_OppPlayWinNum;
                playLoseAverage += LogicTestStateManager.m_OppPlayLoseNum;

                if( Singleton<GameStateManager>.Instance.OpponentScore > Singleton<GameStateManager>.Instance.UserScore )
                    win++;
                else
                    lose++;
            }

            // Adds this owner's box-score totals for the match just played, as reported by
            // StatsUtillity.
            rebAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Reb, _owner );
            astAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Ast, _owner );
            stlAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Stl, _owner );
            blkAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Blk, _owner );

            fgmAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.FgSuccess, _owner );
            fgaAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Fg, _owner );

            pm3Average += StatsUtillity.GetStatsOneTotal( StatsParamType.ThreePointSuccess, _owner );
            pa3Average += StatsUtillity.GetStatsOneTotal( StatsParamType.ThreePoint, _owner );

            ftmAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.FreeThrowSuccess, _owner );
            ftaAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.FreeThrow, _owner );

            pfAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.Pf, _owner );
            toAverage += StatsUtillity.GetStatsOneTotal( StatsParamType.To, _owner );
        }

        /// <summary>
        /// 最終補正
        /// </summary>
        public void CorrectData()
        {
            // Int fields use integer division and floats use float division. For example, 205
            // points over 3 matches gives 68 for pointAverage, while 205 rebounds give 68.33.
            int _matchNum = LogicTestStateManager.m_MatchNum;

            pointAverage      = CalcAverage( pointAverage,      _matchNum );
            lostPointAverage      = CalcAverage( lostPointAverage,      _matchNum );

            skillAverage      = CalcAverage( skillAverage,      _matchNum );
            tacticsAverage    = CalcAverage( tacticsAverage,    _matchNum );

            playWinAverage    = CalcAverage( playWinAverage,    _matchNum );
            playLoseAverage   = CalcAverage( playLoseAverage,   _matchNum );

            rebAverage    = CalcAverage( rebAverage,    _matchNum );
            astAverage    = CalcAverage( astAverage,    _matchNum );
            stlAverage    = CalcAverage( stlAverage,    _matchNum );
            blkAverage    = CalcAverage( blkAverage,    _matchNum );

            fgmAverage    = CalcAverage( fgmAverage,    _matchNum );
            fgaAverage    = CalcAverage( fgaAverage,    _matchNum );

            pm3Average    = CalcAverage( pm3Average,    _matchNum );
            pa3Average    = CalcAverage( pa3Average,    _matchNum );

            ftmAverage    = CalcAverage( ftmAverage,    _matchNum );
            ftaAverage    = CalcAverage( ftaAverage,    _matchNum );

            pfAverage    = CalcAverage( pfAverage,    _matchNum );
            toAverage    = CalcAverage( toAverage,    _matchNum );
        }

        /// <summary>
        /// The float overload is chosen for the float fields and keeps decimals.
        /// </summary>
        private float CalcAverage( float _origin, int num )
        {
            return _origin / num;
        }

        /// <summary>
        /// Integer division truncates, so 7 / 2 gives 3.
        /// </summary>
        private int CalcAverage( int _origin, int num )
        {
            return _origin / num;
        }

        /// <summary>
        /// Builds one CSV row of 27 values ending in a newline, with float averages shown to two
        /// decimals. The order must match the headers in GetExportLog.
        /// </summary>
        public string GetTeamStatsLog()
        {
            string _str = teamName 
                        + "," + isTiredness 
                        + "," + isPlayerChange 
                        + "," + isSkill 
                        + "," + isFoul 
                        + "," + startingPower
                        + "," + teamPower 
                        + "," + win 
                        + "," + lose
                        + "," + pointAverage 
                        + "," + lostPointAverage 

                        + "," + rebAverage.ToString("0.00") 
                        + "," + astAverage.ToString("0.00") 
                        + "," + stlAverage.ToString("0.00") 
                        + "," + blkAverage.ToString("0.00") 

                        + "," + fgmAverage.ToString("0.00") 
                        + "," + fgaAverage.ToString("0.00")
                        + "," + pm3Average.ToString("0.00")
                        + "," + pa3Average.ToString("0.00")
                        + "," + ftmAverage.ToString("0.00")
                        + "," + ftaAverage.ToString("0.00")
                        + "," + pfAverage.ToString("0.00")
                        + "," + toAverage.ToString("0.00")

                        + "," + skillAverage 
                        + "," + tacticsAverage 
                        + "," + playWinAverage 
                        + "," + playLoseAverage 
                        + "\n";
            return _str;
        }

        public string GetExportLog()
        {
            // 27 header labels in the same order as GetTeamStatsLog. Each label carries its own
            // comma, and the last one ends with a newline instead.
            string[] _items = new string[27]{ "チーム名,", 
                                              "疲労on/off,", 
                                              "選手交代on/off,", 
                                              "スキル発動on/off,", 
                                              "ファウル数on/off,", 

                                              "スタメン総合力合計値,", 
                                              "スタメン+サブ総合力合計値,", 

                                              "勝利数,", 
                                              "敗戦数,", 

                                              "一試合平均得点,", 
                                              "一試合平均失点,", 
                                              "一試合平均REB,", 
                                              "一試合平均AST,", 
                                              "一試合平均STL,", 
                                              "一試合平均BLK,", 
                                              "一試合平均FGM,", 
                                              "一試合平均FGA,", 
                                              "一試合平均3PM,", 
                                              "一試合平均3PA,", 
                                              "一試合平均FTM,", 
                                              "一試合平均FTA,", 
                                              "一試合平均PF,", 
                                              "一試合平均TO,", 
                                              "一試合平均スキル発動回数,", 
                                              "一試合平均戦術発動回数,", 
                                              "一試合平均プレイ成功回数,", 
                                              "一試合平均プレイ失敗回数\n" };
            
            // The joined labels form the header line, and the data row is appended after it,
            // giving two-line CSV text.
            string _str = string.Empty;
            for( int i=0;i<_items.Length;i++ )
            {
                _str += _items[i];
            }

            _str += GetTeamStatsLog();

            return _str;
        }
	}
}
