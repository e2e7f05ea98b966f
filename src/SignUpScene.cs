using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;
using UnityEngine;

/// <summary>
/// ユーザー登録シーン
/// A new user enters a nickname, and the sign-up stores the new user ID on the device before going
/// on to the top scene (which starts the tutorial). The team list is master data, which a new
/// device only gets at its first login, so the team is picked later with TeamChange. The same scene
/// changes the nickname (GameScene.NameChange) or the team (GameScene.TeamChange) of an existing
/// user. A user moving from another device enters the transfer ID and password instead.
/// </summary>
public class SignUpScene : MonoBehaviour
{
    #region serialized data fields

    [SerializeField]
    [Header("---ニックネーム入力欄のグループ")]
    private GameObject nameGroup;

    [SerializeField]
    [Header("---ニックネーム入力")]
    private UIInput nameInput;

    [SerializeField]
    [Header("---チーム選択のグループ")]
    private GameObject teamGroup;

    [SerializeField]
    [Header("---チーム選択")]
    private SelectTeam selectTeam;

    [SerializeField]
    [Header("---選択中のチーム名")]
    private UILabel teamNameLabel;

    [SerializeField]
    [Header("---決定ボタン")]
    private UIButton decisionButton;

    [SerializeField]
    [Header("--- 香港版：データ引き継ぎ機能")]
    private PwAndIdInput m_inputPwAndIdPrefab = null;  // ID・パスワード入力画面のプレファブ

    #endregion

    /// <summary>
    /// 画面の種類
    /// </summary>
    private enum Mode
    {
        SignUp,         // 新規登録
        NameChange,     // ニックネーム変更
        TeamChange,     // 所属チーム変更
    }

    private Mode m_mode = Mode.SignUp;

    private string m_nickname = string.Empty;

    /// <summary>選択中のオリジナルチーム ID (0 は未選択)</summary>
    private int m_originalTeamId = 0;

    /// <summary>送信中は決定を受け付けない</summary>
    private bool m_isSending = false;

    private void Start()
    {
        Singleton<FadeManager>.Instance.FadeOut(0f, null);

        // The name and team change labels load this scene too; the scene they were entered under
        // tells which form to show. A new user reaches here from the title or from StartGame.
        switch (Singleton<GameStateManager>.Instance.Scene)
        {
        case GameScene.NameChange:
            m_mode = Mode.NameChange;
            break;
        case GameScene.TeamChange:
            m_mode = Mode.TeamChange;
            break;
        default:
            m_mode = Mode.SignUp;
            break;
        }

        if (m_mode != Mode.SignUp)
        {
            // A change starts from the current values, so only the edited one differs.
            UserData user = Singleton<GameStateManager>.Instance.User.Value;
            m_nickname = user.nickname;
            m_originalTeamId = user.original_team_id;
            Singleton<GrandMenuManager>.Instance.BackCallback = Back;
        }

        nameGroup.SetActive(m_mode != Mode.TeamChange);
        teamGroup.SetActive(m_mode == Mode.TeamChange);

        nameInput.value = m_nickname;
        DrawTeamName();
        CheckStatus();

        Singleton<FadeManager>.Instance.FadeIn(0.5f, null);

        if (m_mode == Mode.TeamChange)
        {
            // The team logos start with the eastern conference.
            selectTeam.Active = true;
            selectTeam.Init(false, new SelectTeam.CallbackSelectTeamLogo(OnSelectTeam));
        }
    }

    /// <summary>
    /// ニックネームが入力された
    /// </summary>
    public void OnInputNameChange()
    {
        m_nickname = nameInput.value.Trim();
        CheckStatus();
    }

    /// <summary>
    /// チームが選ばれた
    /// </summary>
    public void OnSelectTeam(int in_originalTeamId)
    {
        m_originalTeamId = in_originalTeamId;
        DrawTeamName();
        CheckStatus();
    }

    private void DrawTeamName()
    {
        teamNameLabel.text = (m_originalTeamId != 0) ? TextDataManagerBase<OriginalTeamNames>.Change(m_originalTeamId) : string.Empty;
    }

    /// <summary>
    /// A nickname, and for a team change a team, are needed before the decision button can be pressed.
    /// </summary>
    private void CheckStatus()
    {
        decisionButton.isEnabled = !string.IsNullOrEmpty(m_nickname) && (m_mode != Mode.TeamChange || m_originalTeamId != 0);
    }

    /// <summary>
    /// 決定ボタン
    /// </summary>
    public void OnDecision()
    {
        if (m_isSending || string.IsNullOrEmpty(m_nickname) || (m_mode == Mode.TeamChange && m_originalTeamId == 0))
        {
            return;
        }
        m_isSending = true;
        LoadingManager.Instance.ShortLoadingDraw(true);

        if (m_mode == Mode.SignUp)
        {
            new MessageUserSignUp(CallbackSignUp, CallbackError)
            {
                Nickname = m_nickname,
                OriginalTeamId = m_originalTeamId
            }.Send();
        }
        else
        {
            new MessageUserSet(CallbackUserSet, CallbackError)
            {
                Nickname = m_nickname,
                OriginalTeamId = m_originalTeamId
            }.Send();
        }
    }

    private bool CallbackSignUp(Message in_msg)
    {
        LoadingManager.Instance.DestroyObj();
        // ローカルへのユーザーIDの保存
        NetworkManager.Instance.SaveUserId((in_msg as MessageUserSignUp).UserId);
        // The top scene logs the new user in and sends an unfinished tutorial on to its step.
        Singleton<GameStateManager>.Instance.LoadLevelAndEffect(GameScene.Top.GetLabel());
        return true;
    }

    private bool CallbackUserSet(Message in_msg)
    {
        LoadingManager.Instance.DestroyObj();
        // Only the two edited values are taken over; the points held on the client are not in the
        // reply's JSON.
        UserData changed = (in_msg as MessageUserSet).User;
        UserData user = Singleton<GameStateManager>.Instance.User.Value;
        user.nickname = changed.nickname;
        user.original_team_id = changed.original_team_id;
        Singleton<GameStateManager>.Instance.GotoScene(Singleton<GameStateManager>.Instance.PrevScene);
        return true;
    }

    private bool CallbackError(Message in_msg, ErrorType in_errorType, StatusCode in_statusCode)
    {
        // The form stays as it was, so the user can correct it and press the button again.
        m_isSending = false;
        LoadingManager.Instance.DestroyForceObj();
        return false;
    }

    /// <summary>
    /// 戻るボタン : 変更をやめて元のシーンに戻る
    /// </summary>
    public void Back()
    {
        Singleton<GameStateManager>.Instance.GotoScene(Singleton<GameStateManager>.Instance.PrevScene);
    }

    ///////////////////////////////
    /// 香港版：データ引き継ぎ機能
    //////////////////////////////
    /// <summary>
    /// データ引き継ぎボタンが押された : 引き継ぎ ID とパスワードの入力画面を開く
    /// </summary>
    public void OnClickTransferButton()
    {
        Instantiate(m_inputPwAndIdPrefab);
    }
}
