/*
 * Shows the whole-team training screen. On enable it resets the first panel and the result panel
 * and fills the cost, experience range and team money labels from the AllTrainings row for the
 * user's level. Pressing execute checks training points, removes earlier result rows, disables the
 * buttons and sends MessageTrainingSaveAllTraining. Its callback stores the returned user and
 * players, compares each player with the earlier values to find the largest experience gain and
 * the level-ups, adds one scroll row per level-up, then re-enables the buttons and shows the
 * result panel. Update keeps the first button enabled only while points remain.
 */
using UnityEngine;
using Network;
using System.Collections.Generic;
using DataBase;
using TrainingItem;

namespace Training
{
    public sealed class AllTrainingView : AbstractView
    {
        /// <summary>
        /// 下部の消費コスト・取得経験値・取得チームマネー部分の数値部分のUILabel
        /// </summary>
        [SerializeField, Header("--- 下部の消費コスト・取得経験値・取得チームマネー部分の数値部分のUILabel")]
        private UILabel m_costNumLabel, m_getExpLabel, m_getTeamMoneyLabel;

        /// <summary>
        /// ""チームの選手はそれぞれ {0} の経験値を獲得した。""UILabel 
        /// </summary>
        [SerializeField, Header("--- \"チームの選手はそれぞれ {0} の経験値を獲得した。\"UILabel ")]
        private UILabel m_resultDetailLabel;
        [SerializeField, Header("--- レベルアップしなかった場合のUI")]
        private GameObject m_goResultDetail;
        [SerializeField, Header("--- レベルアップした場合のUI")]
        private GameObject m_goResultDetailLvup;

        /// <summary>
        /// 全体練習画面で最初に表示するView
        /// </summary>
        [SerializeField, Header("--- 全体練習画面で最初に表示するView")]
        private GameObject m_goFirstView;

        /// <summary>
        /// 全体練習を実行した後に表示されるリザルトのView
        /// </summary>
        [SerializeField, Header("--- 全体練習を実行した後に表示されるリザルトのView")]
        private GameObject m_goResultView;

        //************ ScrollViewの部分 ************
        [SerializeField]
        UIScrollView m_scrollView;
        [SerializeField]
        GameObject m_baseScrollItem;

        /// <summary>
        /// Clones made for result rows after the first; they are destroyed and the list is cleared
        /// at the start of each run, while the base item itself is reused for the first row and is
        /// not destroyed here.
        /// </summary>
        List<GameObject> m_cloneScrollItems;

        [SerializeField]
        UIButton[] m_buttons;

        /// <summary>
        /// Back from this view returns to the training select view.
        /// </summary>
        public override ViewType PreviousView { get { return ViewType.TrainingSelect; } }

        public override string Title { get { return TextResources.Change("COMMON_TRAINING_AUTO"); } }


        private void Awake()
        {
            // Created in Awake so the list exists before OnEnable or the execute handler touch it.
            if (m_cloneScrollItems == null)
            {
                m_cloneScrollItems = new List<GameObject>();
            }
        }

        private void OnEnable() 
        {
            // Each enable starts on the first panel with the result panel hidden, with any tweens
            // on them rewound to their beginning.
            ResetActive(m_goFirstView, true);
            ResetActive(m_goResultView, false);
            ResetActive(gameObject, true);

            InitUseCostLabel();
            Singleton<GrandMenuManager>.Instance.TopTitleText = "All Training (Deprecated)";
        }






        protected override void OnInitialize()
        {

        }

        protected override void OnUninitialize()
        {
            
        }

        /// <summary>
        /// Does nothing outside a game session. A level above the row count is clamped to the
        /// number of identifiers, so level 120 with 100 rows reads the row keyed 100.
        /// </summary>
        private void InitUseCostLabel()
        {
            if (Singleton<GameStateManager>.Instance.IsInGame == false) {
                return;
            }

            int userLevel = Singleton<GameStateManager>.Instance.User.Value.level;
            if (userLevel > ManagerBase<AllTrainings, AllTrainingData>.Count) {
                userLevel = ManagerBase<AllTrainings, AllTrainingData>.AllIdnt.Count;
            }
            AllTrainingData data = ManagerBase<AllTrainings, AllTrainingData>.Get(userLevel);

            m_costNumLabel.text = data.training_point.ToString();
            m_getExpLabel.text = string.Format("{0} ~ {1}", data.min_exp, data.max_exp);
            m_getTeamMoneyLabel.text = data.team_point.ToString();
        }

        /// <summary>
        /// Rewinds any UITweener on the object to its start and re-enables it before the active
        /// state is set, so the next activation plays it from the beginning.
        /// </summary>
        private void ResetActive(GameObject obj, bool isActive)
        {
            UITweener tween = obj.GetComponent<UITweener>();
            if (tween) {
                tween.ResetToBeginning();
                tween.enabled = true;
            }
            
            obj.SetActive(isActive);
        }

