/*
 * One row of the scrolling friendly match list, filled either as an opponent the user can
 * challenge or as a past match result, depending on the object handed to setUpListData. Opponent
 * rows show the last login, an optional challenged-ago label, the point cost and a match button.
 * When that button's tween finishes, the parent FriendlyMatchScene is asked to prepare a match for
 * this row's index. Result rows show the score and a WIN, LOSE or DRAW mark, and they hide the
 * button. A small type code records which kind of row was built, so later alpha changes touch only
 * challenged rows.
 */
using System;
using UnityEngine;
using DataBase;
using ResultObjects;
using GameDecisions;

namespace RENLEZA.UserMatch
{
    // リストのアイテムの基底クラス
    public sealed class FriendlyMatchListItem : CListBaseObj
    {
        /// <summary>
        /// Main marks an opponent row and Result a match history row; setUpListData sets it from
        /// the type of the data.
        /// </summary>
        public enum ListItemType
        {
            Main,
            Result
        }

		private FriendlyMatchScene m_scene;

		/// <summary>
		/// Looked up among the parents on first use and cached; the match button handler calls into
		/// it.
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

		// 戦った戦験ではなく、初期時に「フレンド」表示しか行わないので情報表示しかしない
        // 子リストのスプライト類
		[SerializeField, Header("--- フレンド関連のレベル(自分以外) ---")]
		private NumberToLabel m_userLevel;

        [SerializeField, Header("--- アニメーション用 ---")]
		private TweenAlpha TwUserLevel;

		[Header("--- ロゴアイコン ---"), SerializeField]
		private UISprite Logo;

		[Header("--- 試合のボタン ---"), SerializeField]
		private UIButton MatchButton;

		[Header("--- 試合用 ボタンアニメーション ---"), SerializeField]
        private TweenButtonCustom MatchButtonCustom;

        [SerializeField, Header("--- 最終ログイン用ラベル ---")]
		private UILabel LoginLabel;

        [Header("--- アニメーション用 ---"), SerializeField]
		private TweenAlpha TwLoginLabel;

        [Header("--- 試合結果用 ---"), SerializeField]
		private GameObject m_matchResultObject;

		[SerializeField]
		private UILabel m_matchResultLabel;

		[Header("--- 挑まれた時間の表示用ラベル ---"), SerializeField]
        private UILabel MatchLabel;

        [Header("--- アニメーション用 ---"), SerializeField]
        private TweenAlpha TwMatchLabel;

        [SerializeField, Header("--- 選手総合力表示用ラベル ---")]
        private NumberToLabel m_userTeamPower;

        [SerializeField, Header("--- アニメーション用 ---")]
        private TweenAlpha TwUserTeamPower;

        [Header("--- リスト背景 ---"), SerializeField]
        private UISprite Background;

        // 消費ポイント関連
		[Header("--- 消費ポイント表示 ---"), SerializeField]
		private GameObject m_matchPointObject;

		[SerializeField]
		private UILabel m_matchPointLabel;

        /// <summary>
        /// Set true once setUpListData fills the row, and cleared again on the next Update.
        /// </summary>
        private bool m_isSetupEnd;

        /// <summary>
        /// 0 for an opponent who has not challenged, 1 for a result row, and 2 for an opponent with
        /// a challenge time; only 2 lets SetListLabelAlphaFriendlyMatch change the label alphas.
        /// </summary>
        private sbyte m_friendlyMatchListType;
		
        public FriendlyMatchListItem.ListItemType ItemType
		{
            get; private set;
		}

        private void Start()
        {
            init();
        }

        private void Update()
        {
            // Visibility is rechecked only on frames where moveCheck reports movement.
            if (this.moveCheck())
            {
                this.checkVisibilty();
            }

			if (m_isSetupEnd)
			{
				m_isSetupEnd = false;
			}
        }


        /// <summary>
        /// クリックイベント
        /// </summary>
        private void OnClick()
        {
            // Passes this row's data index to the list creator, which decides what the click does.
            m_listCreator.itemClicked(this.ItemDataIndex);
        }

        /// <summary>
        /// 終わりを検知しデータ(用意したもの)のメモリを解放
        /// </summary>
        private void OnDestroy()
        {
            kill();
        }

        /// <summary>
        /// 内部の表示チェック処理
        /// </summary>
        /// <returns></returns>
        public override bool verifyVisibility()
        {
            return IsCheckViewportObjectInPanel();
        }

        public override void SetScrollBarTouch(bool in_isTouch)
        {
            m_isScrollBarTouch = in_isTouch;
        }

