/*
 * Shows the post-game result screen for a quest match and tears it down again. CheckResult opens
 * the screen only when the previous scene was PlayByPlay or the game decision was fully skipped:
 * it hides the grand menu and passes ResultData built from GameStateManager to m_ResultView.
 * NextCallBackResult undoes this by restoring the menu and hiding this object. It also clears face
 * textures and game-decision data, plays the three group tweens, switches the BGM, advances the
 * quest scene and resets the match type and current team data. The isResult flag records whether
 * the screen is open.
 */
using System.Collections.Generic;
using DataBase;
using Network;
using UnityEngine;

public class QuestResult : MonoBehaviour
{
    private bool isResult = false;

    [Header ("--- リザルトプレファブ ---")]
    public ResultView m_ResultView;

    [Header ("--- 左右グループ ---")]
    public GameObject m_LeftGroup;
    public GameObject m_RightGroup;

    [SerializeField]
    private GameObject m_TopMoveGroup;

    public QuestScene m_questScen;

    /// <summary>
    /// Read-only in effect: the setter is empty, so only CheckResult and NextCallBackResult change
    /// the backing flag.
    /// </summary>
    public bool m_isResult
    {
        get { return isResult; }
        private set { }
    }

    public void CheckResult()
    {
        if (Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay || GameDecisions.GameDecision.m_isAllSkip)
        {
            // The flag is raised before drawing, so m_isResult already reads true while the view
            // is being set up.
            isResult = true;
            Singleton<GrandMenuManager>.Instance.SetAllActive(false);
            gameObject.SetActive(true);
            SetResultDraw();
        }
    }

    public void NextCallBackResult()
    {
        Singleton<GrandMenuManager>.Instance.SetAllActive(true);
        ResultView.IsLevelUpCheck = false;
        gameObject.SetActive(false);
        isResult = false;
        TextureManager.ClearFaceTextures();
        GameDecisions.GameDecision.Clear();
        // Plays the left, right and top groups forward so they move back into place as the menu
        // returns.
        m_LeftGroup.GetComponent<TweenPosition>().PlayForward();
        m_RightGroup.GetComponent<TweenPosition>().PlayForward();
        m_TopMoveGroup.GetComponent<TweenPosition>().PlayForward();
        SoundManager.Instance.PlayBgm("101_mypage", true);
        m_questScen.OnClickNextGameButton();
        TeamUtility._MatchType = GameDecisions.StateTypes.MatchType.NotMatch;
        Singleton<GameStateManager>.Instance.ResetCurrentTeamData();
    }

    /// <summary>
    /// リザルト画面
    /// </summary>
    private void SetResultDraw()
    {
        var user = Singleton<GameStateManager>.Instance.User.Value;
        // Only the first team in UserTeams is shown, so an empty team list fails here.
        var team = Singleton<GameStateManager>.Instance.UserTeams.Value[0];
        // Five starters followed by five bench slots; this order sets the order of rows in the
        // result list.
        var players = new List<int>{team.user_player_id1,
                                            team.user_player_id2,
                                            team.user_player_id3,
                                            team.user_player_id4,
                                            team.user_player_id5,
                                            team.user_player_id_bench1,
                                            team.user_player_id_bench2,
                                            team.user_player_id_bench3,
                                            team.user_player_id_bench4,
                                            team.user_player_id_bench5
        };

        var items = new List<PlayerResultData>();
        // Each id is matched against every stat row. A player with no row is left out, so one
        // missing bench player gives nine rows, and a repeated row gives a repeated entry.
        foreach (var player_id in players)
        {
            foreach (var stat in Singleton<GameStateManager>.Instance.Stats)
            {
                if (stat.userPlayerId == player_id)
                {
                    var set = new PlayerResultData();
                    var playerData = PlayerDataUtility.GetUserPlayerData(player_id);
                    set.name = PlayerNames.ChangeFromPlayerId(playerData.player_id);
                    set.position = Players.Get(playerData.player_id).position_id_main;
                    set.time = stat.time;
                    set.point = stat.pts;
                    set.assist = stat.ast;
                    set.block = stat.blk;
                    set.rebound = stat.reb;
                    set.steel = stat.stl;
                    set.level = playerData.level;
                    set.rarity_id = playerData.rarity_id;
                    set.exp = playerData.exp;
                    // Level and exp are also read from the previous UserPlayers snapshot, which
                    // lets the view compare the values before and after the match.
                    set.exp_prev = PlayerDataUtility.GetUserPlayerData(Singleton<GameStateManager>.Instance.UserPlayers.PrevValue, player_id).exp;
                    set.level_prev = PlayerDataUtility.GetUserPlayerData(Singleton<GameStateManager>.Instance.UserPlayers.PrevValue, player_id).level;
                    items.Add(set);
                }
            }
        }
        var resultData = new ResultData();
        resultData.owner_nickname = user.nickname;
        resultData.owner_team_data = OriginalTeams.Get(user.original_team_id);
        resultData.owner_scores = Singleton<GameStateManager>.Instance.UserQuarterPoint;
        resultData.opponent_nickname = Singleton<GameStateManager>.Instance.OpponentUser.nickname;
        resultData.opponent_team_data = OriginalTeams.Get(Singleton<GameStateManager>.Instance.OpponentUser.original_team_id);
        resultData.opponent_scores = Singleton<GameStateManager>.Instance.OpponentQuarterPoint;
        // A quest counts as a single standalone game, so the series fields are fixed at one.
        resultData.match_name = "クエスト";
        resultData.max_games = 1;
        resultData.phase_number = 1;
        resultData.game_num = 1;
        resultData.category_num = 1;
        resultData.player_item_datas = items.ToArray();
        m_ResultView.Setup(resultData);

    }

}