        /// <summary>
        /// With isBasePlayerOverride the template item itself is filled in and placed instead of a
        /// clone, which is how the first level-up row appears without creating an extra object.
        /// </summary>
        private void AddLvUpPlayerItem(string name, int exp, int lv_pre, int lv_next, bool isBasePlayerOverride = false)
        {
            GameObject obj;
            if (isBasePlayerOverride) {
                obj = m_baseScrollItem;
            } else {
                obj = Instantiate(m_baseScrollItem) as GameObject;
                m_cloneScrollItems.Add(obj);
            }

            LvUpPlayerItem lvUpPlayerItem = obj.GetComponent<LvUpPlayerItem>();
            if (lvUpPlayerItem) {
                lvUpPlayerItem.NameLabel = name;
                lvUpPlayerItem.ExpLabel = exp.ToString();
                lvUpPlayerItem.LevelLabel = string.Format("Lv.{0} -> {1}", lv_pre, lv_next);
            }

            obj.transform.parent = m_scrollView.transform;
            obj.transform.localScale = Vector3.one;

            // The y offset grows with the scroll view's child count: with the base at y = -40 and
            // three children, y = -40 - (-40 × 2 × 0.5) = 0.
            obj.transform.localPosition = new Vector3(
                m_baseScrollItem.transform.localPosition.x,
                m_baseScrollItem.transform.localPosition.y - (m_baseScrollItem.transform.localPosition.y * (m_scrollView.transform.childCount - 1) * 0.5f),
                m_baseScrollItem.transform.localPosition.z);
        }

		// 全体練習実行ボタン押下
		public void OnPressedExecution()
		{
			//	全体練習実行
			if (Singleton<GameStateManager>.Instance.User.Value.training_point < ManagerBase<AllTrainings, AllTrainingData>.Get(Singleton<GameStateManager>.Instance.User.Value.level).training_point) {
				// Returns without sending anything when the user's points are below the cost in
				// the row for their current level.
				Debug.Log("Pointが足りません : " + Singleton<GameStateManager>.Instance.User.Value.training_point);
				return;
			}

			foreach (GameObject item in m_cloneScrollItems)
			{
				Destroy(item);
			}
			
			m_cloneScrollItems.Clear();
			foreach (UIButton button in m_buttons)
			{
				// The buttons stay disabled until the response callback re-enables them, so
				// another run can't start while the request is pending.
				button.isEnabled = false;
			}
			
			ResetActive(m_goFirstView, false);
			ResetActive(m_goResultView, false);

			new MessageTrainingSaveAllTraining((Message result) => {
				MessageTrainingSaveAllTraining resultAllTrainingResult = result as MessageTrainingSaveAllTraining;

				Singleton<GameStateManager>.Instance.User.UpdateData(resultAllTrainingResult.User);
				Singleton<GameStateManager>.Instance.UserPlayers.UpdateData(resultAllTrainingResult.UserPlayers);

				// PrevValue is read after the update above and used as the pre-training values for
				// the comparison below.
				List<UserPlayerData> tmpList = Singleton<GameStateManager>.Instance.UserPlayers.PrevValue;
                
                List<UserPlayerData> updatedPlayerList = new List<UserPlayerData>();
                // Collects, in the order of the returned players, each earlier entry with the same
                // user_player_id, so index i here lines up with index i of the returned list when
                // every returned player has an earlier entry.
                foreach (UserPlayerData playerNext in resultAllTrainingResult.UserPlayers) {
                    foreach (UserPlayerData playerPrev in tmpList) {
                        if (playerPrev.user_player_id == playerNext.user_player_id) {
                            updatedPlayerList.Add(playerPrev);
                        }
                    }
                }

                int updated = 0;
                int maxExp = 0;
                for (int i = 0; i < updatedPlayerList.Count; ++i) {
                    UserPlayerData playerNext = resultAllTrainingResult.UserPlayers[i];
                    UserPlayerData playerPrev = updatedPlayerList[i];
                    if (playerNext == null || playerPrev == null) { continue; }

                    // maxExp keeps the largest gain: gains of 30, 45 and 40 put 45 into the result
                    // text.
                    int exp = playerNext.exp_total - playerPrev.exp_total;
                    if (exp > maxExp) { maxExp = exp; }

                    if (playerNext.level != playerPrev.level) {
                        // The first level-up fills the base item and later ones get clones.
                        bool baseOverride = updated == 0;

                        string name = Players.Get(playerNext.player_id).name;
                        int addExp = playerNext.exp_total - playerPrev.exp_total;

                        AddLvUpPlayerItem(name, addExp, playerPrev.level, playerNext.level, baseOverride);
                        updated++;
                        Debug.Log(string.Format("User:{0} , Lv.{1} -> {2}", name, playerPrev.level, playerNext.level));
                    }
                }
                m_resultDetailLabel.text = string.Format("チームの選手はそれぞれ {0} の経験値を獲得した。", maxExp);

                // With no level-ups the plain result panel is shown, otherwise the level-up panel
                // with its list.
                bool lvUpPlayersExist = (0 != updated);
                m_goResultDetail.SetActive(!lvUpPlayersExist);	
                m_goResultDetailLvup.SetActive(lvUpPlayersExist);
			
				// Refreshed because the user's level, and with it the row read for the labels, may
				// have changed.
				InitUseCostLabel();
			
				foreach (UIButton button in m_buttons)
				{
					button.isEnabled = true;
				}
			
				ResetActive(m_goResultView, true);
				return true;
			}, null) { TeamNo = 1 }.Send();
		}

		private void Update()
		{
			// Runs every frame, so the first button follows the current point count; it checks
			// only for points above zero, not against the cost.
			m_buttons[0].isEnabled = Singleton<GameStateManager>.Instance.User.Value.training_point > 0;	
		}
	}
}