        /// <summary>
        /// リストのデータを置く場所をキャストして格納 + データ表示処理
        /// </summary>
        /// <param name="in_listOneData"></param>
        public override void setUpListData(System.Object in_listOneData)
        {
			// After either branch fills the row, the background alternates by index: index 0 gives
			// Table_bg01 and index 3 gives Table_bg02.
			m_isSetupEnd = false;

            // Any object that is not an opponent entry is treated as a match result, so callers
            // must pass one of these two types.
            var param = in_listOneData as Network.FriendlyMatchOpponentData;
            if (param != null)
            {
                SetupForFriendList(param);
                ItemType = ListItemType.Main;
				m_isSetupEnd = true;
            }
            else
            {
                var result = in_listOneData as Network.FriendlyMatchResultData;
                SetupForMatchResult(result);
                ItemType = ListItemType.Result;
				m_isSetupEnd = true;
            }

            // リスト背景
            Background.spriteName = string.Format("Table_bg{0:D2}", (ItemDataIndex % 2) + 1);
        }

        /// <summary>
        /// 初期化-フレンドリーマッチ用
        /// </summary>
        /// <param name="in_userLoginAlpha"></param>
        /// <param name="in_teamChallengedPower"></param>
        public void SetListLabelAlphaFriendlyMatch(float in_userLoginAlpha, float in_teamChallengedPower)
        {
            // Only challenged opponent rows take these alphas; result rows and unchallenged rows
            // keep the alphas set during setup.
            if (m_friendlyMatchListType == 2)
            {
                if (LoginLabel != null)
                {
                    LoginLabel.alpha = in_userLoginAlpha;
                }

                if (MatchLabel != null)
                {
                    MatchLabel.alpha = in_teamChallengedPower;
                }
            }
        }

        private bool IsCheckViewportObjectInPanel()
        {
            // The row background is used as the bounds, so the row counts as visible when its
            // background is inside the panel's view.
            return m_basePanel.IsVisible(Background);
        }

        #region 個別設定
        /// <summary>
        /// リストの個別設定
        /// </summary>
        /// <param name="opponentData"></param>
        private void SetupForFriendList(Network.FriendlyMatchOpponentData in_opponentData)
        {
            // Reads the user record inside the opponent entry; the login time computed below is
            // written back into this same record.
            var data = in_opponentData.user;
            // ユーザー情報
            m_baseLabel.text = data.nickname;

            // ユーザーレベル
            m_userLevel.Number = data.level;
            
            // 試合結果用オブジェクト非表示
            m_matchResultObject.SetActive(false);

            // ログイン時間の計算
            data.logged_in_at_time = Utility.ToDateTime(data.logged_in_at);
            Debug.Log("<color=yellow>Hour = " + data.logged_in_at_time.ToString() + "</color>");
            // The login text is the last-login prefix plus the days, hours or under-an-hour text
            // from GetDrawDateTime.
            LoginLabel.text = TextDataManager.Change(TextResources.COMMON_LAST_LOGIN) + GetDrawDateTime(data.logged_in_at_time);

            // フレンド有効, 入力可能
            MatchButton.gameObject.SetActive(true);
            EventDelegate.Add(MatchButtonCustom.onFinish, () =>
                {
                    // Runs when the button tween finishes and does nothing while the shortcut menu
                    // is open; it reads ItemDataIndex at that moment, so it uses whatever index
                    // the row holds then.
                    if (Singleton<GrandMenuManager>.Instance.IsShortcutMenuActive) { return; }

                    // プレイ可能に戻す
                    Scene.OnMatchPreparation(ItemDataIndex);
                });

            // ロゴアイコンセット            
            Logo.spriteName = OriginalTeams.Get(data.original_team_id).team_logo_id;

            // 表示してる状況での挑戦名表示
            MatchLabel.alpha = 0f;

            // The challenged label starts hidden and the login label shown;
            // SetListLabelAlphaFriendlyMatch can later change both for challenged rows.
            LoginLabel.alpha = 1f;


            // The cost comes from the FRIENDLY_MATCH_TRAINING_POINT constant, but the cost box is
            // shown only for friendly matches, not unfriendly ones.
            m_matchPointLabel.text = string.Format(TextDataManager.Change(TextResources.FRIENDY_MATCH_POINT_LABEL),
                GameConstants.Get("FRIENDLY_MATCH_TRAINING_POINT").intValue);

            m_matchPointObject.SetActive(FriendlyMatchScene.CurrentUserMatchType == UserMatchType.FriendlyMatch);

            // A positive challenged_at marks an opponent who has challenged this user; the label
            // shows whole hours since challenged_at_time.
            if (in_opponentData.challenged_at > 0)
            {
                m_friendlyMatchListType = 2;
                MatchLabel.text = GetDrawDateTimeHours(in_opponentData.challenged_at_time, true);

                Debug.Log("<color=lime>calc challenged_at = " + Utility.ToDateTime(in_opponentData.challenged_at).ToLocalTime().ToString() + "</color>");
                Debug.Log("<color=lime>challenged_at_time = " + in_opponentData.challenged_at_time.ToString() + "</color>");
                Debug.Log("<color=lime>challenged_at      = " + in_opponentData.challenged_at.ToString() + "</color>");
            }
            else
            {
                m_friendlyMatchListType = 0;
            }

            // ユーザー総合力
            m_userTeamPower.Number = in_opponentData.user.main_team_power;
        }

