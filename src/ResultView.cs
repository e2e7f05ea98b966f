/*
 * Drives the match result screen. Setup fills the team panels and player rows from ResultData,
 * then either plays the win or lose intro animation or jumps to its end, and OnEffectCompleted
 * hands off to a quest reward callback or to level-up popups. The tween group numbers on the
 * effect's tweens select which animations run: SetupTween moves the matching win or lose tweens
 * into group 0, and playing group 0 and then closeId runs the sequence. Level-up checking is a
 * chain: a team popup, when the user's level changed, closes into the player check, and each
 * player popup's close calls PlayerLevelUp again for the next changed member.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ResultItem;
using Popups;
using DataBase;

public class ResultView : MonoBehaviour
{
    /// <summary>
    /// Tween group ids: 1 plays only on a win, 2 only on a loss, 10 is the closing group, and 20
    /// joins the closing group only on a loss.
    /// </summary>
    private const int winGroupId = 1;
    private const int loseGroupId = 2;
    private const int closeId = 10;
    private const int loseCoverCloseId = 20;

    [SerializeField]
    [Header("スタッツ表示用")]
    private StatsWindow m_statsWindow;
    [Header("スタッツ表示部分に追加するプレハブ")]
    public GameObject m_PlayerItemPrefab;

    [Header("スクロールビュー")]
    public UIGrid m_grid;
    public UIScrollView m_scroll;

    [Header("スクロールビューのヘッダ")]
    public PlayerResultInfo m_headerItem;

    [SerializeField]
    [Header("チーム(ユーザー)レベルアップ用")]
    private TeamLevelUpPopup m_teamLvUpPopPrefab;
    private TeamLevelUpPopup m_teamLvUpPopupObj;

    [SerializeField]
    [Header("選手レベルアップ用")]
    private PlayerLevelUpPopup m_playerLvUpPopPrefab;
    private PlayerLevelUpPopup m_playerLvUpPopObj;

    [SerializeField]
    private GameObject m_levelupPopupParentPanel;    // レベルアップポップアップ表示用.
    [SerializeField]
    private UIPlayTween effect;

    [SerializeField]
    private UITexture ownLogo;
    [SerializeField]
    private UITexture oppLogo;

    private List<PlayerResultInfo> m_playerItemList;

    // チェック系データ
    private static bool m_isLevelUpCheck = false;                  // skipしていても、ポップアップ出した場合のチェック用.
    /// <summary>
    /// Ids of players whose level-up popup has already been opened; PlayerLevelUp skips them and
    /// clears the list only once every member has been shown.
    /// </summary>
    private List<int> playerLvUpCntList = new List<int>();  // userAPIをコール後、アイテムリスト生成にて、プレイヤーのレベルアップ判定。
    /// <summary>
    /// Both arrays come from SearchPlayerId over the same team, previous and current data
    /// respectively, and PlayerLevelUp pairs them by index.
    /// </summary>
    private Network.UserPlayerData[] beforeMember;                   // メンバー編成データ(緊急部分)。
    private Network.UserPlayerData[] afterMember;

    private static System.Action agt;

    // 内部用プロパティ
    public StatsWindow _StatsWindow
    {
        get
        {
            return m_statsWindow;
        }
    }
    public UIPlayTween m_effect
    {
        get
        {
            return effect;
        }
    }
    public System.Action effectCallback { get; set; }
    /// <summary>
    /// Static, so its value outlives this view; while it is true LevelUpCheck does nothing, and it
    /// also suppresses the jingle on the first player popup.
    /// </summary>
    public static bool IsLevelUpCheck { get { return m_isLevelUpCheck; } set { m_isLevelUpCheck = value; } }
    public static bool IsStatsDraw { get; set; }

    void Start()
    {
        // 終了時の演出の前に、BGMを止める
        SoundManager.Instance.StopBgm();
    }

    public void Setup(ResultData data)
    {
        // Resets the stats-window flag that PopuOpenCheck and ClosePopup read.
        IsStatsDraw = false;

        // A win needs a strictly higher total, so a tie plays the loss jingle and the loss tweens.
        bool isWin = data.owner_scores.Sum() > data.opponent_scores.Sum();

        // サブパネルのレイヤー変更.
        TeamUtility.ChangeLayersChildlen(this.gameObject, LayerMask.LayerToName(this.gameObject.layer));

        // Inactive children are included, so every ResultItemBase, such as each TeamItem, receives
        // the data even if hidden.
        ResultItemBase[] items = this.GetComponentsInChildren<ResultItemBase>(true);
        foreach (ResultItemBase item in items)
        {
            item.Setup(data);
        }

        // The header sits at index 0, so player rows are entries 1 to n; RepositionScrollView
        // relies on this when it counts rows.
        m_playerItemList = new List<PlayerResultInfo>();
        m_playerItemList.Add(m_headerItem);

        for (int i = 0; i < data.player_item_datas.Length; i++)
        {
            AddPlayerItem(data.player_item_datas[i], i);
        }

        RepositionScrollView();

        // Outside a match the intro is skipped: setting closeId first makes OnEffectCompleted
        // bypass its group 0 stage and go straight to the hand-off.
        if (!Singleton<GameStateManager>.Instance.IsInMatch)
        {
            // クエストへ直接，もしくは試合へ戻った(PbPからResult)時
            // すでに試合動画を見ているため飛ばす
            effect.tweenGroup = closeId;
            OnEffectCompleted();
            return;
        }

        SoundManager.Instance.PlayJingle((isWin ? "205_match_win" : "206_match_loss"));
        // Clearing IsInMatch means a later visit to this screen takes the skip path above.
        Singleton<GameStateManager>.Instance.IsInMatch = false;

        SetupTween(isWin);
    }

    /// <summary>
    /// With the fade sprite's alpha set to 0, Waitvisualization waits one frame before playing, and
    /// group 0 makes OnEffectCompleted and OnSkipEffet treat the intro as running.
    /// </summary>
    public void SetupWinTween()
    {
        Singleton<FadeManager>.Instance.mFadeSprite.alpha = 0.0f;
        effect.tweenGroup = 0;

        SetupTween(true);
    }

    public void SetupLoseTween()
    {
        Singleton<FadeManager>.Instance.mFadeSprite.alpha = 0.0f;
        effect.tweenGroup = 0;

        SetupTween(false);
    }

    /// <summary>
    /// Logos load only when both the user and the opponent are known; otherwise the textures are
    /// left unchanged.
    /// </summary>
    public void SetupTween(bool _isWin)
    {
        if (Singleton<GameStateManager>.Instance.User.Value != null && Singleton<GameStateManager>.Instance.OpponentUser != null)
        {
            StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(Singleton<GameStateManager>.Instance.User.Value.original_team_id, 256, delegate(Texture2D tex)
            {
                ownLogo.mainTexture = tex;
            }));

            StartCoroutine(Singleton<CacheManager>.Instance.TeamLogo.LoadLogo(Singleton<GameStateManager>.Instance.OpponentUser.original_team_id, 256, delegate(Texture2D tex)
            {
                oppLogo.mainTexture = tex;
            }));
        }


        // Every tween starts disabled. Tweens already in group 0 are left only disabled, and all
        // others are reset to their start first.
        UITweener[] tweens = effect.GetComponentsInChildren<UITweener>(true);

        // tweenが始まる前にアニメーションが無効になるように
        foreach (var t in tweens)
        {
            t.enabled = false;

            if (t.tweenGroup != 0)
            {
                t.ResetToBeginning();

                // Group 10 always stays closing, and group 20 becomes 10 on a loss. The others are
                // hidden with widget alpha 0, and group 1 on a win or group 2 on a loss is moved
                // to 0. For example, a win sends group 1 to 0, keeps group 2 hidden, and leaves
                // group 20 hidden as 20.
                if ((t.tweenGroup == loseCoverCloseId && !_isWin) || (t.tweenGroup == closeId))
                {
                    t.tweenGroup = closeId;
                }
                else
                {
                    if ((t.tweenGroup == winGroupId && _isWin) || (t.tweenGroup == loseGroupId && !_isWin))
                        t.tweenGroup = 0;

                    t.enabled = false;
                    UIWidget widget = t.GetComponent<UIWidget>();
                    if (widget != null) widget.alpha = 0;
                }
            }
        }

        // Starts the effect forward, after one frame when the fade is already clear.
        StartCoroutine(Waitvisualization(delegate()
        {
            effect.Play(true);
        }));
    }

    /// <summary>
    /// Skipping is allowed only while the intro group 0 is current. Each group 0 tween has its
    /// finish callbacks cleared so they cannot fire, is sampled at its end state and is disabled;
    /// OnEffectCompleted then starts the closing stage.
    /// </summary>
    public void OnSkipEffet()
    {
        if (effect.tweenGroup != 0)
            return;

        // 現在のTween
        UITweener[] tweens = effect.GetComponentsInChildren<UITweener>(true);
        foreach (var t in tweens)
        {
            if (t.tweenGroup == 0)
            {
                t.onFinished.Clear();
                t.ResetToBeginning();
                t.Sample(1.0f, true);
                t.enabled = false;
            }
        }

        OnEffectCompleted();
    }

    /// <summary>
    /// Waits one frame only when the fade sprite is already transparent; otherwise it calls back at
    /// once.
    /// </summary>
    private IEnumerator Waitvisualization(System.Action _callback)
    {
        if (Singleton<FadeManager>.Instance.mFadeSprite.alpha <= 0.0f)
            yield return 0;

        if (_callback != null)
            _callback.Invoke();
    }

    /// <summary>
    /// Has two stages. With group 0 it switches to closeId, plays the closing tweens and returns.
    /// With any other group it hides the effect and continues to the quest callback or the level-up
    /// checks.
    /// </summary>
    public void OnEffectCompleted()
    {
        if (effect.tweenGroup == 0)
        {
            effect.tweenGroup = closeId;
            effect.Play(true);

            return;
        }

        effect.gameObject.SetActive(false);

        // クエストの場合=>リワードアニメーションを呼び出す
        if (Singleton<GameStateManager>.Instance.Scene == GameScene.Quest || Singleton<GameStateManager>.Instance.Scene == GameScene.SpecialMatch)
        {
            // In quest or special-match scenes the caller's callback runs; level-up checks happen
            // only outside those scenes, and only after the tutorial is finished.
            if (effectCallback != null) effectCallback.Invoke();
        }
        else if (Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            // レベルアップチェック
            LevelUpCheck();
        }

        // 2試合中の1試合目でのみこのチュートリアルをする
        if (Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3 && !Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            // Runs only on quarter number 3 while the tutorial is unfinished.
            Singleton<TutorialManager>.Instance.ShowMatchTutorial();
        }

        // The result BGM waits for sound effects and popups.
        StartCoroutine(PlayBGM());
    }

    private void AddPlayerItem(PlayerResultData data, int idx)
    {
        GameObject listItem = Instantiate(m_PlayerItemPrefab) as GameObject;

        // Parenting comes before Setup because PlayerResultInfo.Setup reads its parent's layer;
        // the 40 * idx offset is temporary until the grid repositions.
        listItem.transform.parent = m_grid.transform;

        // 大きさが1になるように。
        listItem.transform.localScale = Vector3.one;

        listItem.transform.localPosition = new Vector3(0, 40 * idx, 0);

        listItem.name = "PlayerItem" + idx.ToString();

        PlayerResultInfo prInfo = listItem.GetComponent<PlayerResultInfo>();
        // Even indices pass true, giving alternating row backgrounds.
        prInfo.Setup(data, idx % 2 == 0);

        m_playerItemList.Add(prInfo);
    }

    private void RepositionScrollView()
    {
        m_grid.Reposition();
        m_scroll.ResetPosition();

        //　ポジションアイテムを、ヘッダの下に持ってくる。
        if (m_playerItemList.Count - 1 <= 7)
        {
            // With seven or fewer player rows, for example 5 rows and a Count of 6, every row is
            // reset to the origin and the grid and scroll view are laid out again.
            for (int i = 1; i < m_playerItemList.Count; i++)
            {
                m_playerItemList[i].transform.localPosition = new Vector3(0f, 0f);
            }
            m_grid.Reposition();
            m_scroll.ResetPosition();
        }
    }

    // PlayByPlayボタン用
    public void ShowPlayByPlay()
    {
        // チュートリアル中は3試合の1試合目と2試合目でPbPボタンを押して終了しなくてはならない
        if (Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            // After a 0.5 second fade-out, the Android back callback is cleared and the scene
            // changes to PlayByPlay; during the tutorial the button does nothing.
            Singleton<FadeManager>.Instance.FadeOut(0.5f, delegate()
            {
                // 入力フラグON
                Singleton<GameStateManager>.Instance.CallBackAndroidKey = null;
                // PbPに戻る
                Singleton<GameStateManager>.Instance.GotoScene(GameScene.PlayByPlay);
            });
        }
    }

    // 次の試合ボタン用
    public void GotoNextGame()
    {
    }

    // ステータス表示ボタン用
    public void ShowStatus()
    {
        // チュートリアル中は表示しない
        if (Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            // The exp window is hidden and its colliders disabled while stats show; the
            // reverse-animation callback restores both and clears the flag.
            IsStatsDraw = true;

            ExpWindowAlpha(0f, false);

            m_statsWindow.Active = true;
            m_statsWindow.Open(delegate()
            {
                m_statsWindow.OnAnimReverse(delegate()
                {
                    IsStatsDraw = false;
                    ExpWindowAlpha(1f, true);

                    m_statsWindow.Active = false;
                });
            });
        }
    }

    // BGM再生
    private IEnumerator PlayBGM()
    {
        // Waits at least one frame, then waits every frame while a sound effect plays or a popup
        // is open, and then loops the result BGM.
        yield return 0;
        while (SoundManager.Instance.IsPlaySe || PopuOpenCheck())
        {
            yield return 0;
        }

        Debug.LogWarning("PlayEnd");
        SoundManager.Instance.PlayBgm("108_match_result", true);
        yield return true;
    }

    // ポップアップ開いてるか調査
    public bool PopuOpenCheck()
    {
        // A popup counts as open when stats are drawn or either level-up popup exists and reports
        // IsOpened.
        return IsStatsDraw || (m_teamLvUpPopupObj != null && m_teamLvUpPopupObj.IsOpened) || (m_playerLvUpPopObj != null && m_playerLvUpPopObj.IsOpened);
    }

    // Androidの [←] 触られたときに呼ばれる
    public void ClosePopup()
    {
        // The back key closes the stats first, then an open team popup, then an open player popup.
        // A team popup that exists but is closed falls through to the player popup check.
        if (IsStatsDraw)
        {
            _StatsWindow.OnAnimReverse(delegate()
            {
                IsStatsDraw = false;
                ExpWindowAlpha(1f, true);

                m_statsWindow.Active = false;
            });
        }
        else if (m_teamLvUpPopupObj != null)
        {
            if (m_teamLvUpPopupObj.IsOpened)
            {
                TeamLevelupClose();
            }
            else if (m_playerLvUpPopObj != null && m_playerLvUpPopObj.IsOpened)
            {
                UserPlayerLevelupClose();
            }
        }
        else if (m_playerLvUpPopObj != null && m_playerLvUpPopObj.IsOpened)
        {
            UserPlayerLevelupClose();
        }
    }

    /// <summary>
    /// チーム、プレイヤーレベルアップチェックのコールバック処理で使用されます。
    /// </summary>
    public void LevelUpCheck()
    {
        // Works on copies of the previous and current user data, so the popup receives fixed
        // snapshots; any change in level, not just an increase, opens the team popup.
        if (IsLevelUpCheck) return;

        Network.UserData beforeObj = new Network.UserData();
        beforeObj.CopyFrom(Singleton<GameStateManager>.Instance.User.PrevValue);

        Network.UserData afterObj = new Network.UserData();
        afterObj.CopyFrom(Singleton<GameStateManager>.Instance.User.Value);

        // レベルが上がっている場合はポップアップ表示処理。
        if (beforeObj.level != afterObj.level)
        {
            // ポップアップ新規作成.
            if (m_teamLvUpPopupObj == null)
            {
                // ポップアップ.
                m_teamLvUpPopupObj = Instantiate(m_teamLvUpPopPrefab) as TeamLevelUpPopup;
                // The team popup is created once and reused, placed at the panel's origin at unit
                // scale, and its "White Shadow" child is anchored to the enclosing UIRoot's
                // object.
                m_teamLvUpPopupObj.transform.parent = m_levelupPopupParentPanel.transform;
                m_teamLvUpPopupObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                m_teamLvUpPopupObj.transform.localScale = new Vector3(1f, 1f, 1f);

                // テクスチャ系調整処理.
                UIRoot layer = m_levelupPopupParentPanel.GetComponentInParent<UIRoot>();
                UISprite shadow = m_teamLvUpPopupObj.transform.FindChild("White Shadow").GetComponent<UISprite>();
                UIRect rect = shadow.GetComponent<UIRect>();
                rect.SetAnchor(layer.gameObject);
            }

            // サブパネルのレイヤー変更.
            TeamUtility.ChangeLayersChildlen(m_teamLvUpPopupObj.transform.parent.gameObject, LayerMask.LayerToName(m_teamLvUpPopupObj.transform.parent.parent.gameObject.layer));

            // Set before opening, so the first player popup later plays no jingle.
            IsLevelUpCheck = true;
            ExpWindowAlpha(0f, false);

            // On close the popup is destroyed and cleared, and the player level-up chain starts.
            m_teamLvUpPopupObj.OnClose += (isPositive) =>
            {
                Destroy(m_teamLvUpPopupObj);
                m_teamLvUpPopupObj = null;

                UserPlayerLevelUpCheck();
            };

            // Once the popup is open, afterObj is passed to User.UpdateData.
            m_teamLvUpPopupObj.Open(beforeObj, afterObj, true);
            Singleton<GameStateManager>.Instance.User.UpdateData(afterObj);
        }
        else
        {
            // With no team level change, the exp window is hidden and the player check starts at
            // once.
            ExpWindowAlpha(0f, false);
            UserPlayerLevelUpCheck();
        }
    }

    // ボタン用のチームレベルアップ終了説
    public void TeamLevelupClose()
    {
        // Both close helpers dereference their popup, so it must exist; ClosePopup checks this
        // before calling.
        if (m_teamLvUpPopupObj.IsOpened)
        {
            m_teamLvUpPopupObj.Close();
        }
    }

    // ボタン用のプレイヤーレベルアップ終了説
    public void UserPlayerLevelupClose()
    {
        if (m_playerLvUpPopObj.IsOpened)
        {
            m_playerLvUpPopObj.Close();
        }
    }

    // プレイヤーのレベルアップチェック
    public void UserPlayerLevelUpCheck()
    {
        // Compares the members of the first user team between the previous and current player
        // data.
        beforeMember = SearchPlayerId(Singleton<GameStateManager>.Instance.UserTeams.Value[0], true);
        afterMember = SearchPlayerId(Singleton<GameStateManager>.Instance.UserTeams.Value[0], false);

        PlayerLevelUp();
    }

    // ポップアップを次に進めるようにしたり
    public void NextCheck(bool isPositive)
    {
        // Unsubscribing first keeps one handler per opening, because PlayerLevelUp subscribes
        // again whenever it opens another popup.
        m_playerLvUpPopObj.OnClose -= NextCheck;

        PlayerLevelUp();
    }

    public void ExpWindowAlpha(float in_alpha, bool in_isEnable)
    {
        GameObject expWindow = transform.FindChild("ExpWindow").gameObject;
        UIWidget[] expWindowWidgets = expWindow.GetComponentsInChildren<UIWidget>();
        // 透明度 1が表示.
        foreach (UIWidget widgets in expWindowWidgets)
            widgets.alpha = in_alpha;

        BoxCollider[] expWindowBoxColliders = expWindow.GetComponentsInChildren<BoxCollider>();
        // useCollider False触らない.
        foreach (BoxCollider boxColliders in expWindowBoxColliders)
            boxColliders.enabled = in_isEnable;
    }

    // プレイヤーのレベルアップ部分
    public void PlayerLevelUp()
    {
        // Scans members in order, opens a popup for the first not-yet-shown member whose level
        // changed, and returns. Each close calls it again, so if members B and C levelled, B
        // shows, then C, then the scan finds none and restores the exp window.
        bool create = false;

        for (int i = 0; i < afterMember.Length; i++)
        {
            Network.UserPlayerData after = afterMember[i];
            Network.UserPlayerData before = beforeMember[i];

            if (!playerLvUpCntList.Contains(after.user_player_id))
            {
                if (after.level != before.level)
                {
                    if (m_playerLvUpPopObj == null)
                    {
                        // ポップアップ.
                        m_playerLvUpPopObj = Instantiate(m_playerLvUpPopPrefab) as PlayerLevelUpPopup;
                        m_playerLvUpPopObj.transform.parent = m_levelupPopupParentPanel.transform;
                        m_playerLvUpPopObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                        m_playerLvUpPopObj.transform.localScale = new Vector3(1f, 1f, 1f);

                        // サブパネルのレイヤー変更.
                        TeamUtility.ChangeLayersChildlen(m_playerLvUpPopObj.transform.parent.gameObject, LayerMask.LayerToName(m_playerLvUpPopObj.transform.parent.parent.gameObject.layer));
                        m_playerLvUpPopObj.TitleType = PlayerPopupTitle.LevelUp;
                    }

                    // The id is recorded before opening, so the next scan moves past this member.
                    m_playerLvUpPopObj.OnClose += NextCheck;
                    playerLvUpCntList.Add(after.user_player_id);
                    // playJingle is true only for the first player popup when no team popup came before
                    // it.
                    var playJingle = !IsLevelUpCheck && playerLvUpCntList.Count == 1;
                    m_playerLvUpPopObj.Open(before, after, playJingle);

                    // create is local and starts false on every call, and only one popup opens per
                    // call, so the viewport camera and shadow anchor are set on each opening.
                    if (!create)
                    {
                        //　タイミング合わせこれが無駄にある仕様.
                        UIViewport viewPort = m_playerLvUpPopObj.GetComponentInChildren<UIViewport>();
                        viewPort.sourceCamera = this.gameObject.GetComponentInChildren<Camera>();

                        // テクスチャ系調整処理.
                        UIRoot layer = m_levelupPopupParentPanel.GetComponentInParent<UIRoot>();
                        UISprite shadow = m_playerLvUpPopObj.transform.FindChild("White Shadow").GetComponent<UISprite>();
                        UIRect rect = shadow.GetComponent<UIRect>();
                        rect.SetAnchor(layer.gameObject);

                        create = true;
                    }

                    IsLevelUpCheck = true;
                    return;
                }
            }
        }

        // The list is cleared only when every member was shown; for example with 3 members and 2
        // shown it keeps both ids.
        if (playerLvUpCntList.Count == afterMember.Length)
        {
            playerLvUpCntList.Clear();
        }

        // No popup remains, so the exp window becomes visible and touchable again.
        ExpWindowAlpha(1f, true);
    }

    //　メンバー編成(緊急部分)取得.
    public Network.UserPlayerData[] SearchPlayerId(Network.UserTeamData in_teamData, bool in_isPrevData)
    {
        // プレイヤーデータ一覧.
        Network.UserPlayerData[] userPlayerData = (!in_isPrevData) ? Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray() : Singleton<GameStateManager>.Instance.UserPlayers.PrevValue.ToArray();
        // 編成ID一覧.
        int[] teamMemberId = TeamUtility.GetTeamMemberArray(in_teamData, UserTeamCategory.All);

        // Builds the member list in team order from the previous or current player snapshot,
        // skipping ids that CheckPlayerId reports as -1. The two arrays line up by index only when
        // both snapshots contain the same members.
        List<Network.UserPlayerData> arryList = new List<Network.UserPlayerData>();

        // 編集編成ID存在させてもう一方のプレイヤーデータと編成IDのindexが一緒かどうかチェック。
        for (int i = 0; i < teamMemberId.Length; i++)
        {
            int index = TeamUtility.CheckPlayerId(teamMemberId[i], userPlayerData);

            if (index != -1)
            {
                arryList.Add(userPlayerData[index]);
            }
        }

        return arryList.ToArray();
    }
}
