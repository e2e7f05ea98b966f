/*
 * Fills a player detail panel. Init sizes the background and tap area, places the light sprite,
 * and works out which player data and which team logo to show. It then hands that data to the
 * name, status, play-style and personal-skill groups and waits for CT_ModelManager.CheckModelData
 * before building the 3D model. CreatePlayer chooses a home or away uniform from the match type,
 * which for quests and special matches comes from master data, poses the model, and keeps it as
 * the only model in m_playerModel until Reset or OnDestroy destroys it. IsCreateEnd reads true
 * only once Init has run to its end, so callers can poll it.
 */
using UnityEngine;
using System.Collections;
using DataBase;

public class PlayerDetail : MonoBehaviour
{
    [HeaderAttribute("---選手詳細用の背景")]
    [SerializeField] private UISprite MainBackground;
    [HeaderAttribute("---表示位置")]
    [SerializeField] private Transform PlayerPosition;
    [SerializeField]
    [HeaderAttribute("---ロゴ")]
    private UISprite LogoIcon;
    [SerializeField]
    [HeaderAttribute("---3Dモデル表示領域")]
    private UIViewport ViewPort;
    [SerializeField]
    private UISprite light;
    [SerializeField]
    [HeaderAttribute("---選手の名前関連の表示系")]
    private PlayerDetailNameGroup NameGroup;
    [HeaderAttribute("---ステータス関連の表示系")]
    [SerializeField] private PlayerDetailStatusGroup ParamGroup;

    [HeaderAttribute("---チームスキル表示用")]
    [SerializeField] private PlayerDetailPlayStyleGroup PlayStyleGroup;
    [SerializeField]
    [HeaderAttribute("---選手のスキル表示用")]
    private PlayerDetailPersonalSkillGroup PersonalSkillGroup;
    [SerializeField]
    private Camera ModelViewCamera;

    private Network.UserPlayerData m_drawUserPlayerData;
    private PlayerData m_drawPlayerData;
    private GameObject m_playerModel;
    private bool m_isCreateEnd;
    private bool mIsOppUniformHome = false;
    private bool mIsOwnUniformHome = true;

    /// <summary>
    /// Write-only: it moves the light sprite vertically and keeps its current x and z.
    /// </summary>
    public float LightSpritePosY
    {
        set
        {
            Vector3 pos = light.transform.localPosition;
            pos.Set(pos.x, value, pos.z);
            light.transform.localPosition = pos;
        }
    }

    public bool IsCreateEnd
    {
        get { return m_isCreateEnd; }
    }

    public bool NewIconActive
    {
        get { return NameGroup.NewIconActive; }
        set { NameGroup.NewIconActive = value; }
    }
    private void OnDestroy()
    {
        Reset();
    }

    /// <summary>
    /// Does nothing when no model exists, so both OnDestroy and CreatePlayer can call the same
    /// cleanup.
    /// </summary>
    public void Reset()
    {
        if (m_playerModel != null)
        {
            Destroy(m_playerModel);
            m_playerModel = null;
        }
    }

    /// <summary>
    /// Does nothing unless the background has a Box01_Bg child and the UIRoot above this panel
    /// carries a UIPanel.
    /// </summary>
    private void SetLightPos(GameObject in_bgObj)
    {
        var box01bg = in_bgObj.transform.FindChild("Box01_Bg");
        if(box01bg != null)
        {
            var spriteBox01 = box01bg.GetComponent<UISprite>();
            var mainpanel = base.gameObject.GetComponentInParent<UIRoot>().GetComponent<UIPanel>();
            if (mainpanel != null)
            {
                // Y軸が真ん中が原点となっているので、y >= 0になる
                var mainPanelY = mainpanel.GetViewSize().y / 2.0f;
                // Sprite height is an int, so the halving truncates. With a view height of 720 and
                // a sprite height of 460, mainPanelY is 360 and panelTopPosY is 130, which gives a
                // light y of -230. The result is always minus half the sprite height, whatever the
                // view size.
                var panelTopPosY = mainPanelY - (spriteBox01.height / 2);

                LightSpritePosY = -mainPanelY + panelTopPosY;
            }
        }
    }