        /// <summary>
        /// 戦歴用
        /// </summary>
        private void SetupForMatchResult(Network.FriendlyMatchResultData in_matchResult)
        {
            // ユーザー情報
            m_baseLabel.text = in_matchResult.user.nickname;

            // ユーザーレベル
            m_userLevel.Number = in_matchResult.user.level;

            // そのフレンドとの試合スコア
            LoginLabel.text = in_matchResult.opponent_score + " - " + in_matchResult.user_score;

            //勝敗に応じて「勝」「負」「分」を出し分ける。
            int value = in_matchResult.opponent_score - in_matchResult.user_score;
            // value is the opponent's score minus the user's, so a negative value means the user
            // scored more: 2 for the opponent and 5 for the user gives -3 and WIN.
            if (value < 0)
            {
                m_matchResultLabel.text = "WIN";
            }
            else if (value > 0)
            {
                m_matchResultLabel.text = "LOSE";
            }
            else
            {
                m_matchResultLabel.text = "DRAW";
            }

            // An invalid match overwrites both the result mark and the score line set above.
            if (in_matchResult.state == (byte)ResultEnums.FriendlyMatchResultState.Invalid)// 無効試合の場合
            {
                m_matchResultLabel.text = TextRecouceCheckKey.CheckTextResourcesKey(
                        "FRIENDLYMATCH_END_INVALID",
                        "無効試合 NO TextResource"
                        );
                
                LoginLabel.text = TextRecouceCheckKey.CheckTextResourcesKey(
                        "FRIENDLYMATCH_END_UNJUST",
                        "試合が正常に終了しませんでした/"
                        );
            }

            // Result rows always show the result box and hide the cost box and match button,
            // whatever the match type.
            m_matchResultObject.SetActive(true);

            m_matchPointObject.SetActive(false);

            MatchButton.gameObject.SetActive(false);
            
            // ロゴアイコンセット            
            Logo.spriteName = OriginalTeams.Get(in_matchResult.user.original_team_id).team_logo_id;

            // ユーザー総合力
            m_userTeamPower.Number = in_matchResult.user.main_team_power;

            // 挑まれた時間の表示は消しておく
            MatchLabel.alpha = 0f;

            // Type 1 stops SetListLabelAlphaFriendlyMatch from changing this row's labels.
            m_friendlyMatchListType = 1;
        }
        #endregion

        #region 時間表示

        /// <summary>
        /// ログイン時間計算
        /// </summary>
        /// <param name="in_dateTime"></param>
        /// <param name="in_isLocalTime"></param>
        /// <returns></returns>
        private static string GetDrawDateTimeHours(DateTime in_dateTime, bool in_isLocalTime = true)
        {
            // TotalHours includes whole days, so 26 hours shows as 26.
            var checkDateTime = in_isLocalTime ? DateTime.UtcNow.ToLocalTime() - in_dateTime.ToLocalTime() : DateTime.UtcNow - in_dateTime;
            // In local-time mode both times are converted to local time before subtracting, and
            // the cast truncates, so 2 hours 50 minutes shows as 2.
            return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_CHALLENGE_TIME", "{0}時間前/", (int)checkDateTime.TotalHours);
        }

        /// <summary>
        /// ログイン時間計算
        /// </summary>
        /// <param name="in_dateTime"></param>
        /// <param name="in_isLocalTime"></param>
        /// <returns></returns>
        private static string GetDrawDateTime(DateTime in_dateTime, bool in_isLocalTime = true)
        {
            // The span is the current time minus the given time, so a past time gives a positive
            // span.
            var checkDateTime = in_isLocalTime ? DateTime.UtcNow.ToLocalTime() - in_dateTime.ToLocalTime() : DateTime.UtcNow - in_dateTime;
            // Whole days are checked first, so 1 day 3 hours gives Days 1 and the day text. Under
            // a day, 5 hours 10 minutes gives Hours 5 and the hours text, and 40 minutes gives
            // Hours 0 and the under-an-hour text. A future time has no positive parts and also
            // gets the under-an-hour text.
            if (checkDateTime.Days > 0)
            {
                return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_DAY", "{0}日前/", checkDateTime.Days);
            }
            else if (checkDateTime.Hours > 0 && checkDateTime.Hours < 24)
            {
                return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_HOURS", "{0}時間前/", checkDateTime.Hours);
            }
            else if (checkDateTime.Hours <= 0)
            {
                return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_MINUTE", "１時間未満前/");
            }

            return string.Empty;
        }

        #endregion
    }
}
