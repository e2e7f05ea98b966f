/*
 * Shows the team level-up notice. Open(before, after, playJingle) fills every before/after display
 * through Setup, stores the jingle choice, and then calls the parameterless Open. That Open
 * enables or disables jingle sound components and makes the popup visible. Setup reads the
 * team-level table rows for both levels, and the original team record for the logo. Decide, Cancel
 * and a click on the popup all close it; Close first forces any running count-up animations to
 * their end.
 */
using DataBase;
using Network;
using UnityEngine;

namespace Popups
{
    // チームレベルアップ通知ポップアップ
    public class TeamLevelUpPopup : PopupBase
    {
        //
        // 子ウィンドウ
        //

        /// <summary>
        /// あいさつ
        /// </summary>
        [SerializeField]
        private UILabel m_ownerNameLabel;

        /// <summary>
        /// チーム LV
        /// </summary>
        [SerializeField]
        private ParameterBeforeAfter m_ownerLevel;

        /// <summary>
        /// 訓練ポイント
        /// </summary>
        [SerializeField]
        private ParameterBeforeAfter m_trainingPoint;

        /// <summary>
        /// 試合ポイント
        /// </summary>
        [SerializeField]
        private ParameterBeforeAfter m_matchPoint;

        /// <summary>
        /// フレンド数
        /// </summary>
        [SerializeField]
        private ParameterBeforeAfter m_friendCount;

        /// <summary>
        /// チーム人数
        /// </summary>
        [SerializeField]
        private ParameterBeforeAfter m_playerCount;

        /// <summary>
        /// チームロゴスプライト
        /// </summary>
        [SerializeField]
        private UISprite m_teamLogoSprite;

        /// <summary>
        /// ジングルを再生するかどうか
        /// </summary>
        [SerializeField]
        private bool m_playJingle = true;

        /// <summary>
        /// A click on the popup is handled as Decide, which closes it.
        /// </summary>
        private void OnClick()
        {
            Decide();
        }

        public void Setup(UserData beforeUser, UserData afterUser)
        {
            // Equal levels only log a warning; the popup is still filled and can still be shown.
            if (beforeUser.level == afterUser.level)
            {
                Debug.LogWarning("Level Equal!!");
            }

            // The logo comes from beforeUser's original team record. The table rows for the two
            // levels supply the maximum values.
            var originalTeam = DataBase.OriginalTeams.Get(beforeUser.original_team_id);
            var beforeData = DataBase.TeamLevels.Get(beforeUser.level);
            var afterData = DataBase.TeamLevels.Get(afterUser.level);

            // あいさつ
            m_ownerNameLabel.text = beforeUser.nickname;

            // 各 Parameter 系
            m_ownerLevel.Setup(DataBase.TextResources.Change("COMMON_LV"), beforeUser.level, afterUser.level);
            // Each display gets a localized caption plus the old and new limits read from the
            // level table.
            m_trainingPoint.Setup(DataBase.TextResources.Change("COMMON_TRAINING_COST"), beforeData.max_training_point, afterData.max_training_point);
            m_matchPoint.Setup(DataBase.TextResources.Change("COMMON_GAME_COST"), beforeData.max_match_point, afterData.max_match_point);
            m_friendCount.Setup(DataBase.TextResources.Change("COMMON_FRIEND"), beforeData.max_friend_cnt, afterData.max_friend_cnt);
            m_playerCount.Setup(DataBase.TextResources.Change("COMMON_PLAYERS_NUMBER"), beforeData.max_player_cnt, afterData.max_player_cnt);

            // ロゴ
            var sprite = originalTeam.team_logo_id;
            m_teamLogoSprite.spriteName = sprite;
            Debug.Log("<color=gray>ロゴ: " + sprite + "</color>");
        }

        /// <summary>
        /// Calling this directly skips Setup, so the displays keep whatever they last showed. The
        /// jingle switch is still applied from m_playJingle.
        /// </summary>
        [System.Obsolete("use Open(UserPlayerData,UserPlayerData,bool) instead.")]
        public override bool Open()
        {
            if (IsOpened)
            {
                return false;
            }

            // Jingle components are configured before the popup becomes visible.
            SetupJingle();

            SetVisible(true);
            return true;
        }

        public override bool Close()
        {
            if (!IsOpened)
            {
                return false;
            }

            // Running count-ups are finished first, so nothing keeps animating after the popup is
            // hidden.
            foreach (var countup in GetComponentsInChildren<ParameterCountup>())
            {
                countup.ForcedFinish();
            }

            SetVisible(false);
            // OnClosed is called after hiding, and only when the popup was open.
            OnClosed();
            return true;
        }

        public bool Open(UserData beforeUser, UserData afterUser, bool playJingle)
        {
            Setup(beforeUser, afterUser);
            // The flag is stored after Setup and before Open, which reads it in SetupJingle.
            m_playJingle = playJingle;
            return Open();
        }

        protected override bool Decide()
        {
            return Close();
        }

        protected override bool Cancel()
        {
            return Close();
        }

        private void SetupJingle()
        {
            // Passing true includes inactive children, so jingle components under hidden objects
            // are switched too. Components of other sound kinds are left unchanged.
            foreach (var ct in GetComponentsInChildren<CTPlaySound>(true))
            {
                if (ct.SoundKind != CTPlaySound.SoundType.JINGLE)
                {
                    continue;
                }

                ct.enabled = m_playJingle;
            }
        }
    }
}