    public IEnumerator Init(
        int in_uiPanelViewWidth,
        PlayerData in_playerData,
        Network.UserPlayerData in_userPlayerData,
        bool in_isDrawOriginalTeam,
        bool in_isUser = true,
        int in_ownerOriginalTeamId = 0)
    {
        // Cleared first so that a caller polling IsCreateEnd sees false for the whole run,
        // including when Init is called again.
        m_isCreateEnd = false;
        ViewPort.sourceCamera = Camera.main;
        // Only the width follows the panel; the height is fixed at 460.
        MainBackground.SetDimensions(in_uiPanelViewWidth, 460); //　背景横幅が違うためUIのサイズ取得して代入

        // Every child takes the parent's layer, so the panel draws on the same layer as the object
        // it is placed under.
        TeamUtility.ChangeLayersChildlen(base.gameObject, LayerMask.LayerToName(base.transform.parent.gameObject.layer));

        UIPanel mainPanel = GetComponentInParent<UIPanel>();

        if (mainPanel != null)
        {
            UIWidget tapArea = GetComponent<UIWidget>();
            if (tapArea != null)
            {
                tapArea.SetDimensions((int)mainPanel.width, (int)mainPanel.height); //　背景横幅が違うためUIのサイズ取得して代入
            }
        }

        // Outside Training the light is placed against SceneBgPanel, or else SceneBackground. If
        // neither object exists the light stays where it is. The log at the end runs whenever
        // SceneBgPanel is missing, even when SceneBackground is found.
        if (Singleton<GameStateManager>.Instance.Scene != GameScene.Training)
        {
            var go = GameObject.Find("SceneBgPanel");
            if (go != null)
            {
                SetLightPos(go);
            }
            else
            {
                go = GameObject.Find("SceneBackground");
                if (go != null)
                {
                    SetLightPos(go);
                }
                Debug.Log("<color=cyan> Not Find SceneBgPanel</color>");
            }
        }
        else // Trainingでは別のやり方を使う
        {
            var panel = Singleton<GrandMenuManager>.Instance.GetComponent<UIPanel>();
            if (panel != null)
            {
                var viewY = panel.GetViewSize().y / 2f;
                // With a view height of 720, viewY becomes 360 and then -360 + 100 = -260.
                viewY = -viewY + 100f; // 100=背景の余規模検証に伴い固定値60から100に
                LightSpritePosY = viewY;
            }
        }

        // reference
        if (in_userPlayerData != null)
        {
            // A new instance filled by CopyFrom is kept instead of the caller's object.
            m_drawUserPlayerData = new Network.UserPlayerData();
            m_drawUserPlayerData.CopyFrom(in_userPlayerData);
        }

        // When user data is given, in_playerData is ignored and the master record is looked up by
        // the user data's player_id. On the first call at least one of the two arguments must be
        // non-null, because player_id is read right below.
        if (in_userPlayerData != null)
        {
            m_drawPlayerData = Players.Get(m_drawUserPlayerData.player_id);
        }
        else if (in_playerData != null)
        {
            m_drawPlayerData = in_playerData;
        }

        int playerId = m_drawPlayerData.player_id;

        int affiliationTeamNo = 0;

        // A non-zero owner team id always wins. Otherwise the player's own original team is used,
        // unless the original team is requested, in which case the team of the user or of the
        // opponent is used.
        if (in_ownerOriginalTeamId == 0)
        {
            if (in_isDrawOriginalTeam == false)
            {
                affiliationTeamNo = m_drawPlayerData.original_team_id;
            }
            else if (in_isUser)
            {
                affiliationTeamNo = Singleton<GameStateManager>.Instance.User.Value.original_team_id;
            }
            else
            {
                affiliationTeamNo = Singleton<GameStateManager>.Instance.OpponentUser.original_team_id;
            }
        }
        else
        {
            affiliationTeamNo = in_ownerOriginalTeamId;
        }

        // The "000" format pads to three digits, so team 7 gives "logo_256_007".
        LogoIcon.spriteName = "logo_256_" + affiliationTeamNo.ToString("000");
        NameGroup.Setup(m_drawPlayerData, m_drawUserPlayerData);

        if (m_drawUserPlayerData != null)
        {
            // The team-scene flag and the user's team data are passed only in the Team scene; in
            // other scenes the team argument is null.
            ParamGroup.Setup(m_drawPlayerData, m_drawUserPlayerData, Singleton<GameStateManager>.Instance.Scene == GameScene.Team,
                Singleton<GameStateManager>.Instance.Scene == GameScene.Team ? TeamUtility._UserTeamData : null);
        }
        else
        {
            ParamGroup.Setup(m_drawPlayerData);
        }
        // チームスキル
        if (PlayStyleGroup.gameObject.activeSelf)
        {
            PlayStyleGroup.Setup(m_drawPlayerData, in_isUser);
        }
        PersonalSkillGroup.Setup(m_drawPlayerData, m_drawUserPlayerData);

        // The model is generated only after CheckModelData finishes for this player and team.
        yield return StartCoroutine(CT_ModelManager.Instance.CheckModelData(playerId, affiliationTeamNo));

        CreatePlayer(
            playerId,
            affiliationTeamNo,
            m_drawPlayerData.uniform_number,
            in_isUser);

        // If the coroutine is stopped before this point, the flag stays false.
        m_isCreateEnd = true;
    }

