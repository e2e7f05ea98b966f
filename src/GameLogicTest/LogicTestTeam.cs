/*
 * Switches a team-setup screen between the user's team and the opponent's team, both held on the
 * shared GameLogicTestScene. m_TeamType records which side is shown, and the title and button
 * labels are set to match. LogicTestTeamInfo redraws from the matching team, while
 * LogicTestTeamSelect reads m_TeamType to decide which side a picked team replaces.
 */
using UnityEngine;

namespace GameLogicTest
{
    public class LogicTestTeam : MonoBehaviour
    {
        public enum TeamType
        {
            My, //!<自分のチーム
            Opp,//!<相手のチーム
        }

        [Header("----- 現在編集中のチーム -----")]
        public TeamType m_TeamType = TeamType.My;

        [Header("----- SceneState -----")]
        public GameLogicTestScene m_SceneState = null;

        [Header("----- タイトル -----")]
        public UILabel m_Title = null;

        [Header("----- ボタンテキスト -----")]
        public UILabel m_ButtonText = null;

        [Header("----- チーム -----")]
        public LogicTestTeamInfo m_Team = null;

        [Header("----- チーム選択 -----")]
        public LogicTestTeamSelect m_TeamSelect = null;

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Always resets to the user's team, whichever side was showing when the screen was last
        /// closed.
        /// </summary>
        public void InitTeamData()
        {
            gameObject.SetActive(true);
            m_TeamType      = TeamType.My;
            m_Title.text    = "自チーム設定";
            m_ButtonText.text = "相手チーム";

            //チームの情報をきれいに
            m_Team.InitTeamData(m_SceneState.m_UserTeam);
        }

        //ボタンcallback
        public void OnClickButton()
        {
            // The button label always names the other side, the one a press switches to.
            if (m_TeamType == TeamType.My)
            {
                //相手チームの表示に切り替え
                m_TeamType      = TeamType.Opp;
                m_Title.text    = "相手チーム設定";
                m_ButtonText.text = "自チーム";

                //チームの情報をきれいに
                m_Team.InitTeamData(m_SceneState.m_OppTeam);
            }
            else
            {
                //自チームの表示に切り替え
                m_TeamType      = TeamType.My;
                m_Title.text    = "自チーム設定";
                m_ButtonText.text = "相手チーム";

                //チームの情報をきれいに
                m_Team.InitTeamData(m_SceneState.m_UserTeam);
            }
        }

        //ボタンcallback
        public void OnClickTeamSelect()
        {
            m_TeamSelect.InitTeamSerect();
        }

        /// <summary>
        /// Hides this screen first, then asks the scene to show its top menu.
        /// </summary>
        public void OnClickBackButton()
        {
            End();
            m_SceneState.InitTop();
        }

        public void End()
        {
            gameObject.SetActive(false);
        }
    }
}
