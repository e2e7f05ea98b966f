/*
 * Fills the owner profile screen once the scene load and the game start have both finished. Start
 * is a coroutine that fades out at once, polls GameStateManager.IsFinishSceneLoad each frame and
 * hides groupPanel. In the StartGame callback it then sends a friend-list request. The response
 * callback fills every label from the user data, the team master data and the level table, then
 * starts a 0.5-second fade-in whose completion reveals the panel and plays startTween.
 */
using System.Collections;
using System.Collections.Generic;
using Network;
using UnityEngine;

/// <summary>
/// オーナー編集シーン
/// </summary>
public class OwnerScene : MonoBehaviour
{
    #region serialized data fields

    [SerializeField]
    [Header("ロード終了時まで表示させたくないパネル")]
    private UIPanel groupPanel;     // ロード終了時まではくらくしておく

    [SerializeField]
    [Header("ロード終了時に呼ぶTween")]
    private UIPlayTween startTween; // ロード終了時に呼ぶ

    [Header("各種オーナー情報のラベル")]
    [SerializeField]
    private UILabel ownerNameValue;     // ニックネーム

    /// <summary>
    /// Its inspector text acts as a caption; Start appends ':' and the formatted user id to it.
    /// </summary>
    [SerializeField]
    private UILabel ownerIdValue;       // ユーザーID

    [SerializeField]
    private UILabel teamLevelValue;     // レベル

    [SerializeField]
    private UILabel teamExpValue;       // 経験値

    [SerializeField]
    private UILabel nextLevelValue;     // 次のレベルまで

    [SerializeField]
    private UILabel friendCountValue;   // フレンド数ラベル

    [SerializeField]
    private UILabel teamNameValue;   // チーム名ラベル

    [SerializeField]
    private UILabel totalLoginValue;    // トータルログイン数

    /// <summary>
    /// Its inspector text is used as the format string: Start puts the owned player count in {0}
    /// and the maximum in {1}.
    /// </summary>
    [SerializeField]
    private UILabel playerCountValue;   // 選手保持ラベル

    [SerializeField]
    [Header("チーム画像")]
    private UISprite teamSprite;        // チーム画像

    [Header("経験値バー")]
    [SerializeField]
    private GameObject expBar;          // 経験値バー

    #endregion

    private IEnumerator Start()
    {
        Singleton<FadeManager>.Instance.FadeOut(0f, null);

        //シーン遷移ロードに時間がかかる場合、フェードインがフェードアウトしてしまう。
        //の対策系コード、ロードが終わるまでループ処理の中で待つ
        while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad) {
            yield return null;
        }

        // Kept invisible until the fade-in completes, so labels are not seen before they are
        // filled.
        groupPanel.alpha = 0;

        DebugManager.GetInstance();

        Debug.Log("<color=lime>TopScene Start</color>");

        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            Singleton<GrandMenuManager>.Instance.BackCallback = () => Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top);

            UnityEngine.Debug.Log("<color=red>Total " + Singleton<GameStateManager>.Instance.StopTimer() + " [msec]</color>");

            // フレンド数取得してくる.
            MessageFriendGetList msg = new MessageFriendGetList(result =>
            {
                // The short loading indicator is drawn here and destroyed at the end of this same
                // callback.
                LoadingManager.Instance.ShortLoadingDraw(true);
                MessageFriendGetList results = result as MessageFriendGetList;
                UserData user = Singleton<GameStateManager>.Instance.User.Value;

                //チームデータを取得
                DataBase.OriginalTeamData originalTeam = DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(user.original_team_id);

                // nowExp is the exp value of the level table row for the current level, used both
                // to compute the remaining amount and as the bar's full width.
                int nowExp = DataBase.ManagerBase<DataBase.TeamLevels, DataBase.TeamLevelData>.Get(user.level).exp;

                // With a row value of 500 and 320 user exp, nextExp is 180 and the bar below is
                // scaled to 320/500 = 0.64 in x.
                int nextExp = nowExp - user.exp;

                // Produces text such as '<label> : 12/30': the localized label, the number of
                // returned friends, and max_friend_cnt from the same level row.
                friendCountValue.text = string.Format("{0} : {1}/{2}", DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_FRIEND"), results.Friends.Count, DataBase.ManagerBase<DataBase.TeamLevels, DataBase.TeamLevelData>.Get(user.level).max_friend_cnt);
                ownerNameValue.text = user.nickname;
                ownerIdValue.text = ownerIdValue.text + ":" + UserDataUtility.GenerateUserIdString(NetworkManager.Instance.UserId);
                teamLevelValue.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_TEAM_LEVEL") + user.level;
                teamExpValue.text = user.exp.ToString();
                nextLevelValue.text = nextExp.ToString();
                teamNameValue.text = DataBase.TextDataManagerBase<DataBase.OriginalTeamNames>.Change(originalTeam.original_team_id); // ロケ対応
                totalLoginValue.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_LOGIN_DAY"), Singleton<GameStateManager>.Instance.User.Value.login_days); // ロケ対応
                playerCountValue.text = string.Format(playerCountValue.text, Singleton<GameStateManager>.Instance.UserPlayers.Value.Count, user.MaxPlayerCnt);
                teamSprite.spriteName = originalTeam.team_logo_id;
                expBar.transform.localScale = new Vector3(((float)user.exp / (float)nowExp), 1, 1);

                Singleton<FadeManager>.Instance.FadeIn(0.5f, () =>
                {
                    groupPanel.alpha = 1;
                    startTween.Play(true);
                });

                LoadingManager.Instance.DestroyObj();
                return true;
            });
            msg.Send();
        });
    }

    /// <summary>
    /// ニックネーム変更ボタンを押された.
    /// </summary>
    public void OnNameChange()
    {
        Singleton<GameStateManager>.Instance.GotoScene(GameScene.NameChange);
    }

    /// <summary>
    /// チーム変更ボタンを押された.
    /// </summary>
    public void OnTeamChange()
    {
        Singleton<GameStateManager>.Instance.GotoScene(GameScene.TeamChange);
    }
}
