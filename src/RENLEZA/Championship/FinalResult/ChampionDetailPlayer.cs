/*
 * Fills one row of a team's player list in the championship results. Setup fills the attached
 * PlayerWindow and, for a non-null player, the child PlayerFace; a click opens the player detail
 * through the Flow found among the parents. Component lookups are cached on first success. The
 * list-item hooks inherited from AbstractPlayerListItem do nothing here, and rows are filled
 * through Setup instead.
 */
using Network;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// 最強チーム、負けたチーム、自分のチームの選手一覧の選手一人分
    /// </summary>
    [RequireComponent(typeof(PlayerWindow))]
    public class ChampionDetailPlayer : AbstractPlayerListItem
    {
        /// <summary>
        /// フローを取り扱うコンポーネント
        /// </summary>
        private Flow m_flow;
        /// <summary>
        /// 対象選手の表示欄
        /// </summary>
        private PlayerWindow m_playerIndicator;
        /// <summary>
        /// 対象選手のフェイス
        /// </summary>
        private PlayerFace m_playerFace;

        /// <summary>
        /// フローのコンポーネント
        /// </summary>
        public Flow Flow
        {
            get
            {
                if (m_flow == null)
                {
                    // The search goes upward, so the row must sit under a Flow for OnClickDetail
                    // to work.
                    m_flow = GetComponentInParent<Flow>();
                }
                return m_flow;
            }
        }
        /// <summary>
        /// 選手の表示欄のコンポーネント
        /// </summary>
        public PlayerWindow PlayerIndicator
        {
            get
            {
                if (m_playerIndicator == null)
                {
                    m_playerIndicator = GetComponent<PlayerWindow>();
                }
                return m_playerIndicator;
            }
        }
        /// <summary>
        /// 選手のフェイスのコンポーネント
        /// </summary>
        public PlayerFace PlayerFace
        {
            get
            {
                if (m_playerFace == null)
                {
                    m_playerFace = Utility.GetComponentInChildren<PlayerFace>(this, true);
                }
                return m_playerFace;
            }
        }

        /// <summary>
        /// 選手の表示欄の設定
        /// </summary>
        /// <param name="userPlayer">対象選手</param>
        /// <param name="originalTeamId">対象選手が所属する最強チームのID</param>
        /// <param name="coroutineTarget">コルーチンによる読み込みを行いたい時に渡す、読み込みを開始するコンポーネント</param>
        public void Setup(UserPlayerData userPlayer, int originalTeamId, MonoBehaviour coroutineTarget)
        {
            // 選手情報の設定
            PlayerIndicator.Setup(userPlayer);
            // The face is set up only for a real player. A null row keeps whatever face it showed
            // before, and ChampionDetailPopup hides such rows.
            if (userPlayer != null)
            {
                // The coroutine target is assigned before the face's Setup, so that Setup already
                // sees it.
                PlayerFace.Model3DCoroutineTarget = coroutineTarget;
                PlayerFace.Setup(userPlayer.player_id, originalTeamId);
            }
        }
        /// <summary>
        /// クリックした時にプレイヤー詳細を開く
        /// </summary>
        public void OnClickDetail()
        {
            Debug.Log("<color=gray>OnClickPlayerDetail</color>");
            // Rows without a player ignore the click.
            if (PlayerIndicator.UserPlayer != null)
            {
                Flow.OpenPlayerDetail(PlayerIndicator.UserPlayer, PlayerFace.TeamId);
            }
        }

        protected override void init()
        {
        }

        protected override bool moveCheck()
        {
            // Always reports false for this row type.
            return false;
        }

        public override void setUpListData(object in_listOneData)
        {
        }
        
    }


}
