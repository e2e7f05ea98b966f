/*
 * Drives the pre-match panel for a friendly or unfriendly match against another user. SetupData
 * records the chosen opponent in the shared GameStateManager and asks the scene to fetch that
 * user's team. The callback stores the team and players there too, then moves on to the team scene
 * through OnNextTeamScene. The back button instead runs the action handed to SetupData. One push
 * flag, cleared by SetupData, lets only one of these exits run per setup, and display helpers fill
 * the inherited title, user and opponent widgets.
 */
using System;
using UnityEngine;
using System.Linq;
using DataBase;
using GameDecisions;
using StateTypes = GameDecisions.StateTypes;
using OriginalTeamNamesManager = DataBase.OriginalTeamNames;

namespace RENLEZA.UserMatch
{
    public class FriendlyMatchInfo : MatchInfoBase
    {
		private FriendlyMatchScene m_scene;
		
		/// <summary>
		/// Finds the FriendlyMatchScene among the parents on first use and caches it; if none is
		/// found it returns null and searches again on the next access.
		/// </summary>
		public FriendlyMatchScene Scene
		{
			get
			{
				if (m_scene == null)
				{
					m_scene = this.GetComponentInParent<FriendlyMatchScene>();
				}
				return m_scene;
			}
		}


        [SerializeField, Header("---○ / ○試合")]
        private UILabel TitleMatchCount;

        [Header("---相手のチーム総合力"),SerializeField]
		private UILabel OpponentTotalPower;

        [Header("---ユーザーのチーム総合力"), SerializeField]
        private UILabel UserTotalPower;

		[SerializeField, Header("---コストを消費しない事の説明")]
		private UILabel Explanation;

		private System.Action m_backStep;

        /// <summary>
        /// Set by whichever of the next and back paths runs first, so repeated taps or the other
        /// path are ignored until SetupData clears it again.
        /// </summary>
        private bool m_isPush;

        // 対戦してる相手のデータ(ユーザー)
        private Network.FriendlyMatchOpponentData m_fmOpponentData;

		public bool Active
		{
			get { return gameObject.activeSelf; }
			set { gameObject.SetActive(value); }
		}

		public System.Action ActiveControl
		{
			get;
			set;
		}

        public void SetupData(Network.FriendlyMatchOpponentData in_fmOpponentData, System.Action in_backStep)
        {
            // Runs the base Start explicitly on every setup, before the push flag, back action and
            // opponent are replaced.
            base.Start();
            m_isPush = false;
            m_backStep = in_backStep;
			// Only the id, team id, nickname and level are copied into the opponent record that
			// GameStateManager holds for other scenes; the friendship state is applied separately
			// on the next line.
			var opponent = new Network.OpponentUserData{
    			user_id = in_fmOpponentData.user.user_id,
    			original_team_id = in_fmOpponentData.user.original_team_id,
    			nickname = in_fmOpponentData.user.nickname,
    			level = in_fmOpponentData.user.level
    		};
			opponent.SetFriendshipStatus(in_fmOpponentData.friendship_state);
            Singleton<GameStateManager>.Instance.OpponentUser = opponent;
            m_fmOpponentData = in_fmOpponentData;

            // A team request is sent only for these two match types; for any other type nothing is
            // fetched and only the back button can leave the panel.
            if (FriendlyMatchScene.CurrentUserMatchType == UserMatchType.FriendlyMatch)
            {
                FriendlyMatchScene.CommunicateToGetFriendlyOpponentTeam(
                    m_fmOpponentData.user.user_id,
                    CallbackMessageFriendlyMatchGetOpponentTeam
                    );
            }
            else if (FriendlyMatchScene.CurrentUserMatchType == UserMatchType.UnFriendlyMatch)
            {
                FriendlyMatchScene.CommunicateToGetUnFriendlyOpponentTeam(
                    m_fmOpponentData.user.user_id,
                    CallbackMessageFriendlyMatchGetOpponentTeam
                    );
            }
        }