    // プレイヤーの種類を生成させる
    private void CreatePlayer(int in_playerId, int in_originalTeamId, int in_jerseyNumber, bool in_isUser = true)
    {
        GameObject player = null;

        // The flags are recomputed from the match type on every call, so the uniform choice is
        // never carried over from an earlier Init.
        SetHomeAndAway();

        bool isHomeUni = true;
        if (in_isUser)
        {
            isHomeUni = mIsOwnUniformHome;
        }
        else
        {
            isHomeUni = mIsOppUniformHome;
        }

        player = CT_ModelManager.Generate(in_playerId, in_originalTeamId, in_jerseyNumber, isHomeUni);
        CT_ModelManager.AttachBallOnHand(player, true, 0, -170, 120);

        //カメラの位置を調整
        ModelViewCamera.transform.localPosition = new Vector3(85, 205, -539);
        ModelViewCamera.transform.localEulerAngles = new Vector3(3, -12, 0);

        // Every child of the model is moved to the layer named Model.
        TeamUtility.ChangeLayersChildlen(player, "Model");

        //変身全員集合対応用
        player.name = "player";

        float blendTime = float.NegativeInfinity; // 初回はブレンドさせない

        // The animation is driven on the first child, so the generated model needs at least one
        // child.
        Transform subModel = player.transform.GetChild(0);
        AnimationControll.ChangeAnim(
            subModel.gameObject,
            "pose_01",
            blendTime,
            -1, //ループ
            ANI_PLAY_MODE.PLAY);

        // Assigning a parent keeps the world transform, so the local position, rotation and scale
        // must be set after reparenting to take effect relative to PlayerPosition.
        player.transform.parent = PlayerPosition;
        player.transform.localPosition = new Vector3(0, 0, 0);
        player.transform.localEulerAngles = new Vector3(0, -160, 0);
        player.transform.localScale = new Vector3(200, 200, 200);
        // The shadow is looked up by this exact nested path and hidden only if it is found.
        Transform shadow = player.transform.FindChild("PlayerBaseRoot(Clone)(Clone)/shadow(Clone)");
        if (shadow != null)
        {
            shadow.gameObject.SetActive(false);
        }


        // The previous model is destroyed only after the new one is built and parented.
        if (m_playerModel != null)
        {
            Destroy(m_playerModel);
            m_playerModel = null;
        }

        m_playerModel = player;
        m_playerModel.SetActive(true);
    }
    /// <summary>特別なクエストかどうかを判定する</summary>
    private bool IsSpecialQuest()
    {
        //　クエストではない
        bool isSP = false;

        if (Singleton<GameStateManager>.Instance.QuestId != 0)
        {
            isSP = false;
        }

        if (Singleton<GameStateManager>.Instance.SpecialQuestId != 0)
        {
            isSP = true;
        }

        // Returns true exactly when SpecialQuestId is non-zero; QuestId has no effect on the
        // result.
        return isSP;
    }

