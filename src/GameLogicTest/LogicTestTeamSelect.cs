/*
 * Lists the saved teams in a pooled list. Depending on the menu type, a picked team is either
 * loaded into the side LogicTestTeam is editing or deleted. Picking stores the selection id,
 * copies the saved team into the scene's team object, refreshes the game state's player list and
 * the team view, hands the team to TeamUtility and saves the ids. Deleting asks for confirmation,
 * removes the entry, renumbers the remaining ids to list positions, rewrites the selected ids to
 * match and saves both.
 */
using UnityEngine;
using System.Collections;

namespace GameLogicTest
{
    public class LogicTestTeamSelect : MonoBehaviour
    {
        public enum TeamMenuType
        {
            Select,     //!<チームの選択
            Delete,     //!<チームの削除
        }

        [Header("--- チーム選択タイプ ---")]
        public TeamMenuType m_MenyuType = TeamMenuType.Select;

        [Header("--- UIRoot ---")]
        public GameObject m_UiRoot  = null;

        [Header("--- UIRoot ---")]
        public GameObject m_Camera  = null;

        [Header("--- SceneState ---")]
        public GameLogicTestScene m_SceneState = null;

        [Header("--- LogicTestTeam ---")]
        public LogicTestTeam m_Team = null;

        [Header("--- TeamListPool ---")]
        public CListPoolCreator m_TeamListPool = null;

        public LogicTestTeamInfo m_LogicTestTeamInfo = null;

        // Use this for initialization
        void Start()
        {
        }
	
        // Update is called once per frame
        void Update()
        {
        }

        //ソートチェック
        private static int SortTeamList(LogicTestTeamData a , LogicTestTeamData b)
        {
            // Returns a positive number when b has the larger id, so List.Sort puts higher ids
            // first: ids 0, 2, 1 become 2, 1, 0.
            return b.id - a.id;
        }
        
        //チームの選択
        public void InitTeamSerect(TeamMenuType _type = TeamMenuType.Select)
        {
            // With no save data or no team list, the menu does not open and m_MenyuType is left
            // unchanged.
            if (LogicTestStateManager.m_SaveData == null)
            {
                return;
            }

            if (LogicTestStateManager.m_SaveData.m_Teams == null)
            {
                return;
            }

            m_MenyuType = _type;
            m_Camera.SetActive(true);
            // Sorts the saved list in place, so m_Teams itself stays in descending id order after
            // the menu opens. The view gets an ArrayList built from that list.
            LogicTestStateManager.m_SaveData.m_Teams.Sort(SortTeamList);
            m_TeamListPool.initTableView(new ArrayList(LogicTestStateManager.m_SaveData.m_Teams), null, 0);
            
            //リストの選択処理
            if (_type == TeamMenuType.Select)
            {
                // Callbacks are set after initTableView, so every pooled item reports its team id
                // to the handler for the current mode.
                for (int i = 0; i < m_TeamListPool.ItemPool.Count; i++)
                {
                    LogicTestTeamListItem teamListItem = m_TeamListPool.ItemPool[i].GetComponent<LogicTestTeamListItem>();
                    teamListItem.callBack = OnClickTeamListCallback;
                }
            }
            else
            {
                for (int i = 0; i < m_TeamListPool.ItemPool.Count; i++)
                {
                    LogicTestTeamListItem teamListItem = m_TeamListPool.ItemPool[i].GetComponent<LogicTestTeamListItem>();
                    teamListItem.callBack = OnClickTeamListDeleteCallback;
                }
            }
        }

        //閉じる
        public void EndTeamSerect()
        {
            m_Camera.SetActive(false);
        }