        // 「次へ」ボタン
        public void OnNextTeamScene()
        {
            if (m_isPush) { return; }
            m_isPush = true;

            /***********************************************************/
            // ゲームのデシジョンクラスを初期化し、シーン遷移
            // 疲れ度加味の値も初期化
            GameDecision.Clear();
            // Decisions and tiredness are cleared before the match type is set and the scene
            // changes, so the team scene starts without values from an earlier match.
            GamePlayerUtillity.ClearPlayersTiredness();
            /***********************************************************/
            TeamUtility._MatchType = StateTypes.MatchType.FriendlyMatch;

            Singleton<GameStateManager>.Instance.GotoScene(GameScene.Team, false);
        }

        // 「戻る」ボタン
        public void OnBackStep()
        {
            if (m_isPush) { return; }
            m_isPush = true;

            m_backStep();
        }

        #region FriendlyMatch関連コールバックメッセージ
        //-----------------------------------------------------------------------------------
        // クリックしたら相手の情報を取得しにいく
        //-----------------------------------------------------------------------------------
        private bool CallbackMessageFriendlyMatchGetOpponentTeam(Network.OpponentTeamData opponentTeam, Network.UserPlayerData[] opponentPlayers)
        {
            // When the team is missing or the player list is null or empty, it returns false
            // without touching GameStateManager or leaving the panel.
            if (opponentTeam == null)
            {
                return false;
            }
            if (opponentPlayers == null || opponentPlayers.Length <= 0)
            {
                return false;
            }
            
            var gm = Singleton<GameStateManager>.Instance;
            gm.OpponentTeam = opponentTeam;
            // ToList builds a new list from the received array, and the opponent's players are
            // then stored in GameStateManager alongside the team.
            gm.OpponentPlayers = opponentPlayers.ToList();

            // 次の対戦チーム情報
            OnNextTeamScene();
            return true;
        }
        #endregion

        #region 情報表示メソッド
        private void SetTitleData(int in_nowCount, int in_maxCount)
        {
            m_Title.text = TextDataManager.Change(TextResources.COMMON_FRIENDLY_MATCH);

            // ○ / ○試合
            TitleMatchCount.text = TextRecouceCheckKey.CheckTextResourcesKey(
                        "FRIENDLYMATCH_GAME_COUNT_RESULT",
                        "{0} / {1}試合 No",
                        in_nowCount,
                        in_maxCount
                        );
        }

        private void SetUserData(Network.UserData in_userData, Network.UserTeamData in_userTeamData)
        {
            m_UserTeamName.text = OriginalTeamNamesManager.Change(in_userData.original_team_id);
            m_UserName.text = in_userData.nickname;
            m_UserLevel.text = TextDataManager.Change(TextResources.COMMON_LV) + in_userData.level;

            UISprite userLogoSp = m_UserLogo;
            // The same logo id is used for both the background logo and the foreground logo.
            var logoID = OriginalTeams.Get(in_userData.original_team_id).team_logo_id;
            m_UserBgLogo.spriteName = logoID;
            userLogoSp.spriteName = logoID;

            UserTotalPower.text = TeamUtility.GetTeamTotalPower(in_userTeamData, true, true).ToString();
        }

        private void SetOpponentData(Network.FriendData in_friendData, Network.OpponentTeamData in_opponentTeamData)
        {
            m_OpponentTeamName.text = OriginalTeamNamesManager.Change(in_friendData.original_team_id);
            m_OpponentName.text = in_friendData.nickname;
            m_OpponentLevel.text = TextDataManager.Change(TextResources.COMMON_LV) + in_friendData.level;

            UISprite opponentLogoSp = m_OpponentLogo;
            var logoID = OriginalTeams.Get(in_friendData.original_team_id).team_logo_id;
            m_OpponentBgLogo.spriteName = logoID;
            opponentLogoSp.spriteName = logoID;

            // チーム総合力
            TeamUtility.SetPartnerTeamData(in_opponentTeamData);
            // This reads the partner data that SetPartnerTeamData has just stored, so the two
            // calls must stay in this order.
            OpponentTotalPower.text = TeamUtility.GetTeamTotalPower(TeamUtility._PartnerTeamData, false, true).ToString();
        }
        #endregion
    }
}