    /// <summary>
    /// ホームとアウェイの設定をする。
    /// ホームとアウェイの案件はクエスト、大会以外ない。
    /// </summary>
    private void SetupUniformHomeAndAway()
    {
        int uniform_home_and_away_flg = 2;
        // The match type is checked first. After it, a non-zero SpecialQuestId takes precedence
        // over QuestId. Each branch reads uniform_home_and_away_flg from its own master table.
        if (TeamUtility._MatchType == GameDecisions.StateTypes.MatchType.SpecialMatch)
        {
            // 大会詳細かトーナメント詳細で設定した値が適応される。
            uniform_home_and_away_flg = SpecialMatches.Get(Singleton<GameStateManager>.Instance.SpecialMatchId).uniform_home_and_away_flg;
        }
        else if (IsSpecialQuest())
        {
            uniform_home_and_away_flg = SpecialQuests.Get(Singleton<GameStateManager>.Instance.SpecialQuestId).uniform_home_and_away_flg;
        }
        else
        {
            uniform_home_and_away_flg = Quests.Get(Singleton<GameStateManager>.Instance.QuestId).uniform_home_and_away_flg;
        }


        // A value outside 1 to 4 leaves both flags as SetHomeAndAway set them, so the own team
        // stays home and the opponent stays away.
        switch (uniform_home_and_away_flg)
        {
            case 1:
                // 値が上から
                // 自チーム　＞　アウェイ
                // 対戦チーム　＞　ホーム
                mIsOwnUniformHome = false;
                mIsOppUniformHome = true;
                break;

            case 2:
                // 自チーム　＞　ホーム
                // 対戦チーム　＞　アウェイ
                mIsOwnUniformHome = true;
                mIsOppUniformHome = false;
                break;

            case 3:
                // 自チーム　＞　ホーム
                // 対戦チーム　＞　ホーム
                mIsOwnUniformHome = true;
                mIsOppUniformHome = true;
                break;

            case 4:
                // 自チーム　＞　アウェイ
                // 対戦チーム　＞　アウェイ
                mIsOwnUniformHome = false;
                mIsOppUniformHome = false;
                break;
        }
    }
    private void SetHomeAndAway()
    {
        //　デフォルトは自チームがホーム、対戦チームがアウェイ
        mIsOwnUniformHome = true;
        mIsOppUniformHome = false;

        // Championship and any type not listed keep the default. FriendlyMatch swaps the two.
        // Quest and SpecialMatch take the flags from master data.
        switch (TeamUtility._MatchType)
        {
            case GameDecisions.StateTypes.MatchType.Championship:
                break;

            case GameDecisions.StateTypes.MatchType.FriendlyMatch:
                mIsOwnUniformHome = false;
                mIsOppUniformHome = true;
                break;

            case GameDecisions.StateTypes.MatchType.Quest:
            case GameDecisions.StateTypes.MatchType.SpecialMatch:
                //　クエスト、大会のユニフォームのホーム、アウェイ設定を行う
                SetupUniformHomeAndAway();
                break;
        }
    }
}
