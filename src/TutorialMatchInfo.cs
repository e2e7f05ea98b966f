/*
 * The tutorial's pre-match screen. Setup builds a fixed opponent from the team of the quest
 * returned for argument 1, stores the opponent user, team and players in GameStateManager, and
 * shows both sides. OnNextMatch clears the game decisions, sets the tutorial match type and moves
 * to the Team scene. Start disables the back button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チュートリアル用の対戦前画面
/// </summary>
public class TutorialMatchInfo : MatchInfoBase
{
    /// <summary>
    /// 	戻るボタン
    /// </summary>
    [SerializeField]
    UIButton BackButton;

    /// <summary>
    /// 	開始
    /// </summary>
    public override void Start()
    {
        // The back button is disabled after the base start logic runs.
        base.Start();

        //戻るボタンを非アクティブ
        BackButton.isEnabled = false;
    }

    /// <summary>
    /// 	更新
    /// </summary>
    public override void Update()
    {
        base.Update();
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    public void Setup()
    {
        // Setup calls base.Start itself, so the base start logic runs again whenever Start has
        // already run.
        base.Start();

        // チュートリアルチーム
        DataBase.QuestsData quest = DataBase.Quests.GetFirstQuestsData(1);
        // The quest's quest_team_id selects the team whose players and names build the opponent.
        DataBase.QuestTeamsData team = DataBase.QuestTeams.Get(quest.quest_team_id);


        // 対戦者
        Network.OpponentUserData opponent = new Network.OpponentUserData();
        // Every opponent field except nickname and original_team_id is a fixed value; the nickname
        // comes from the team's original team name.
        opponent.user_id = 1;
        opponent.nickname = DataBase.OriginalTeamNames.Change(team.original_team_id);
        opponent.level = 1;
        opponent.win = 0;
        opponent.lose = 0;
        opponent.goal_diff = 0;
        opponent.rank = 0;
        opponent.original_team_id = team.original_team_id;

        // 対戦者選手データ
        List<Network.UserPlayerData> oppPlayers = new List<Network.UserPlayerData>();
        // Fills the list with five starters and up to five bench players.
        SetOppUserPlayers(ref oppPlayers, team);

        // 対戦者チーム編成
        Network.OpponentTeamData oppTeam = new Network.OpponentTeamData();
        Debug.Log(team);
        oppTeam.tactics_id = 1;
        // Indexes 0 to 4 always exist because SetOppUserPlayers adds the five starters
        // unconditionally.
        oppTeam.user_player_id1 = oppPlayers[0].user_player_id;
        oppTeam.user_player_id2 = oppPlayers[1].user_player_id;
        oppTeam.user_player_id3 = oppPlayers[2].user_player_id;
        oppTeam.user_player_id4 = oppPlayers[3].user_player_id;
        oppTeam.user_player_id5 = oppPlayers[4].user_player_id;
        // Bench slots use the fixed user player ids 6 to 10 given by SetOppUserPlayers, because a
        // zero in an earlier slot shifts later players down in the list.
        if (team.player_id_bench1 != 0)
            oppTeam.user_player_id_bench1 = 6;
        else
            oppTeam.user_player_id_bench1 = 0;
        if (team.player_id_bench2 != 0)
            oppTeam.user_player_id_bench2 = 7;
        else
            oppTeam.user_player_id_bench2 = 0;
        if (team.player_id_bench3 != 0)
            oppTeam.user_player_id_bench3 = 8;
        else
            oppTeam.user_player_id_bench3 = 0;
        if (team.player_id_bench4 != 0)
            oppTeam.user_player_id_bench4 = 9;
        else
            oppTeam.user_player_id_bench4 = 0;
        if (team.player_id_bench5 != 0)
            oppTeam.user_player_id_bench5 = 10;
        else
            oppTeam.user_player_id_bench5 = 0;

        // The opponent data is stored on the game state for the scenes that follow.
        Singleton<GameStateManager>.Instance.OpponentUser = opponent;
        Singleton<GameStateManager>.Instance.OpponentTeam = oppTeam;
        Singleton<GameStateManager>.Instance.OpponentPlayers = oppPlayers;

        SetUserInfo(Singleton<GameStateManager>.Instance.User.Value);
        SetOppUserInfo(opponent);

        // ウィンドウをスライドさせてアニメーション
        MoveStart();
    }

    /// <summary>
    /// 次の試合へ進める
    /// </summary>
    public void OnNextMatch()
    {
        // The match tutorial is shown only while the tutorial is not finished.
        if (!Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            Singleton<TutorialManager>.Instance.ShowMatchTutorial();
        }

        // ゴースト対戦するので、別途データを取ることはしない
        GameDecisions.GameDecision.Clear();

        // The match type is set before the scene change so the Team scene reads the tutorial type.
        TeamUtility._MatchType = GameDecisions.StateTypes.MatchType.TutorialMatch;
        Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);

    }

    /// <summary>
    /// 対戦者選手データの設定
    /// </summary>
    public void SetOppUserPlayers(ref List<Network.UserPlayerData> _players, DataBase.QuestTeamsData _team)
    {
        // Starters get user player ids 1 to 5, and bench slots 1 to 5 get ids 6 to 10. A bench
        // slot whose player id is 0 is skipped: with bench slot 2 empty, the list holds ids 1 to 6
        // and 8 to 10, nine entries in all.
        Network.UserPlayerData player;

        player = new Network.UserPlayerData() { user_player_id = 1, player_id = _team.player_id1, level = _team.player_id1_level };
        _players.Add(player);

        player = new Network.UserPlayerData() { user_player_id = 2, player_id = _team.player_id2, level = _team.player_id2_level };
        _players.Add(player);

        player = new Network.UserPlayerData() { user_player_id = 3, player_id = _team.player_id3, level = _team.player_id3_level };
        _players.Add(player);

        player = new Network.UserPlayerData() { user_player_id = 4, player_id = _team.player_id4, level = _team.player_id4_level };
        _players.Add(player);

        player = new Network.UserPlayerData() { user_player_id = 5, player_id = _team.player_id5, level = _team.player_id5_level };
        _players.Add(player);

        if (_team.player_id_bench1 != 0)
        {
            player = new Network.UserPlayerData() { user_player_id = 6, player_id = _team.player_id_bench1, level = _team.player_id_bench1_level };
            _players.Add(player);
        }

        if (_team.player_id_bench2 != 0)
        {
            player = new Network.UserPlayerData() { user_player_id = 7, player_id = _team.player_id_bench2, level = _team.player_id_bench2_level };
            _players.Add(player);
        }

        if (_team.player_id_bench3 != 0)
        {
            player = new Network.UserPlayerData() { user_player_id = 8, player_id = _team.player_id_bench3, level = _team.player_id_bench3_level };
            _players.Add(player);
        }

        if (_team.player_id_bench4 != 0)
        {
            player = new Network.UserPlayerData() { user_player_id = 9, player_id = _team.player_id_bench4, level = _team.player_id_bench4_level };
            _players.Add(player);
        }

        if (_team.player_id_bench5 != 0)
        {
            player = new Network.UserPlayerData() { user_player_id = 10, player_id = _team.player_id_bench5, level = _team.player_id_bench5_level };
            _players.Add(player);
        }

        Debug.Log(_team);
        // Logs each added player's master id, after the team itself.
        for (int idx = 0; idx < _players.Count; idx++)
        {
            Debug.Log(_players[idx].player_id);
        }
    }
}
