/*
 * Drives a team-organization screen in a Unity scene: touch input drags player models and list
 * entries, a popup confirms a swap, and a player-detail sub-window opens on long press. `_Update`
 * must be called every frame from outside, because `Update` is empty. It turns first-touch input
 * into a drag of a model, a tap that opens the simple-status panel, or a 1.5-second hold that
 * opens the detail view. A drop on another player or list item opens `PopUpGroup`. `OnClickOk`
 * then rewrites the member order in `TeamUtility` and starts `SwapModel` to reposition or create
 * models. Most shared state lives in `TeamUtility` statics, `m_teamPlayerSetting` and a set of
 * drag flags, which must be reset in the right order for the next touch to work.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataBase;
using Network;
using Random = UnityEngine.Random;

/// <summary>
/// Abstract base for the team screens: derived classes supply Init, Kill, SetupPlayer,
/// SetUpPlayerData and ChangeStamenOrBench, and call _Update each frame to get touch handling.
/// </summary>
public abstract class TeamOrganizationBase : MonoBehaviour
{
    // タップアップしたら登場するサブウィンドウのコールバック
    public PlayerDetailDraw CallBackPlayerDetailDraw;

    // リストリセットする
    public Action ListReset;

    // ステップを変更する
    public Action<TeamScene.eTeamSceneStep> StepChange;

    //モデルアニメーションが終わった瞬間に退避しているモデルを元に戻す処理.
    [SerializeField]
    protected TeamPlayerSetting m_teamPlayerSetting = null;

    // プレイヤーモデルのオブジェクト.
    [SerializeField]
    protected GameObject m_PlayeObject;

    // プレイヤーのデータグループオブジェクト.
    [SerializeField]
    protected GameObject m_PlayerDataGroupObj;

    [SerializeField]
    protected UIPanel m_uiPanel;

    /// <summary>
    /// Supplied through SetListCreator; list clicks, list drags and every touch-end dereference it,
    /// so it must be set before input starts.
    /// </summary>
    protected CListPoolCreator m_saveListPoolCreator;

    // チーム編成画面に出るカメラ
    [SerializeField]
    private Camera MainCamera = null;

    // ポップアップのグループ
    [SerializeField]
    protected PopUpGroupAccess PopUpGroup = null;

    // 右上のボタン　保存、リセットなど
    [SerializeField]
    protected UIButton RightButton = null;

    // 各シーン共通のボタン、フッター
    [SerializeField]
    protected TeamButtonGroupAccess TeamButtonAccess = null;

    public TeamButtonGroupAccess _TeamButtonAccess
    {
        get { return TeamButtonAccess; }
    }

    // チームの名前、チームのパラメーター反映など
    [SerializeField]
    protected TeamNameAndScore TeamNameAndScoreAccess = null;

    // 選択するやつのグループオブジェクト
    [SerializeField]
    private GameObject CircleGroup = null;

    // 移動マーク
    [SerializeField]
    private UISprite CircleSpriteMove = null;

    // 入れ替えマーク
    [SerializeField]
    private UISprite CircleSpriteChange = null;

    // プレイヤー選択リストの親
    [SerializeField]
    protected GameObject PlayerScrollParent = null;

    // サブウィンドウ
    [SerializeField]
    private GameObject PlayerDetailsPrefab = null;

    // サブウィンドウ用
    protected GameObject m_playerDetailsObj = null;

    // 先発スタメン用のコート、controllerからいじる
    [SerializeField]
    protected UISprite CourtSprite = null;

    // シンプルステータス
    [SerializeField]
    protected SimpleStatusGroup _SimpleStatusGroup;

    // ドラック時の対象オブジェクト
    private GameObject m_hitObject = null;

    // ドラック時の被対象オブジェクト
    private GameObject m_hitObjectCheck = null;

    // マウスポジション
    private Vector3 m_pos;

    // ドラック時の初期位置
    private Vector3 m_defaultPos;

    // 走っているかどうか
    protected bool m_isRun = false;

    // ドラックしているかどうか
    protected bool m_isDragModeOn = false;

    // モデルモードかどうか
    private bool m_isModelDrag = false;

    // 選択プレイヤーのIndex
    protected int m_playerIndex = 0;

    // 同プレイヤークリック判定
    protected bool m_isPress = false;

    // 同プレイヤークリック判定用時間カウント
    protected float m_pressCount = 0;

    // リストで値をとったときのチームオブジェクトの値
    protected int m_selectListIndex = 0;

    // ドラックをやめているかどうか
    protected bool m_isDragStop = false;

    // チュートリアル用ユーザープレイヤーID
    protected int m_tutorialUserPlayerId = 0;

    // チュートリアルポジション
    public static PositionId m_tutorialPositionId = 0;

    // チーム編成のすべての値を持つ
    public TeamPlayerSetting TeamPlayerSetting { get { return m_teamPlayerSetting; } }

    // ユーザーかどうか
    protected bool m_isUserFlg = true;

    // ユーザーかどうか
    protected bool m_isUser
    {
        // The setter mirrors the flag into TeamUtility.IsUserTeam so helpers there know whether
        // the own or the partner team is shown.
        get { return m_isUserFlg; }
        set {
            m_isUserFlg = value;
            TeamUtility.IsUserTeam = value;
        }
    }

    // ユーザーを表示しているかどうか
    public bool IsUser { get { return m_isUserFlg; } }

    // サブウィンドウ制御
    private bool m_isDrawSubWindow = false;

    // 先発か控えか
    protected bool m_isStartingMember = true;

    // 先発か控えか
    public bool IsStartingMember { 
        get { return m_isStartingMember; } set { m_isStartingMember = value; }
    }

    // サブウィンドウ先制御
    public bool IsSubWindowDraw { 
        get { return m_isDrawSubWindow; } 
        set {
            m_isDrawSubWindow = value;
        }
    }

    /// <summary>
    /// Becomes true after the first OnClickOk, which closes the quarter-3 tutorial branch of the
    /// touch-began check in _Update.
    /// </summary>
    public bool IsTutorial
    {
        get { return m_isTutorial; }
    }

    /// <summary>
    /// 初期化 オブジェクトの整理
    /// </summary>
    /// <param name="teamScene"></param>
    public abstract void Init(TeamScene teamScene);

    /// <summary>
    /// 終了時に行ういろいろ
    /// </summary>
    public abstract void Kill();

    /// <summary>
    /// プレイヤーのセットアップ 
    /// 今の時点ではスケールのみ
    /// </summary>
    public abstract IEnumerator SetupPlayer(UserTeamData in_teamData, bool in_isUser = true);

    /// <summary>
    /// 先発と控えを入れ替えして置く.
    /// </summary>
    public abstract void ChangeStamenOrBench();

    /// <summary>
    /// Called by SwapModel after the team data has been written back, so the per-player data
    /// objects match the new order.
    /// </summary>
    public abstract void SetUpPlayerData(UserTeamData in_teamData, bool in_isUser = true);

    /// <summary>
    /// サブウィンドウをコールバックで設定する。
    /// サブウィンドウが特殊なため、Pushで時間が間に合わないため
    /// </summary>
    /// <param name="in_callBack"></param>
    public void SetCallback(PlayerDetailDraw in_callBack)
    {
        // The callback runs in DrawPlayerDetail only after the detail window's Init coroutine has
        // finished.
        CallBackPlayerDetailDraw = in_callBack;
    }

    /// <summary>
    /// 画面遷移
    /// </summary>
    /// <param name="_callback"></param>
    public void SceneChange(Action _callback = null)
    {
        // Fades the screen out over 0.7 seconds and runs the callback when the fade ends.
        Singleton<FadeManager>.Instance.FadeOut(0.7f, _callback, false, true);
    }

    /// <summary>
    /// データの同期化
    /// </summary>
    /// <param name="in_userPlayerId"></param>
    public void OnceDataUpdate(int in_userPlayerId)
    {
        // Refreshes one player's data object: the player's UserPlayerData becomes current in
        // TeamUtility, and SetupData is run again on its PlayerDrawData; nothing happens if no
        // data object exists for the id.
        GameObject getGameUser = m_teamPlayerSetting.GetDataObj(true,in_userPlayerId);

        if (getGameUser != null) {
            PlayerDrawData iBase = getGameUser.GetComponent<PlayerDrawData>();

            UserPlayerData upd = TeamUtility.GetUserPlayerData(in_userPlayerId);
            TeamUtility.SetUserPlayerData(upd);

            // The return value is not used; DragModelCreate reads TeamUtility._PlayerData right
            // after the same call.
            TeamUtility.GetPlayerData(upd.player_id);
            iBase.SetupData(false, true);
        }
    }

    /// <summary>
    /// 上部の情報(スコア、チーム名等)を手動で調整する
    /// </summary>
    /// <param name="isOwnTeam">自分のチームかどうか。</param>
    /// <param name="enableScore">スコアを表示するかどうか。</param>
    public void SetHeader(bool isOwnTeam, bool enableScore)
    {
        // Score and team-info visibility are set independently, so an opponent view can still show
        // a score.
        TeamNameAndScoreAccess.SetActiveScore(enableScore);
        TeamNameAndScoreAccess.SetActiveTeamInfo(isOwnTeam);
    }

    /// <summary>
    /// フッダーの表示切り替え。
    /// サブウィンドウが出ている場合は隠す
    /// </summary>
    public virtual void ChangeDrawSubWindow(bool in_isDrawSubWindow,
        bool in_isActiveControl = true)
    {
        // The flag is stored even when footer control is off, because _Update returns early while
        // it is true and so ignores touches under the sub-window.
        m_isDrawSubWindow = in_isDrawSubWindow;

        // With in_isActiveControl false, only input blocking changes and the footer keeps its
        // current visibility.
        if (!in_isActiveControl)
        {
            return;
        }

        if (m_isDrawSubWindow) {
            _TeamButtonAccess.gameObject.SetActive(false);
        }
        else {
            _TeamButtonAccess.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// TeamOrganizationBaseが持っている、ListPoolのセッティングをもらう。
    /// </summary>
    /// <param name="in_list"></param>
    public void SetListCreator(CListPoolCreator in_list)
    {
        // Must be called before any list or drag input, since ListPoolEnableAccess and the list
        // handlers use this reference directly.
        m_saveListPoolCreator = in_list;
    }

    private void ListPoolEnableAccess(bool in_isEnable)
    {
        // Disabling the scroll view while a model is held stops the list scrolling under the same
        // finger; touch-end and MouseUp enable it again.
        var scrollView = m_saveListPoolCreator.gameObject.GetComponent<UIScrollView>();
        scrollView.enabled = in_isEnable;
    }

    /// <summary>
    /// Ten own-team slots: entries 0–4 are used in the starting view and 5–9 in the bench view. The
    /// bench set repeats the starting x and y with z 0, while starting slots 0 and 2 use z 50.
    /// </summary>
    protected Vector3[] m_modelLocalPositionArray =
    {
        //先発
        new Vector3(-10,   0,50),
        new Vector3(  0,-110, 0),
        new Vector3(270,   0,50),
        new Vector3(330,-116, 0),
        new Vector3(150, -60, 0),

        //ベンチ
        new Vector3(-10,   0, 0),
        new Vector3(  0,-110, 0),
        new Vector3(270,   0, 0),
        new Vector3(330,-116, 0),
        new Vector3(150, -60, 0)
    };

    /// <summary>
    /// Partner-team counterpart of the slot table, read only through GetModelPosition; it uses the
    /// same 0–4 and 5–9 split with mirrored x values.
    /// </summary>
    protected Vector3[] m_modelPartnerLocalPositionArray =
    {
        //先発
        new Vector3(320,   0,50),
        new Vector3(350,-110, 0),
        new Vector3( 60,   0,50),
        new Vector3( 20,-110, 0),
        new Vector3(190, -60, 0),

        //ベンチ
        new Vector3(320,   0, 0),
        new Vector3(350,-110, 0),
        new Vector3( 60,   0, 0),
        new Vector3( 20,-110, 0),
        new Vector3(190, -60, 0)
    };

    /// <summary>
    /// Moves or creates models after OnClickOk has rewritten the team order. The index arguments
    /// are slots in the All member array, and the before and after player ids say who now sits in
    /// each. There are three cases: no model yet for the before player, both players in the shown
    /// category, or one player moving between starting and bench.
    /// </summary>
    protected virtual IEnumerator SwapModel(UserTeamData in_userTeamData,
        int in_beforeIndex, int in_beforeUserPlayerId,
        int in_afterIndex, int in_afterUserPlayerId)
    {
        // Both arrays are aligned with the All member array, so playerIdArray[i] and
        // uniformNumArray[i] describe whoever now occupies slot i.
        var playerIdArray = SearchPlayerId(in_userTeamData);
        var uniformNumArray = GetUniformNumberArray();
        // The owning user's team id is passed to every model created here, whichever players are
        // involved.
        int originalTeamId = Singleton<GameStateManager>.Instance.User.Value.original_team_id;

        GameObject beforeObj = m_teamPlayerSetting.GetModel(in_beforeUserPlayerId);
        Vector3 beforePos = Vector3.zero;
        // When the before player has a model, the after player will be placed at the slot it now
        // occupies, for example afterIndex 2 gives (270,0,50).
        if (beforeObj != null)
        {
            beforePos = m_modelLocalPositionArray[in_afterIndex];
        }
        else
        {
            // No model exists for the before player, as when OnClickOk filled an empty slot and
            // passed before id 0 and index -1: a model is built for the after player at its new
            // slot with scale 70.
            TeamUtility.SetUserTeamData(in_userTeamData);

            Debug.Log(String.Format("<color=yellow> BeforeIndex = {0} userPlayerId = {1}</color>", in_beforeIndex, in_beforeUserPlayerId));
            Debug.Log(String.Format("<color=yellow> AfterIndex = {0} userPlayerId = {1}</color>", in_afterIndex, in_afterUserPlayerId));

            // 入れ替え先の選手があるという前提で処理を作る
            // 入れ替え先の選手がいない場合は入れ替えではなくStampenに入るため、if文の外の処理を利用する
            yield return StartCoroutine(m_teamPlayerSetting.CreatePlayer(
                in_afterUserPlayerId,
                playerIdArray[in_afterIndex],
                uniformNumArray[in_afterIndex],
                originalTeamId,
                m_modelLocalPositionArray[in_afterIndex],
                m_teamPlayerSetting.UserPlayerRotation[in_afterIndex],
                new Vector3(70, 70, 70),
                                    0));
            // Slots 5–9 are folded onto 0–4 for the effect, so bench slot 7 uses effect index 2.
            int effectObjIndex = in_afterIndex;
            if (in_afterIndex >= 5) {
                effectObjIndex -= 5;
            }
            m_TeamScene.SetKillerPlayerEffect(effectObjIndex, in_afterUserPlayerId, m_modelLocalPositionArray[in_afterIndex]);

            // Passes -10 times the slot, for example -30 for slot 3, as the key to remove.
            m_teamPlayerSetting.RemoveObjData(-1 * in_afterIndex * 10);

            // The data object is shown and both it and the model are put on the slot position so
            // they line up before the list and data are rebuilt.
            m_teamPlayerSetting.GetDataObj(true,in_afterUserPlayerId).SetActive(true);

            m_teamPlayerSetting.SetStateObjectPosition(in_afterUserPlayerId,m_modelLocalPositionArray[in_afterIndex]);
            m_teamPlayerSetting.GetModel(in_afterUserPlayerId).transform.localPosition = m_modelLocalPositionArray[in_afterIndex];

            if (ListReset != null)
            {
                ListReset.Invoke();
            }

            SetUpPlayerData(in_userTeamData);

            // This branch ends here, so the shared AnimationChangeOnec call at the end of the
            // method is not reached for it.
            m_teamPlayerSetting.AnimationChangeOnec(in_afterUserPlayerId);

            yield break;
        }

        // afterPos is only filled when a before slot exists; with index -1 it stays at the origin.
        GameObject afterObj = m_teamPlayerSetting.GetModel(in_afterUserPlayerId);
        Vector3 afterPos = Vector3.zero;
        // afterPos is the slot the before player now occupies, so the two models trade places
        // below.
        if (afterObj != null && in_beforeIndex != -1)
        {
            afterPos = m_modelLocalPositionArray[in_beforeIndex];
        }

        // Only the category being viewed is scanned, so a player in the other category is not
        // found and the between-category branch is taken.
        int[] userPlayerIdArray = TeamUtility.GetTeamMemberArray(in_userTeamData, m_isStartingMember ? UserTeamCategory.StartingMember : UserTeamCategory.BenchMember);

        bool isBeforeStamen = false;
        bool isAfterStamen = false;
        int teamIndex = -1;

        // Marks which of the two ids is in the shown category and keeps its position as teamIndex;
        // when both match, the later one wins, but that case uses the both-present branch, which
        // ignores teamIndex.
        for (int i = 0; i < userPlayerIdArray.Length; ++i)
        {
            if (userPlayerIdArray[i] == in_beforeUserPlayerId)
            {
                isBeforeStamen = true;
                teamIndex = i;
            }
            else if (userPlayerIdArray[i] == in_afterUserPlayerId)
            {
                isAfterStamen = true;
                teamIndex = i;
            }
        }

        Debug.Log("<color=lime>isAfterStamen = " + isAfterStamen + " isBeforeStamen = " + isBeforeStamen + "</color>");
        // 入れ替えもとと入れ替え先とも先発か控えの場合
        if (isAfterStamen && isBeforeStamen)
        {
            // Both players are in the shown category: each model and its state object move to the
            // other's new slot.
            TeamUtility.SetUserTeamData(in_userTeamData);

            beforeObj.transform.localPosition = afterPos;
            afterObj.transform.localPosition = beforePos;

            m_teamPlayerSetting.SetStateObjectPosition(in_beforeUserPlayerId,afterPos);
            m_teamPlayerSetting.SetStateObjectPosition(in_afterUserPlayerId, beforePos);

            // Each player gets its effect at its own new slot, folded to 0–4 as above.
            int effectObjIndex = in_beforeIndex;
            if (effectObjIndex >= 5) {
                effectObjIndex -= 5;
            }
            m_TeamScene.SetKillerPlayerEffect(effectObjIndex, in_beforeUserPlayerId, m_modelLocalPositionArray[in_beforeIndex]);

            effectObjIndex = in_afterIndex;
            if (effectObjIndex >= 5) {
                effectObjIndex -= 5;
            }
            m_TeamScene.SetKillerPlayerEffect(effectObjIndex, in_afterUserPlayerId, m_modelLocalPositionArray[in_afterIndex]);

            if (ListReset != null) {
                ListReset.Invoke();
            }

            SetUpPlayerData(in_userTeamData);

            m_teamPlayerSetting.AnimationChangeOnec(in_beforeUserPlayerId);
        }
        // 先発と控えで入れ替わる場合
        else
        {
            // teamIndex stays -1 only if neither id is in the shown category; the error is logged
            // and processing continues.
            if (teamIndex == -1)
            {
                Debug.LogError("Miss Index [-1] !!");
            }

            TeamUtility.SetUserTeamData(in_userTeamData);

            // The player who entered the shown category is placed at teamIndex, a position within
            // that category's five, and the model of the player who left is dropped.
            afterObj.transform.localPosition = m_modelLocalPositionArray[teamIndex];
            m_teamPlayerSetting.SetStateObjectPosition(in_afterUserPlayerId, m_modelLocalPositionArray[teamIndex]);
            m_TeamScene.SetKillerPlayerEffect(teamIndex, in_afterUserPlayerId, m_modelLocalPositionArray[teamIndex]);

            m_teamPlayerSetting.GetDataObj(true,in_afterUserPlayerId).SetActive(true);
            // The departing player's model is dropped from m_teamPlayerSetting because it no
            // longer belongs to the shown category.
            m_teamPlayerSetting.RemoveUserPlayerIndex(in_beforeUserPlayerId);

            if (ListReset != null)
            {
                ListReset.Invoke();
            }

            SetUpPlayerData(in_userTeamData);
        }

        // Runs for both model-exists branches; the both-present branch has already done the same
        // for the before player.
        m_teamPlayerSetting.AnimationChangeOnec(in_afterUserPlayerId);
    }

    /// <summary>
    /// Confirms the popup swap. The two players' member-array entries are exchanged, or the after
    /// player goes into the first empty slot when the before side has nobody. A between-category
    /// change after a match can be counted and saved. Models are then repositioned by SwapModel,
    /// and the screen returns to the Main step.
    /// </summary>
    public virtual void OnClickOk()
    {
        // Snapshot of the roster taken before any change, so the indices found in both search
        // loops are positions from before the swap.
        UserPlayerData[] upd = TeamUtility.SearchPlayerId(false);
        
        // 交換される片方に選手の設定がない可能性がある
        var afterPlayerData = Players.Get(PopUpGroup.AfterItem.SelectUserPlayerData.player_id);
        PlayerData beforePlayerData = null;
        
        // The before side can be empty, when the drop target was an empty slot; in that case only
        // the after player's data is used.
        if (PopUpGroup.BeforeItem.SelectUserPlayerData != null)
        {
            beforePlayerData = Players.Get(PopUpGroup.BeforeItem.SelectUserPlayerData.player_id);
        }
        else
        {
            // もしスワップ先の選手が重複選手に登録されていたらキャンセル
            var benchedPlayerIdList = TeamUtility.GetTeamMemberArray(UserTeamCategory.BenchMember);
            // Filling an empty slot with a player already on the bench would list them twice, so
            // the whole confirm is turned into a cancel.
            if (benchedPlayerIdList.Any(n => n == PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id))
            {
                OnClickCancel();
                return;
            }
        }
        
        // All-members array, in which 0 marks an empty slot; the empty-slot search below relies on
        // that value.
        int[] userPlayerIdList = TeamUtility.GetTeamMemberArray(UserTeamCategory.All);
        bool isChange = false;
        // Slot [0] receives the after player and slot [1] receives the before player; -1 means
        // that side was not written.
        var checkIndex = new int[2] { -1, -1 };
        var checkId = new int[2] { -1, -1 };

        // For example, if the before player is at slot 1 and the after player at slot 6: slot 1
        // receives the after id here, checkIndex[0] becomes 1, and the loop below writes the
        // before id into slot 6.
        if (PopUpGroup.BeforeItem.SelectUserPlayerData != null)
        {
            for (int i = 0; i < upd.Length; ++i)
            {
                if (PopUpGroup.BeforeItem.SelectUserPlayerData.user_player_id == upd[i].user_player_id)
                {
                    checkIndex[0] = i;
                    checkId[0] = upd[i].user_player_id;
                    // Only the first match is written, thanks to the break, so a repeated id would
                    // change one slot only.
                    TeamUtility.ChangeTeamMember(i, PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id);
                    isChange = true;

                    break;
                }
            }
        }
        else
        {
            // 先発５人以外のプレイヤーなら保存しない
            for (int i = 0; i < userPlayerIdList.Length; ++i)
            {
                // The first slot holding 0 receives the after player; if there is no empty slot,
                // nothing changes and isChange stays false.
                if (userPlayerIdList[i] == 0)
                {
                    checkIndex[0] = i;
                    checkId[0] = 0;
                    TeamUtility.ChangeTeamMember(i, PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id);

                    isChange = true;
                    break;
                }
            }
        }

        // The second half of a two-way swap: it runs only when the before side had a player.
        if (PopUpGroup.BeforeItem.SelectUserPlayerData != null)
        {
            for (int i = 0; i < upd.Length; ++i)
            {
                if (PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id == upd[i].user_player_id)
                {
                    checkIndex[1] = i;
                    checkId[1] = upd[i].user_player_id;

                    // Written into the after player's old slot, completing the exchange started
                    // above.
                    TeamUtility.ChangeTeamMember(i, PopUpGroup.BeforeItem.SelectUserPlayerData.user_player_id);

                    isChange = true;
                    break;
                }
            }
        }

        if (isChange)
        {
            Debug.Log("<color=lime>" + TeamUtility._UserTeamData.ToString() + "</color>");
            // Bit flags: NONE is 1, STAMEN 2 and BENTCH 4, and the OR equals MULTI (6) only if one
            // player ended up starting and the other on the bench.
            uint beforeFlg = (uint)eMemberType.NONE, afterFlg = (uint)eMemberType.NONE;

            // チュートリアル時と比較して変更があったかチェック
            if (Singleton<GameStateManager>.Instance.IsFinishTutorial && PopUpGroup.BeforeItem != null
                && PopUpGroup.BeforeItem.SelectUserPlayerData != null)
            {
                // 試合前に編成画面を通ったかどうか
                if (Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay
                     || Singleton<GameStateManager>.Instance.PrevScene == GameScene.Match)
                {
                    // 順番を判定しているのか？
                    var startingMembers = TeamUtility.GetTeamMemberArray(TeamUtility._UserTeamData, UserTeamCategory.StartingMember);
                    var benchMembers = TeamUtility.GetTeamMemberArray(TeamUtility._UserTeamData, UserTeamCategory.BenchMember);

                    // Only the first five entries of each category are checked, with the
                    // after-swap data. Example: after found starting gives 2 and before found on
                    // bench gives 4, 2|4 = 6, so the count rises; both starting gives 2, so it
                    // does not.
                    for (int i = 0; i < 5; ++i)
                    {
                        if (startingMembers[i] == PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id)
                        {
                            afterFlg = (uint)eMemberType.STAMEN;
                        }
                        else if (startingMembers[i] == PopUpGroup.BeforeItem.SelectUserPlayerData.user_player_id)
                        {
                            beforeFlg = (uint)eMemberType.STAMEN;
                        }

                        if (benchMembers[i] == PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id)
                        {
                            afterFlg = (uint)eMemberType.BENTCH;
                        }
                        else if (benchMembers[i] == PopUpGroup.BeforeItem.SelectUserPlayerData.user_player_id)
                        {
                            beforeFlg = (uint)eMemberType.BENTCH;
                        }
                    }

                    // メンバーチェンジ
                    if ((beforeFlg | afterFlg) == (uint)eMemberType.MULTI)
                    {
                        // The count is incremented and saved at once, only in the branch reached
                        // from the PlayByPlay or Match scene.
                        Debug.Log("<color=cyan> Change StartingMember And BenchMember!!!!</color>");
                        SaveDataManager.Data.memberChangeCount++;
                        SaveDataManager.Instance.Save();
                    }
                }
            }

            // An empty before side is passed to SwapModel as id 0, together with before index -1
            // from checkIndex[1].
            int beforeUserPlayerId = PopUpGroup.BeforeItem.SelectUserPlayerData == null ? 0 : PopUpGroup.BeforeItem.SelectUserPlayerData.user_player_id;
            int afterUserPlayerId = PopUpGroup.AfterItem.SelectUserPlayerData.user_player_id;

            // The popup is hidden and reset before the coroutine starts, so later code does not
            // see it as active.
            _TeamButtonAccess.SetTotalData(true, false);
            PopUpGroup.gameObject.SetActive(false);
            PopUpGroup.Reset();

            // The model coroutine runs over the following frames, while this method continues at
            // once.
            m_selectListIndex = 0;
            StartCoroutine(SwapModel(TeamUtility._UserTeamData, checkIndex[1], beforeUserPlayerId, checkIndex[0], afterUserPlayerId));
        }

        // Still active only when nothing was changed, for example when no empty slot was found, so
        // the popup is closed here too.
        if (PopUpGroup.gameObject.activeSelf)
        {
            PopUpGroup.gameObject.SetActive(false);
            PopUpGroup.Reset();
        }

        StepChange.Invoke(TeamScene.eTeamSceneStep.Main);
        m_selectListIndex = 0;
        // Set after any confirm, whether or not a change was made.
        m_isTutorial = true;
    }

    public void SwitchCourt()
    {
        // The court sprite follows the current starting or bench view.
        CourtSprite.spriteName = m_isStartingMember ? "court" : "court_sub";
    }

    /// <summary>
    /// Abandons the popup: the dialog and popup are closed, the temporary list model is removed,
    /// and every model in the shown team is set back to its default animation before returning to
    /// Main.
    /// </summary>
    public virtual void OnClickCancel()
    {        
        SimpleDialogManager.Instance.Exit();
        
        Debug.Log("<color=lime>Call TeamOrganization OnClickCancel</color>");
        PopUpGroup.gameObject.SetActive(false);
        PopUpGroup.Reset();
        // Removes the model made for a list player or a list drop target; m_selectListIndex holds
        // its user_player_id.
        if (m_teamPlayerSetting.IsUserPlayerIndex(m_selectListIndex))
        {
            m_teamPlayerSetting.RemoveUserPlayerIndex(m_selectListIndex);
        }

        // Uses the partner team data when the partner is shown, so the reset matches the visible
        // models.
        TeamPlayerSetting.AnimationChangeAll(
                                             IsUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData,
                                             IsStartingMember,
                                             IsUser);

        StepChange.Invoke(TeamScene.eTeamSceneStep.Main);
        m_selectListIndex = 0;
    }

    /// <summary>
    /// Empty; frame-by-frame input is handled in _Update, which the owner must call.
    /// </summary>
    void Update()
    {
    }

    /// <summary>
    /// リストをクリックする。
    /// </summary>
    /// <param name="in_listIndex"></param>
    public virtual void OnClickListItem(int in_listIndex)
    {
        // List taps are ignored while the organization update is in progress and while a model is
        // being created or dragged.
        if (Singleton<GameStateManager>.Instance.IsStartUpdateOrganization)
        {
            return;
        }

        // ドラッグ中なら動かない
        if (IsOnDragPlayerModel())
        {
            return;
        }

        // クリックされたアイテムにライトをつける
        MemberListItem memberListItemComponent = null;
        // All pooled rows are unlit first, so only the tapped row ends up highlighted.
        var itemPoolList = m_saveListPoolCreator.ItemPool;
        for (int i = 0; i < itemPoolList.Count; ++i)
        {
            if (itemPoolList[i] != null)
            {
                memberListItemComponent = itemPoolList[i].GetComponent<MemberListItem>();
                if (memberListItemComponent != null)
                {
                    memberListItemComponent.changeBackLightActive(false);
                }
            }
        }

        // The row comes from the pool creator's current selection rather than from in_listIndex,
        // which this method does not read.
        memberListItemComponent = m_saveListPoolCreator.getSelectObject().GetComponent<MemberListItem>();
        if (memberListItemComponent != null)
        {
            if (memberListItemComponent.tag == "listItem")
            {
                memberListItemComponent.changeBackLightActive(true);
            }
        }

        // Before the tutorial ends, only the highlight changes.
        if (Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {

            List<UserPlayerData> upd = new List<UserPlayerData>();
            upd.AddRange(m_isUser ? 
                        TeamUtility.SearchPlayerId(TeamUtility._UserTeamData, false):
                        TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData, false, m_isUser));
            // Starting view scans roster entries 0–4; bench view scans 5 to the end, so a bench
            // roster of 10 covers 5–9.
            int count = m_isStartingMember ? 0 : 5;
            int endCount = m_isStartingMember ? 5 : upd.Count;

            for (int i = count; i < endCount;++i) {
                // The tapped player gets the selection marker and the others in the range lose it;
                // m_isDup records that the tapped player is already in the shown category.
                if (memberListItemComponent.UserPlayerID == upd[i].user_player_id)
                {
                    m_teamPlayerSetting.GetDataObj(IsUser, memberListItemComponent.UserPlayerID).GetComponent<PlayerDrawData>().SelectMaker(true);
                    m_isDup = true;
                }
                else
                {
                    m_teamPlayerSetting.GetDataObj(IsUser,upd[i].user_player_id).GetComponent<PlayerDrawData>().SelectMaker(false);
                }
            }

            // The status panel is not reopened while its tween runs; on close it sends the step
            // back to Main.
            if (!_SimpleStatusGroup.IsStartTween) {
                StepChange.Invoke(TeamScene.eTeamSceneStep.SimpleStatus);
                _SimpleStatusGroup.Open(memberListItemComponent.UserPlayerID, m_isUser,
                   () => {
                       StepChange.Invoke(TeamScene.eTeamSceneStep.Main);
                   });
            }
        }
    }

    //モデルを作る
    private void DragModelCreate(int in_listIndex, Action in_modelCreateEnd = null)
    {
        // Prepares the model for a list drag: any earlier temporary model is removed, the row is
        // highlighted, and the player at in_listIndex in TeamUtility._UserPlayerDataArray is
        // looked up. A new model is created off to the left only if that player is not already in
        // the shown category. The callback runs once a model is ready, either right away or after
        // creation.
        if (PopUpGroup.IsCheckActive())
        {
            m_isModelDrag = false;
            return;
        }

        // Only one temporary list model exists at a time; the previous one is removed before a new
        // one is made.
        if (m_teamPlayerSetting.IsUserPlayerIndex(m_selectListIndex))
        {
            m_teamPlayerSetting.RemoveUserPlayerIndex(m_selectListIndex);
        }

        MemberListItem memberListItemComponent = null;
        var itemPoolList = m_saveListPoolCreator.ItemPool;
        for (int i = 0; i < itemPoolList.Count; ++i)
        {
            if (itemPoolList[i] != null)
            {
                memberListItemComponent = itemPoolList[i].GetComponent<MemberListItem>();
                if (memberListItemComponent != null)
                {
                    memberListItemComponent.changeBackLightActive(false);
                }
            }
        }

        memberListItemComponent = m_saveListPoolCreator.getSelectObject().GetComponent<MemberListItem>();

        int upInex = in_listIndex;
        
        // Always reads the own team, because OnDragList only calls this for the user team.
        UserTeamData utd = TeamUtility._UserTeamData;
        UserPlayerData upd = null;
        // 修正処理
        upd = TeamUtility._UserPlayerDataArray[upInex];

        if (memberListItemComponent != null)
        {
            if (memberListItemComponent.tag == "listItem")
            {
                memberListItemComponent.changeBackLightActive(true);
            }
        }
        Debug.Log("<color=lime> ListItem WorldPos = " + memberListItemComponent.transform.position.ToString() + "</color>");
        // A missing entry clears m_isModelDrag so the next drag attempt is not blocked.
        if (upd == null)
        {
            Debug.LogError("Missing Null Data : UserPlayerData = " + upInex);
            m_isModelDrag = false;
            return;
        }

        List<UserPlayerData> upd2 = new List<UserPlayerData>();

        // Recorded first so cancel or an empty drop can remove the model created below.
        m_selectListIndex = upd.user_player_id;

        upd2.AddRange(TeamUtility.SearchPlayerId(utd, false));
        m_isDup = false;

        // Same range rule as OnClickListItem: 0–4 for starting, 5 to the end for bench.
        int count = m_isStartingMember ? 0 : 5;
        int endCount = m_isStartingMember ? 5 : upd2.Count;
        for (int i = count; i < endCount; ++i)
        {
            if (upd.user_player_id == upd2[i].user_player_id)
            {
                if (Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                    m_teamPlayerSetting.GetDataObj(IsUser, upd.user_player_id).GetComponent<PlayerDrawData>().SelectMaker(true);
                }
                m_isDup = true;
            }
            else
            {
                if (Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                    m_teamPlayerSetting.GetDataObj(IsUser, upd2[i].user_player_id).GetComponent<PlayerDrawData>().SelectMaker(false);
                }
            }
        }

        upd2.Clear();
        // For a player outside the shown category, any leftover model is removed before a fresh
        // one is created.
        if (!m_isDup && m_teamPlayerSetting.IsUserPlayerIndex(upd.user_player_id))
        {
            m_teamPlayerSetting.RemoveUserPlayerIndex(upd.user_player_id);
        }

        // TeamUtility's current player and player data must be set before creation, because the
        // creation call reads TeamUtility._PlayerData.uniform_number.
        TeamUtility.SetUserPlayerData(upd);
        TeamUtility.GetPlayerData(upd.player_id);
        // The new model is placed at (-400,-50,0) with scale 60, then the data object is set up
        // and the caller's callback runs.
        if (!m_isDup)
        {
            StartCoroutine(m_teamPlayerSetting.CreatePlayer(
                upd.user_player_id,
                upd.player_id,
                TeamUtility._PlayerData.uniform_number,
                Singleton<GameStateManager>.Instance.User.Value.original_team_id,
                new Vector3(-400f, -50f, 0f),
                m_teamPlayerSetting.UserPlayerRotation[0],
                new Vector3(60, 60, 60),
                0
                , new TeamPlayerSetting.ModelCreateEnd(() =>
                {
                    PlayerDrawData iBase = m_teamPlayerSetting.GetDataObj(true,TeamUtility._UserPlayerData.user_player_id).GetComponent<PlayerDrawData>();
                    iBase.SetupData(false, true);

                    if (in_modelCreateEnd != null)
                    {
                        in_modelCreateEnd.Invoke();
                    }
                })));
        }
        else
        {
            // A player already in the shown category reuses the existing model, so the callback
            // runs without waiting.
            if (in_modelCreateEnd != null)
            {
                in_modelCreateEnd.Invoke();
            }
        }
    }

    /// <summary>
    /// Shows or hides the selection marker on the tutorial player's data object.
    /// </summary>
    public void TutorialMakerDraw(bool in_isActive)
    {
        PlayerDrawData iBase = m_teamPlayerSetting.GetDataObj(true,m_tutorialUserPlayerId).GetComponent<PlayerDrawData>();
        iBase.SelectMaker(in_isActive);
    }

    /// <summary>
    /// １階層目のリストのドラックを担当する
    /// </summary>
    /// <param name="in_ItemDataIndex"></param>
    /// <param name="in_vDelta"></param>
    public virtual void OnDragList(int in_ItemDataIndex, Vector2 in_vDelta)
    {
        // 空いている場合
        if (in_ItemDataIndex < 0)
        {
            // Starts a drag from a list row. A negative index means an empty row. m_isModelDrag is
            // set before the asynchronous model creation so further drag events are ignored until
            // the callback runs. Only the own team can be dragged this way.
            m_isModelDrag = false;
            return;
        }

        if (m_isModelDrag)
        {
            return;
        }

        // モデルモードの立ち上がりはここでやる
        if (m_isDragModeOn) {
            return;
        }

        //自チーム以外はドラッグモデルとれない	
        if (!m_isUser)
        {
            return;
        }

        // モデルがドラッグ前に必要
        m_isModelDrag = true;

        DragModelCreate(in_ItemDataIndex, () =>
        {
            // Cleared first; it is set again only if a finger is still down, so a finger lifted
            // during creation leaves no drag running.
            m_isModelDrag = false;
            if (PopUpGroup.IsCheckActive()) {
                return;
            }

            // The model is found through m_selectListIndex, which DragModelCreate set to this
            // player's user_player_id.
            m_hitObject = m_teamPlayerSetting.GetModel(m_selectListIndex);

            if (m_hitObject == null)
            {
                return;
            }

            // The model name's second '_'-separated field is the user_player_id and the third is
            // the team marker; for a name whose fields are 123 and 0, playerIndex is 123 and
            // m_checkUser 0, meaning the own team.
            int playerIndex = int.Parse(m_hitObject.name.Split('_')[1]);
            if (playerIndex < 0)
            {
                return;
            }

            if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                TutorialMakerDraw(true);
            }

            m_checkUser = int.Parse(m_hitObject.name.Split('_')[2]);

            // The model is only picked up when a finger is still down as creation ends. Otherwise
            // m_isModelDrag stays cleared with no drag running.
            if (Input.touchCount > 0)
            {
                Touch touch = Input.GetTouch(0);
                m_screenPoint = MainCamera.WorldToScreenPoint(touch.position);
                m_pos = touch.position;
                // The held model's collider is turned off so raycasts during the drag hit whatever
                // lies beneath it.
                m_hitObject.GetComponent<BoxCollider>().enabled = false;
                m_defaultPos = m_hitObject.transform.localPosition;
                m_playerIndex = int.Parse(m_hitObject.name.Split('_')[1]);
                m_isDragModeOn = true;
                m_isModelDrag = true;
                // Marks the drag as started from the list; while set, list rows are not accepted
                // as drop targets.
                m_isListDrag = true;

                // The model jumps to m_screenPoint; following frames of _Update then move it with
                // the finger.
                m_hitObject.transform.localPosition = m_screenPoint;

                // The move ring is shown 45 units above the model while no drop target is under
                // it.
                if (!m_isDragStop)
                {
                    CircleSpriteMove.gameObject.SetActive(true);
                    CircleSpriteChange.gameObject.SetActive(false);
                    CircleGroup.transform.localPosition = new Vector3(m_hitObject.transform.localPosition.x,
                                                                     m_hitObject.transform.localPosition.y + 45.0f, 
                                                                     0.0f);
                    m_teamPlayerSetting.SetStateObjectPosition(m_playerIndex,m_hitObject.transform.localPosition);
                }

                // For a player already in the shown category, m_selectListIndex is cleared so
                // cancel or an empty drop does not remove that real team model.
                if (m_isDup)
                {
                    m_selectListIndex = 0;
                }
            }
        });
    }

    /// <summary>
    /// プレイヤーIDから値をとる
    /// </summary>
    /// <param name="in_userPlayerId"></param>
    /// <param name="in_userPlayerDataArray"></param>
    /// <param name="in_isGetLoopIndex"></param>
    /// <returns></returns>
    protected virtual int CheckPlayerId(int in_userPlayerId, UserPlayerData[] in_userPlayerDataArray,
                                       bool in_isGetLoopIndex = false)
    {
        // Linear search by user_player_id: it returns that entry's player_id, or its position when
        // in_isGetLoopIndex is true. -1 means not found, which a caller cannot tell apart from a
        // real id of -1.
        for (int i = 0; i < in_userPlayerDataArray.Length; ++i)
        {
            if (in_userPlayerId == in_userPlayerDataArray[i].user_player_id)
            {
                if (!in_isGetLoopIndex)
                {
                    return in_userPlayerDataArray[i].player_id;
                }
                else
                {
                    return i;
                }
            }
        }

        // Not found, including empty slots whose id is 0 when no entry has that id.
        return -1;
    }

    /// <summary>
    /// 番号取得
    /// </summary>
    /// <returns></returns>
    protected virtual int[] GetUniformNumberArray(bool in_isUser = true)
    {
        // Builds one uniform number per slot of the All member array, with 0 for empty or unknown
        // slots, so the result can be indexed with the same slot numbers as the member array.
        UserTeamData userTeamData = in_isUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData;
        int[] userPlayerIDArray = TeamUtility.GetTeamMemberArray(userTeamData, UserTeamCategory.All);
        UserPlayerData[] userPlayerDatas = in_isUser ? Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray() : Singleton<GameStateManager>.Instance.OpponentPlayers.ToArray();

        var result = new List<int>();
        for (int i = 0; i < userPlayerIDArray.Length; ++i)
        {
            // Slots holding 0 are empty and give uniform number 0 without a lookup.
            if (userPlayerIDArray[i] != 0)
            {
                // Called with in_isGetLoopIndex true, so this is a position in userPlayerDatas
                // despite its name.
                int playerId = CheckPlayerId(userPlayerIDArray[i], userPlayerDatas, true);
                if (playerId != -1)
                {
                    Debug.Log("+++++++++++++++++++++++++++++  " + playerId);
                    UserPlayerData userPlayerData = userPlayerDatas[playerId];
                    PlayerData playerData = Players.Get(userPlayerData.player_id);
                    Debug.Log("----------------" + playerData.uniform_number + "----------------");
                    result.Add(playerData.uniform_number);
                }
                else
                {
                    // A member id missing from the loaded player list also gives 0.
                    result.Add(0);
                }
            }
            else
            {
                result.Add(0);
            }
            
        }

        return result.ToArray();
    }

    public virtual int [] SearchPlayerId(UserTeamData in_teamData, bool in_isUser = true)
    {
        // Maps each slot of the All member array to its player_id, or -1 when the id is not in the
        // loaded list, keeping the result aligned with slot numbers for SwapModel.
        UserPlayerData[] userPlayerDatas = in_isUser ? Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray() : Singleton<GameStateManager>.Instance.OpponentPlayers.ToArray();
        int[] userPlayerIDArray = TeamUtility.GetTeamMemberArray(in_teamData, UserTeamCategory.All);

        var result = new List<int>();
        for (int i = 0; i < userPlayerIDArray.Length; ++i)
        {
            int playerId = CheckPlayerId(userPlayerIDArray[i], userPlayerDatas);
            if (playerId != -1)
            {
                result.Add(playerId);
            }
            else
            {
                // Empty slots normally land here, so -1 rather than 0 marks them in this array.
                result.Add(-1);
            }
        }
        
        return result.ToArray();
    }

    /// <summary>
    /// Per-frame touch handling, using only the first touch. A touch may begin a drag on a player
    /// model. Later frames move the model and track a drop target, or count a still press towards
    /// the 1.5-second detail view. Touch end resolves a tap, a drop onto a target or a drop onto
    /// nothing.
    /// </summary>
    public virtual void _Update()
    {
        // Input is ignored while the detail sub-window is open.
        if (m_isDrawSubWindow)
        {
            return;
        }

        if (Singleton<GameStateManager>.Instance.IsStartUpdateOrganization)
        {
            return;
        }

        // Nothing happens without a touch, so the drag state survives frames with no touch.
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);

            Vector3 mosuePosition;
            Ray ray;
            RaycastHit hit;

            // ユーザープレイヤー配置最終確定操作
            if ((touch.phase == TouchPhase.Began && !Singleton<GrandMenuManager>.Instance.IsShortcutMenuActive
                    && !SimpleDialogManager.Active
                    && Singleton<GameStateManager>.Instance.IsFinishTutorial
                    && !m_isDragEnd && m_isMoveEnd) ||
                // Pl対戦相手選手配置操作 前半
                (touch.phase == TouchPhase.Began
                && Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3 && !Singleton<GameStateManager>.Instance.IsFinishTutorial && !m_isTutorial)
            ) {
                // Reached when a touch begins after the tutorial with no shortcut menu or dialog
                // open, or when it begins during the quarter-3 tutorial step before the first
                // OnClickOk.
                mosuePosition
                    = new Vector3(touch.position.x, touch.position.y, 0);
                ray = MainCamera.ScreenPointToRay(mosuePosition);

                // Tutorial時は操作を一部制限する
                if (Physics.Raycast(ray.origin, ray.direction, out hit,
                                    Mathf.Infinity))
                {
                    Debug.Log(hit.collider.name);

                    // During the tutorial any hit ends the frame here, so this path picks nothing
                    // up then.
                    if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                        return;
                    }

                    if (hit.collider.tag == "TeamScenePlayer")
                    {
                        // Nothing can be picked up while the swap popup is open.
                        if (PopUpGroup.IsCheckActive())
                        {
                            return;
                        }

                        // A negative id in the model name marks a slot that cannot be picked.
                        int playerIndex = int.Parse(hit.collider.gameObject.name.Split('_')[1]);
                        if (playerIndex < 0)
                        {
                            return;
                        }

                        m_checkUser = int.Parse(hit.collider.gameObject.name.Split('_')[2]);

                        m_screenPoint = MainCamera.WorldToScreenPoint(hit.transform.position);
                        m_hitObject = hit.collider.gameObject;
                        // The model position is stored so MouseUp can put it back, and the
                        // collider is turned off so the target raycast sees past it.
                        m_hitObject.GetComponent<BoxCollider>().enabled = false;
                        m_pos = mosuePosition;
                        m_defaultPos = m_hitObject.transform.localPosition;
                        m_playerIndex = int.Parse(m_hitObject.name.Split('_')[1]);
                        m_isDragModeOn = true;

                        // List scrolling is stopped while the model is held.
                        ListPoolEnableAccess(false);
                    }
                    else if (hit.collider.tag == "OpponentPlayer")
                    {
                        if (PopUpGroup.IsCheckActive())
                        {
                            return;
                        }

                        // Opponent models are never moved: only the id and team marker are stored,
                        // with m_hitObject left untouched, so a hold can open their detail view.
                        int playerIndex = int.Parse(hit.collider.gameObject.name.Split('_')[1]);
                        if (playerIndex < 0)
                        {
                            return;
                        }

                        // The start position is stored so MoveCheck can tell a hold from a drag.
                        m_pos = mosuePosition;
                        m_checkUser = int.Parse(hit.collider.gameObject.name.Split('_')[2]);
                        m_playerIndex = int.Parse(hit.collider.gameObject.name.Split('_')[1]);
                        m_isDragModeOn = true;
                    }
                }
            }

            if (m_isDragModeOn)
            {
                // Offset from the start of the touch, used for the 30-pixel drag threshold.
                Vector3 mouseMovePos = new Vector3(touch.position.x,
                                                    touch.position.y,
                                                    0) - m_pos;
                // The model is placed 30 pixels above the finger, at the depth stored in
                // m_screenPoint.z.
                Vector3 mousePos = new Vector3(touch.position.x,
                                                touch.position.y - 30,
                                                m_screenPoint.z);
                Vector3 moveObjectPos = MainCamera.ScreenToWorldPoint(mousePos);
                // Once the threshold is passed, m_isDragCheck stays true for the rest of the
                // touch, so returning near the start point still counts as a drag.
                if (MoveCheck(mouseMovePos) || m_isDragCheck) {

                    m_isDragCheck = true;

                    // Only the own team looks for drop targets and moves the model.
                    if (!m_isDragStop && IsUser) {
                        Ray ray2 = MainCamera.ScreenPointToRay(new Vector3(touch.position.x,
                                                          touch.position.y,
                                                          0));
                        bool isHit = true;
                        RaycastHit hit2;

                        if (Physics.Raycast(ray2.origin, ray2.direction, out hit2,
                                    Mathf.Infinity))
                        {
                            // Hitting the held model itself, or anything other than a player or an
                            // allowed list row, counts as no target.
                            if (m_hitObject != hit2.collider.gameObject)
                            {
                                // プレイヤー
                                if (hit2.collider.tag == "TeamScenePlayer")
                                {
                                    m_hitObjectCheck = hit2.collider.gameObject;
                                    CircleSpriteMove.gameObject.SetActive(false);
                                    CircleSpriteChange.gameObject.SetActive(true);

                                    Debug.Log("<color=lime>m_hitObjectCheck" + m_hitObjectCheck.name + "</color>");
                                }
                                else if (hit2.collider.tag == "listItem")
                                {
                                    // List rows are drop targets only for drags that started on
                                    // the court; a drag started from the list ignores them.
                                    if (!m_isListDrag)
                                    {
                                        Debug.Log("<color=cyan>Hit ListItem = " + hit2.collider.name + "</color>");
                                        CircleSpriteMove.gameObject.SetActive(false);
                                        CircleSpriteChange.gameObject.SetActive(true);
                                        m_hitObjectCheck = hit2.collider.gameObject;
                                    }
                                    else
                                    {
                                        isHit = false;
                                    }
                                }
                                else
                                {
                                    isHit = false;
                                }
                            }
                            else
                            {
                                isHit = false;
                            }
                        }
                        else
                        {
                            isHit = false;
                        }

                        if (!isHit)
                        {
                            // With no target under the finger, an own-team drag clears the target
                            // and shows the move ring again.
                            if (m_checkUser == 0)
                            {
                                m_hitObjectCheck = null;
                                CircleSpriteMove.gameObject.SetActive(true);
                                CircleSpriteChange.gameObject.SetActive(false);
                            }
                        }

                        Vector3 hitObjectVector = moveObjectPos;

                        if (m_hitObject != null)
                        {
                            // The model follows the finger in world space, and the ring and state
                            // object follow its new local position.
                            m_hitObject.transform.position = hitObjectVector;
                            CircleGroup.transform.localPosition = new Vector3(m_hitObject.transform.localPosition.x,
                                                                              m_hitObject.transform.localPosition.y + 45.0f,
                                                                              0.0f);
                            m_teamPlayerSetting.SetStateObjectPosition(m_playerIndex, m_hitObject.transform.localPosition);                            
                        }
                    }

                    // Any movement past the threshold cancels the long-press timer.
                    m_isPress = false;
                    m_pressCount = 0;

                }
                else
                {
                    // A finger still within 30 pixels counts as a hold on the same player.
                    m_isPress = true;
                }

                if (m_isPress)
                {
                    //==================================
                    //  2回以上同じプレイヤーをクリックした時の処理
                    //==================================
                    if (!Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                        return;
                    }

                    // The timer adds real frame time, so the detail view opens after 1.5 seconds
                    // whatever the frame rate. During the tutorial the early return above also
                    // skips this frame's touch-end handling.
                    m_pressCount += Time.deltaTime * 1f;
                    if (m_pressCount >= 1.5f)
                    {
                        CircleSpriteMove.gameObject.SetActive(false);
                        CircleSpriteChange.gameObject.SetActive(false);

                        if (m_hitObject != null)
                        {
                            // The collider is turned back on before the detail view opens, because
                            // the drag ends here.
                            m_hitObject.GetComponent<BoxCollider>().enabled = true;
                        }

                        m_isPress = false;
                        m_pressCount = 0.0f;

                        // チームプレイヤーか、相手チームプレイヤーか
                        bool isCheckUser = m_checkUser == 0;

                        // Own team (marker 0) is searched in TeamUtility's player array and the
                        // opponent in the opponent list, both by user_player_id.
                        UserPlayerData[] userPlayerDatas = isCheckUser ? TeamUtility._UserPlayerDataArray : Singleton<GameStateManager>.Instance.OpponentPlayers.ToArray();
                        UserPlayerData upd = null;

                        for (int i = 0; i < userPlayerDatas.Length; ++i)
                        {
                            if (userPlayerDatas[i].user_player_id == m_playerIndex)
                            {
                                upd = userPlayerDatas[i];
                                break;
                            }
                        }

                        // Setting the sub-window flag hides the footer and makes _Update ignore
                        // further touches until it is cleared.
                        ChangeDrawSubWindow(true);

                        var pd = Players.Get(upd.player_id);
                        StartCoroutine(DrawPlayerDetail(pd, upd, true, isCheckUser));

                        // Only an own-team model was moved, so only then is it snapped back; an
                        // opponent hold has no model to reset.
                        if (isCheckUser)
                        {
                            MouseUp();
                        }
                    }
                }

                if (touch.phase == TouchPhase.Ended)
                {
                    // チュートリアル前半終わり
                    // 後半ならゆるすようになった。
                    if (!Singleton<GameStateManager>.Instance.IsFinishTutorial
                        && Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 3)
                    {
                        TutorialMakerDraw(false);
                    }
                    // Scrolling is enabled again here, whether or not a model was being held.
                    ListPoolEnableAccess(true);
                    // The timer is cleared on release so the next press starts counting from zero.
                    m_pressCount = 0;

                    CircleSpriteMove.gameObject.SetActive(false);
                    CircleSpriteChange.gameObject.SetActive(false);
                    // A held model is restored and snapped back; otherwise only drag mode ends.
                    if (m_hitObject != null)
                    {
                        m_hitObject.GetComponent<BoxCollider>().enabled = true;
                        MouseUp();
                    }
                    else
                    {
                        m_isDragModeOn = false;
                    }

                    // Tests whether the touched player is in the category being viewed, which
                    // decides if a release counts as a tap.
                    bool isStarting = false;
                    int[] userPlayerIdArray = TeamUtility.GetTeamMemberArray(
                        IsUser ? TeamUtility._UserTeamData : TeamUtility._PartnerTeamData,
                        m_isStartingMember ? UserTeamCategory.StartingMember : UserTeamCategory.BenchMember);
                    foreach (int userPlayerId in userPlayerIdArray)
                    {
                        if (m_playerIndex == userPlayerId)
                        {
                            isStarting = true;
                            break;
                        }
                    }

                    // A tap is a release that never passed the threshold on a player in the shown
                    // category; everything else is handled as a drop.
                    if (!MoveCheck(mouseMovePos) && !m_isDragCheck && isStarting) {
                        if (Singleton<GameStateManager>.Instance.IsFinishTutorial) {
                            MemberListItem memberListItemComponent = null;
                            var itemPoolList = m_saveListPoolCreator.ItemPool;
                            for (int i = 0; i < itemPoolList.Count; ++i) {
                                if (itemPoolList[i] != null) {
                                    memberListItemComponent = itemPoolList[i].GetComponent<MemberListItem>();
                                    if (memberListItemComponent != null) {
                                        memberListItemComponent.changeBackLightActive(false);
                                        if (memberListItemComponent.UserPlayerID
                                        == m_playerIndex) {
                                            memberListItemComponent.changeBackLightActive(true);
                                        }
                                    }
                                }
                            }

                            // Same marker rule as OnClickListItem, ranging over 0–4 for starting
                            // and 5 to the end for bench.
                            List<UserPlayerData> upd = new List<UserPlayerData>();
                            upd.AddRange(m_isUser ?
                                         TeamUtility.SearchPlayerId(TeamUtility._UserTeamData, false):
                                         TeamUtility.SearchPlayerId(TeamUtility._PartnerTeamData, false, m_isUser));
                            int count = m_isStartingMember ? 0 : 5;
                            int endCount = m_isStartingMember ? 5 : upd.Count;

                            for (int i = count; i < endCount; ++i)
                            {
                                if (m_playerIndex == upd[i].user_player_id)
                                {
                                    m_teamPlayerSetting.GetDataObj(IsUser,m_playerIndex).GetComponent<PlayerDrawData>().SelectMaker(true);
                                }
                                else
                                {
                                    m_teamPlayerSetting.GetDataObj(IsUser,upd[i].user_player_id).GetComponent<PlayerDrawData>().SelectMaker(false);
                                }
                            }
                            if (!_SimpleStatusGroup.IsStartTween)
                            {
                                StepChange.Invoke(TeamScene.eTeamSceneStep.SimpleStatus);
                                _SimpleStatusGroup.Open(m_playerIndex, m_isUser,
                                    () => {
                                        StepChange.Invoke(TeamScene.eTeamSceneStep.Main);
                                    });
                            }

                            Debug.Log("<color=cyan> TapUp!!!</color>");
                        }

                        m_isDragCheck = false;
                    } else {
                        // Drop handling: m_isDragCheck is cleared so the next touch starts fresh.
                        m_isDragCheck = false;
                        if (m_hitObjectCheck != null && IsUser) {
                            int beforeIndex = 0;
                            // A player model target gives its id from the second '_' field of its
                            // name.
                            if (m_hitObjectCheck.tag == "TeamScenePlayer")
                            {
                                beforeIndex = int.Parse(m_hitObjectCheck.name.Split('_')[1]);
                            }
                            // リストアイテム
                            else if (m_hitObjectCheck.tag == "listItem" && !m_isListDrag)
                            {
                                // A list row target gives its user_player_id directly.
                                beforeIndex = m_hitObjectCheck.GetComponent<MemberListItem>().UserPlayerID;

                                // 自分自身を入れ替えしようとしたら何もしない
                                if (m_playerIndex == beforeIndex)
                                {
                                    // Dropping a player onto their own row ends the drag without a
                                    // popup.
                                    m_hitObject = null;
                                    m_hitObjectCheck = null;
                                    return;
                                }

                                // A target without a model is remembered as the temporary list
                                // model, so cancel removes the model created for it below.
                                if (!m_teamPlayerSetting.IsUserPlayerIndex(beforeIndex))
                                {
                                    m_selectListIndex = beforeIndex;
                                }

                                // Change The Other Touch1
                                if (m_teamPlayerSetting.IsUserPlayerIndex(beforeIndex))
                                {
                                    // When the target already has a model, the popup opens at once
                                    // with the dragged player first.
                                    StepChange.Invoke(TeamScene.eTeamSceneStep.ChangePlayer);
                                    m_hitObjectCheck = TeamPlayerSetting.GetModel(beforeIndex);
                                    m_hitObjectCheck.SetActive(true);
                                    m_teamPlayerSetting.AnimationChangeOnec(beforeIndex);
                                    PopUpGroup.gameObject.SetActive(true);
                                    PopUpGroup.SetPlayer(m_playerIndex, m_hitObject,beforeIndex,m_hitObjectCheck);
                                    m_hitObject = null;
                                    m_hitObjectCheck = null;
                                }
                                // Change The Other Touch2
                                else
                                {
                                    UserPlayerData userPlayerData = PlayerDataUtility.GetUserPlayerData(beforeIndex);

                                    // Otherwise a model is created at the origin with scale 70,
                                    // and the popup opens when creation ends; the held references
                                    // are cleared only then.
                                    StartCoroutine(m_teamPlayerSetting.CreatePlayer(
                                                            userPlayerData.user_player_id,
                                                            userPlayerData.player_id,
                                                            Players.Get(userPlayerData.player_id).uniform_number,
                                                            Singleton<GameStateManager>.Instance.User.Value.original_team_id,
                                                            new Vector3(0f, 0f, 0f),
                                                            m_teamPlayerSetting.UserPlayerRotation[0],
                                                            new Vector3(70, 70, 70),
                                                            0
                                                            , new TeamPlayerSetting.ModelCreateEnd(() =>
                                                                {
                                                                    m_hitObjectCheck = TeamPlayerSetting.GetModel(beforeIndex);
                                                                    StepChange.Invoke(TeamScene.eTeamSceneStep.ChangePlayer);
                                                                    PopUpGroup.gameObject.SetActive(true);

                                                                    m_teamPlayerSetting.AnimationChangeOnec(beforeIndex);
                                                                    PopUpGroup.SetPlayer(m_playerIndex, m_hitObject, beforeIndex, m_hitObjectCheck);
                                                                    m_hitObject = null;
                                                                    m_hitObjectCheck = null;
                                                                })));
                                }
                                return;
                            }

                            // A swap between court models needs models for both players; otherwise
                            // the drop is dropped quietly.
                            if (!m_teamPlayerSetting.IsUserPlayerIndex(beforeIndex) ||
                                !m_teamPlayerSetting.IsUserPlayerIndex(m_playerIndex))
                            {
                                m_hitObject = null;
                                m_hitObjectCheck = null;
                                return;
                            }

                            // A dragged model whose name contains "Empty" cannot start a swap.
                            if (m_hitObject.name.IndexOf("Empty") >= 0)
                            {
                                m_hitObject = null;
                                m_hitObjectCheck = null;
                                return;
                            }

                            // An "Empty" target is turned into null, so the popup shows an empty
                            // before side.
                            if (m_hitObjectCheck.name.IndexOf("Empty") >= 0)
                            {
                                m_hitObjectCheck = null;
                            }

                            // Checks whether the dragged player is missing from the All member
                            // array.
                            int[] userArray = TeamUtility.GetTeamMemberArray(UserTeamCategory.All);

                            bool blResult = true;
                            for (int i = 0; i < userArray.Length; i++) {
                                if (userArray[i] == m_playerIndex) {
                                    blResult = false;
                                    break;
                                }
                            }

                            // A dragged player who is in no slot has their data object hidden
                            // while the popup is open.
                            if (blResult) {
                                if (m_teamPlayerSetting.IsUserPlayerIndex(m_playerIndex))
                                {
                                    m_teamPlayerSetting.GetDataObj(true,m_playerIndex).SetActive(false);
                                }
                            }

                            // PopUp orID
                            StepChange.Invoke(TeamScene.eTeamSceneStep.ChangePlayer);
                            PopUpGroup.gameObject.SetActive(true);

                            // For model targets the target is passed first and the dragged player
                            // second, the reverse of the list-row calls.
                            PopUpGroup.SetPlayer(
                                                 beforeIndex,
                                                 m_hitObjectCheck,
                                                 m_playerIndex,
                                                 m_hitObject);
                            m_hitObject = null;
                            m_hitObjectCheck = null;

                            m_isListDrag = false;
                            
                        } else {
                            // Dropped onto nothing: the temporary list model, if any, is removed
                            // and the list-drag mark is cleared.
                            if (m_teamPlayerSetting.IsUserPlayerIndex(m_selectListIndex)) {
                                m_teamPlayerSetting.RemoveUserPlayerIndex(m_selectListIndex);
                            }
                            m_isListDrag = false;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// クリック解除
    /// </summary>
    protected virtual void MouseUp()
    {        
        // Ends the drag and snaps the held model back; m_hitObject must be non-null, which is why
        // callers check it or only call this for the own team.
        m_isDragModeOn = false;
        m_isModelDrag = false;
        m_hitObject.transform.localPosition = m_defaultPos;
        m_teamPlayerSetting.SetStateObjectPosition(m_playerIndex, m_defaultPos);
        ListPoolEnableAccess(true);
    }

    /// <summary>
    /// ドラックされているかどうか。
    /// </summary>
    /// <param name="in_offset"></param>
    /// <returns></returns>
    protected virtual bool MoveCheck(Vector3 in_offset)
    {
        // A drag is recognised once either axis moves at least 30 pixels: (25,31) counts, (29,29)
        // does not.
        if (Mathf.Abs(in_offset.x) >= 30) {
            return true;
        }

        if (Mathf.Abs(in_offset.y) >= 30) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Signature of CallBackPlayerDetailDraw, which DrawPlayerDetail invokes after the detail
    /// window is initialised.
    /// </summary>
    public delegate void PlayerDetailDraw();

    /// <summary>
    /// プレイヤーディテールを書く関数
    /// </summary>
    /// <param name="in_playerData"></param>
    /// <param name="in_userPlayerData"></param>
    /// <param name="in_isCreate"></param>
    /// <param name="in_isUser"></param>
    /// <returns></returns>
    public IEnumerator DrawPlayerDetail(
        PlayerData in_playerData, UserPlayerData in_userPlayerData,
        bool in_isCreate = true, bool in_isUser = true)
    {
        // Change The Other Touch3
        if (!Singleton<GameStateManager>.Instance.IsFinishTutorial)
        {
            // Before the tutorial ends the detail window is neither shown nor hidden.
            yield break;
        }

        // Any temporary list model is removed before the detail view opens or closes.
        if (m_teamPlayerSetting.IsUserPlayerIndex(m_selectListIndex))
        {
            m_teamPlayerSetting.RemoveUserPlayerIndex(m_selectListIndex);
        }

        // 生成時処理
        if (in_isCreate)
        {
            _SimpleStatusGroup.OnCloseNonCallBack(false);
            RightButton.gameObject.SetActive(false);

            PlayerDetail detail = null;
            // The window is created only once, parented to m_uiPanel at scale 1, and reused on
            // later calls.
            if (m_playerDetailsObj == null)
            {
                m_playerDetailsObj = Instantiate(
                                                    PlayerDetailsPrefab) as GameObject;
                m_playerDetailsObj.transform.parent = m_uiPanel.gameObject.transform;
                m_playerDetailsObj.transform.localScale = new Vector3(1, 1, 1);
                detail = m_playerDetailsObj.GetComponent<PlayerDetail>();
            }

            if (m_playerDetailsObj != null)
            {
                m_playerDetailsObj.SetActive(true);

                if (detail == null)
                {
                    detail = m_playerDetailsObj.GetComponent<PlayerDetail>();
                }
                detail.NewIconActive = false;

                // The header title depends on context: the starting-five title before a match or
                // when coming from a match, and the set title in normal editing; otherwise it is
                // left unchanged.
                if (TeamUtility.IsBeforeMatch
                || Singleton<GameStateManager>.Instance.PrevScene == GameScene.PlayByPlay
                   || Singleton<GameStateManager>.Instance.PrevScene == GameScene.Match) {
                    Singleton<GrandMenuManager>.Instance.TopTitleText = TextDataManagerBase<TextResources>.Change("TEAM_TITLE_STARTING_FIVE");
                } else if (TeamUtility.IsNormalEdit) {
                    Singleton<GrandMenuManager>.Instance.TopTitleText = TextDataManagerBase<TextResources>.Change("TEAM_TITLE_SET");
                }
                // The window is sized from the panel's view width, and the coroutine waits for it
                // before the scene state and callback are updated.
                yield return StartCoroutine(detail.Init((int)m_uiPanel.GetViewSize().x,
                                                        in_playerData, in_userPlayerData, true, in_isUser, 0));

                // Finds the scene controller by the object name "SceneState" on each call, so that
                // object must exist in the scene.
                TeamScene teamSceneObj = GameObject.Find("SceneState").GetComponent<TeamScene>();
                teamSceneObj.IsStatsDraw = false;
                teamSceneObj.LeftButtonLabelText = TextDataManagerBase<TextResources>.Change("COMMON_BUTTON_BACK");

                // The external callback runs only on the create path, after initialisation.
                if (CallBackPlayerDetailDraw != null) {
                    CallBackPlayerDetailDraw.Invoke();
                }
            }
        }
        // 破棄時処理
        else
        {
            // Closing keeps the instance but resets and hides it for the next opening.
            if (m_playerDetailsObj != null)
            {
                PlayerDetail detail = null;
                detail = m_playerDetailsObj.GetComponent<PlayerDetail>();

                detail.Reset();
                m_playerDetailsObj.SetActive(false);
            }
        }
    }

    public bool IsOnDragPlayerModel()
    {
        // True from the moment a list drag starts creating a model until MouseUp or the creation
        // callback clears the flags, and during any court drag.
        return m_isModelDrag || m_isDragModeOn;
    }

    /// <summary>
    /// Used by SwapModel to place the swap effects; derived classes must assign it before a swap
    /// runs.
    /// </summary>
    protected TeamScene m_TeamScene;

    /// <summary>
    /// index runs from 0 to 9: own-team or partner slot positions, with 0–4 for starting and 5–9
    /// for bench.
    /// </summary>
    public Vector3 GetModelPosition(int index, bool isUser)
    {
        if (isUser) {
            return m_modelLocalPositionArray[index];
        }
        return m_modelPartnerLocalPositionArray[index];
    }
    private Vector3 m_screenPoint;

    public enum eMemberType
    {
        /// <summary>
        /// Values are distinct bits so beforeFlg | afterFlg in OnClickOk can detect a
        /// starting/bench pair by comparing with MULTI.
        /// </summary>
        NONE = 1 << 0,
        STAMEN = 1 << 1,
        BENTCH = 1 << 2,
        MULTI = STAMEN | BENTCH
    }

    /// <summary>
    /// Team marker parsed from the third '_' field of a model name; 0 means the own team.
    /// </summary>
    private int m_checkUser = 0;
    protected bool m_isArrowPush = false;
    /// <summary>
    /// Gates the touch-began check in _Update together with m_isDragEnd; this class only reads
    /// them.
    /// </summary>
    protected bool m_isMoveEnd = true;
    protected bool m_isDragEnd = false;
    protected Vector3 m_vBeforePos = Vector3.zero;
    /// <summary>
    /// Cleared at start and set by the first OnClickOk; the quarter-3 tutorial touch path is open
    /// only while it is false.
    /// </summary>
    private bool m_isTutorial = false;
    /// <summary>
    /// True while the held model came from a list drag; it blocks list rows as drop targets and is
    /// cleared at the end of a drop.
    /// </summary>
    private bool m_isListDrag = false;
    /// <summary>
    /// Whether the player picked in the list is already in the shown category, in which case no new
    /// model is created.
    /// </summary>
    private bool m_isDup = false;

    /// <summary>
    /// Latched once a touch passes the drag threshold, and cleared at the end of that touch.
    /// </summary>
    private bool m_isDragCheck = false;
}
