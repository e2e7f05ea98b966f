/*
 * Fills the championship-result popup that shows one team's summary and its best players from a
 * ChampionResultData. Setup writes the owner's name, level, id, team name and logo, win and loss
 * counts, win rate and goal difference. It then sorts the owner's valid players by total power and
 * spreads them over the fixed rows already under the best-player grid. The popup object ends Setup
 * inactive; showing it is a separate step.
 */
using System.Linq;
using DataBase;
using Network;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// 最強チーム、負けたチーム、自分のチームの成績
    /// </summary>
    public sealed class ChampionDetailPopup : AbstractPopup
    {
        #region 基本情報

        /// <summary>
        /// オーナー名を表示するラベル
        /// </summary>
        [Header("UI")]
        [Header("--- オーナー名を表示するラベル ---")]
        [SerializeField]
        private UILabel m_ownerNameLabel;
        /// <summary>
        /// オーナーチームレベルを表示するラベル
        /// </summary>
        [Header("--- オーナーチームレベルを表示するラベル ---")]
        [SerializeField]
        private UILabel m_ownerLvLabel;
        /// <summary>
        /// オーナーユーザーIDを表示するラベル
        /// </summary>
        [Header("--- オーナーユーザーIDを表示するラベル ---")]
        [SerializeField]
        private UILabel m_userIdLabel;
        /// <summary>
        /// オーナーチーム名を表示するラベル
        /// </summary>
        [Header("--- オーナーチーム名を表示するラベル ---")]
        [SerializeField]
        private UILabel m_ownerTeamNameLabel;
        /// <summary>
        /// オーナーチームのロゴを表示するスプライト
        /// </summary>
        [Header("--- オーナーチームのロゴを表示するスプライト ---")]
        [SerializeField]
        private UISprite m_ownerTeamLogoSprite;
        /// <summary>
        /// 勝ち数と負け数を表示するラベル
        /// </summary>
        [Header("--- 勝ち数と負け数を表示するラベル ---")]
        [SerializeField]
        private UILabel m_totalWinLoseLabel;
        /// <summary>
        /// 勝率を表示するラベル
        /// </summary>
        [Header("--- 勝率を表示するラベル ---")]
        [SerializeField]
        private UILabel m_winningPercentageLabel;
        /// <summary>
        /// 得失点差を表示するラベル
        /// </summary>
        [Header("--- 得失点差を表示するラベル ---")]
        [SerializeField]
        private UILabel m_goalDifferenceLabel;
        /// <summary>
        /// 勝率
        /// </summary>
        [SerializeField]
        [Header("--- 勝率 ---")]
        [Range(0f, 1f)]
        private float m_winningPercentage;

        #endregion

        #region ベスト選手

        /// <summary>
        /// ベスト選手の欄を整列するグリッド
        /// </summary>
        [Header("--- ベスト選手の欄を整列するグリッド ---")]
        [SerializeField]
        private UIGrid m_bestPlayersGrid;

        #endregion

        /// <summary>
        /// Identifies this popup as the ChampionDetail step of the result sequence.
        /// </summary>
        public override Kind PopupKind { get { return Kind.ChampionDetail; } }

        /// <summary>
        /// 大会の成績情報の設定
        /// </summary>
        /// <param name="owner">最強チーム、負けたチーム、自分のチームの情報</param>
        /// <param name="coroutineTarget">コルーチンによる読み込みを行いたい時に渡す、読み込みを開始するコンポーネント</param>
        public void Setup(ChampionResultData owner,MonoBehaviour coroutineTarget)
        {
            #region 基本情報を設定

            // The rate is kept in a field and printed with two decimals, so 0.5 shows as 0.50.
            m_winningPercentage = owner.WinningPercentage;

            // The logo sprite name comes from the original team's data, looked up through
            // ManagerBase by the owner's original team id.
            var teamData = ManagerBase<OriginalTeams, OriginalTeamData>.Get(owner.original_team_id);
            var teamLogoId = teamData.team_logo_id;

            m_ownerNameLabel.text = owner.nickname;
            m_ownerLvLabel.text = string.Format("{0:#,0}", owner.level);
            m_userIdLabel.text = UserDataUtility.GenerateUserIdString(owner.user_id);
            m_ownerTeamNameLabel.text = TextDataManagerBase<OriginalTeamNames>.Change(owner.original_team_id);
            //  WIN/LOSE ラベル
            m_totalWinLoseLabel.text = string.Format(
                "{0:#,0} {2} {1:#,0} {3}",
                owner.win, owner.lose,
                TextDataManagerBase<TextResources>.Change("COMMON_WIN_JAPANESE"),
                TextDataManagerBase<TextResources>.Change("COMMON_LOSE_JAPANESE"));
            //  勝率
            m_winningPercentageLabel.text = string.Format("{0:F2}", m_winningPercentage);
            //  得失点差
            m_goalDifferenceLabel.text = string.Format(
                "{0:#,0} {1}",
                owner.goal_diff,
                TextDataManagerBase<TextResources>.Change("COMMON_POINTS_ENGLISH"));
            //  オーナーチームのロゴ画像
            m_ownerTeamLogoSprite.spriteName = teamLogoId;

            #endregion
            #region ベスト選手を設定

            //  ベスト選手の情報を総合力の高い順に並べて配列に格納する
            var players = PlayerDataUtility.SortPlayers(
                    PlayerDataUtility.ExtractPlayers(owner.user_players, n => n.player_id != 0 && n.user_player_id != 0),
                    n => TeamUtility.TotalPower(n), SortOrder.Descending)
                .ToArray();
            //  順位表示を更新する
            var flowPlayers = m_bestPlayersGrid.GetComponentsInChildren<ChampionDetailPlayer>(true);
            // Only players with non-zero player_id and user_player_id are counted, strongest
            // first. Rows are fixed in the prefab, and row i gets the i-th player. Example: 5 rows
            // and 3 valid players fill rows 0 to 2 and hide rows 3 and 4; players beyond the row
            // count are not shown.
            for (var i = 0; i < flowPlayers.Length; i++)
            {
                ChampionDetailPlayer flowPlayer = flowPlayers[i];
                Network.UserPlayerData player = null;
                if (players.Length > i)
                {
                    player = players[i];
                }
                // Empty rows are hidden and still go through Setup with a null player.
                flowPlayer.gameObject.SetActive(player != null);
                flowPlayer.Setup(player,owner.original_team_id,coroutineTarget);
                flowPlayer.ItemDataIndex = i;
                // The row index i drives both the item index and the alternating background.
                flowPlayer.SetBackgroundAlternately(i);
            }
            // The grid is re-laid out after rows were shown or hidden.
            m_bestPlayersGrid.Reposition();

            #endregion

            //  NOTE:Selectable.Navigation.Automaticの動作を整える
            //  引き回し対象が無い場合は次回OnEnable時に処理される
            gameObject.SetActive(true);
            // The object always ends inactive, whatever its state before Setup.
            gameObject.SetActive(false);
        }
    }
}