        #region - CallBack -
        //リスト選択の時のコールバック
        public void OnClickTeamListCallback(int _id)
        {
            // _id comes from the list item. The handler stores it as the selection id first, so
            // the GetNowUserTeam and GetNowOppTeam calls that follow read the team picked here.
            LogicTestTeamData teams = LogicTestStateManager.m_SaveData.GetTeam(_id);
            if (m_Team.m_TeamType == LogicTestTeam.TeamType.My)
            {
                //自チームデータ更新

                Debug.Log("自チーム更新");
                LogicTestStateManager.m_TeamSetting.userTeamId  = _id;
                LogicTestStateManager.m_SaveData.GetNowUserTeam().ChangeTeamData(ref m_SceneState.m_UserTeam);
                Singleton<GameStateManager>.Instance.UserPlayers.UpdateData(LogicTestStateManager.m_SaveData.GetNowUserTeam().players);

                //チーム情報を更新
                m_LogicTestTeamInfo.InitTeamData(m_SceneState.m_UserTeam);

                TeamUtility.SetUserTeamData(m_SceneState.m_UserTeam);
            }
            else
            {
                //敵更新
                Debug.Log("相手チーム更新");
                LogicTestStateManager.m_TeamSetting.oppTeamId  = _id;
                LogicTestStateManager.m_SaveData.GetNowOppTeam().ChangeTeamData(ref m_SceneState.m_OppTeam);

                // The opponent roster is cleared and refilled with Clone results of each saved
                // player. The user side instead hands the saved players list straight to
                // UpdateData.
                Singleton<GameStateManager>.Instance.OpponentPlayers.Clear();
                foreach (Network.UserPlayerData _data in LogicTestStateManager.m_SaveData.GetNowOppTeam().players)
                {
                    Network.UserPlayerData copyData = _data.Clone() as Network.UserPlayerData;
                    Singleton<GameStateManager>.Instance.OpponentPlayers.Add(copyData);
                }

                //チーム情報を更新
                m_LogicTestTeamInfo.InitTeamData(m_SceneState.m_OppTeam);

                TeamUtility.SetPartnerTeamData(m_SceneState.m_OppTeam);
            }

            //保存
            LogicTestSaveManager.TeamIdSettingSave();

            //抜ける
            EndTeamSerect();
        }

        //チーム削除コールバック
        public void OnClickTeamListDeleteCallback(int _id)
        {
            // Nothing changes until the first dialog button is pressed; the second button only
            // closes the dialog.
            SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.TWO, "削除しますか？",
                () =>
                {

                    // Walks the list to the position of the team with this id. After the
                    // descending sort, a team's id and its position can differ, e.g. ids 2, 1, 0
                    // sit at positions 0, 1, 2.
                    int index = 0;
                    foreach (LogicTestTeamData _data in LogicTestStateManager.m_SaveData.m_Teams)
                    {
                        if (_data.id == _id)
                        {
                            break;
                        }

                        index++;
                    }

                    //削除
                    LogicTestStateManager.m_SaveData.m_Teams.RemoveAt(index);

                    //番号振り直し
                    int oldUserId = LogicTestStateManager.m_TeamSetting.userTeamId;
                    int oldOppId  = LogicTestStateManager.m_TeamSetting.oppTeamId;
                    index = 0;
                    // Renumbers id and team_no to list positions and moves both saved selections
                    // along, e.g. remaining ids 3, 1, 0 become 0, 1, 2, and a user selection of 3
                    // becomes 0. Old ids are read first because the loop overwrites each id as it
                    // goes.
                    foreach (LogicTestTeamData _data in LogicTestStateManager.m_SaveData.m_Teams)
                    {
                        if (_data.id == oldUserId)
                        {
                            LogicTestStateManager.m_TeamSetting.userTeamId = index;
                        }
                        if (_data.id == oldOppId)
                        {
                            LogicTestStateManager.m_TeamSetting.oppTeamId = index;
                        }
                        _data.id            = index;
                        _data.team.team_no  = index;
                        index++;
                    }

                    LogicTestSaveManager.EasyTeamSave();
                    LogicTestSaveManager.TeamIdSettingSave();

                    //抜ける
                    EndTeamSerect();

                    SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, "削除しました",
                        () =>
                        {
                            SimpleDialogManager.Instance.Exit();
                        }
                        );

                }, 
                () =>
                {
                    SimpleDialogManager.Instance.Exit();
                });
        }
        #endregion
    }
}
