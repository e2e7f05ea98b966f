/*
 * Builds the personal training menu and routes each menu choice to the next view or scene. On
 * open, it hides the list and requests personal training data. Once the response arrives, it fills
 * the grid with one item per configured method, shows the list and marks itself initialized. On
 * close the items are destroyed so the next open builds them again. Buttons are enabled only after
 * the appear animation ends.
 */
namespace Training {

	using UnityEngine;
	using TextDataManager = DataBase.TextDataManager;

	public sealed class PersonalTrainingView : AbstractView {
		[SerializeField][Header("--- プレハブ")]
		private GameObject m_menuItemPrefab;

		[SerializeField][Header("--- メニュースクロールビュー")]
		private UIScrollView m_listScrollView;
		[SerializeField]
		private UIGrid m_listGrid;
		[SerializeField]
		private UIButton[] m_listButtons;

		private bool m_hasListCreated;
		[SerializeField]
		private Method[] m_methodList = new Method[0];

		private void Awake() {
			// These are fallbacks for references not assigned in the Inspector. The grid's
			// reposition callback resets the scroll position only when the grid itself was found
			// here.
			if(m_listScrollView == null) {
				m_listScrollView = Utility.GetComponentInChildren<UIScrollView>(this, true);
			}
			if(m_listGrid == null) {
				m_listGrid = Utility.GetComponentInChildren<UIGrid>(m_listScrollView, true);
				if(m_listScrollView != null) {
					m_listGrid.onReposition = m_listScrollView.ResetPosition;
				}
			}
			
		}

		public override ViewType PreviousView {
			get { return base.PreviousView; }
		}

		public override string Title {
			get { return TextDataManager.Change("TRAINING_TITLE"); }
		}

		// --------------------------------
		// Open, Close
		// --------------------------------

		protected override void OnInitialize() {
			// The view counts as uninitialized, and the list stays hidden, until the request
			// callback has built the list.
			HasInitialized = false;
			m_listScrollView.gameObject.SetActive(false);

			Scene.Personal.CommunicateToGetPersonalTraining(
				response => {
					CreateList();

					m_listScrollView.gameObject.SetActive(true);
					HasInitialized = true;
				}
			);
		}

		protected override void OnUninitialize() {
			DestroyList();
		}

		protected override void OnFinishAppearAnimation() {
			SetAllButtonEnable(true);
		}

		// --------------------------------
		// 項目選択時メソッド
		// --------------------------------

		public void SelectMethod(Method method) {
			// Both match entries lead to the same scene. FriendlyMatch passes 0 and RandomMatch
			// passes 1, which GotoFriendlyMatch casts to the user match type.
			switch(method) {
				case Method.SpecialTraining: {
					GotoSpecialTrainingSelect();
					break;
				}
				case Method.NormalTraining: {
					GotoNormalTrainingSelect();
					break;
				}
				case Method.FriendlyMatch: {
					GotoFriendlyMatch(0);
					break;
				}
				case Method.RandomMatch: {
					GotoFriendlyMatch(1);
					break;
				}
			}			
		}

		// --------------------------------
		// UNITY ボタン制御
		// --------------------------------

		private void SetAllButtonEnable(bool enable) {
			if(m_listButtons != null) {
				for(int i = 0; i < m_listButtons.Length; ++i) {
					var button = m_listButtons[i];
					button.isEnabled = enable;
				}
			}
		}
		
		// --------------------------------
		// メニュー項目制御
		// --------------------------------

		private void CreateList() {
			// Keeps a second response from adding duplicate items. DestroyList clears the flag so
			// the list can be built again.
			if(m_hasListCreated) {
				return;
			}

			var campaignDataMaster = Scene.Personal.Campaign;

			for(int i = 0; i < m_methodList.Length; ++i) {
				var method = m_methodList[i];

				// An item that fails to instantiate is skipped, and one lacking a TrainingMenuItem
				// is destroyed. The grid can therefore hold fewer items than m_methodList.
				var obj = Object.Instantiate(m_menuItemPrefab) as GameObject;
				if(obj == null) {
					Debug.LogWarning("<color=yellow>プレハブからリスト項目が作れなかった（i: " + i + "）</color>");
					continue;
				}
				obj.name = string.Format("{0:D2} {1}", i, method.GetLabel());
				Utility.SetParent(obj, m_listGrid);

				var menuItem = obj.GetComponent<TrainingMenuItem>();
				if(menuItem == null) {
					Debug.LogWarning("<color=yellow>リスト項目制御コンポーネントが無い（i: " + i + "）</color>");
					Destroy(obj);
					continue;
				}
				
				menuItem.enabled = true;
				menuItem.Method = method;
				menuItem.Button.isEnabled = true;

				// Campaign text and remaining time are set only on the two training entries, and
				// only while campaign data exists.
				if(method == Method.SpecialTraining || method == Method.NormalTraining) {
					if(campaignDataMaster != null) {
						menuItem.CampaignText = string.Format(TextDataManager.Change("TRAINING_CAMPAIGN"), campaignDataMaster.scale);

						// 残り時間表示
						var remainTime = campaignDataMaster.end_at_time - System.DateTime.Now;
						var campaignRemainTime = string.Empty;
						// Shows the largest nonzero unit. With 1 day 3 hours left it shows the
						// days text with 1; with 5 hours 20 minutes it shows hours with 5; with 42
						// minutes it shows minutes with 42. Once the end time has passed, the text
						// is empty.
						if(0 < remainTime.TotalSeconds) {
							if(0 < remainTime.Days) {
								campaignRemainTime = string.Format(TextDataManager.Change("COMMON_COUNT_DAYS"), remainTime.Days);
							}else if(0 < remainTime.Hours) {
								campaignRemainTime = string.Format(TextDataManager.Change("COMMON_COUNT_HOURS"), remainTime.Hours);
							}else {
								campaignRemainTime = string.Format(TextDataManager.Change("COMMON_COUNT_MINUTE"), remainTime.Minutes);
							}
						}
						menuItem.TimeRemainText = campaignRemainTime;
					}
				}
			}

			m_listGrid.Reposition();
			// The button list is rebuilt from the grid so that SetAllButtonEnable reaches the new
			// items.
			m_listButtons = m_listGrid.GetComponentsInChildren<UIButton>(true);

			m_hasListCreated = true;
		}

		private void DestroyList() {
			if(!m_hasListCreated) {
				return;
			}

			var myTransform = m_listGrid.transform;
			// Collects every Transform under the grid, including the grid's own. The grid's own is
			// skipped, so only the items are destroyed.
			var childTransforms = m_listGrid.GetComponentsInChildren<Transform>();
			m_hasListCreated = false;
			m_listButtons = null;
			for(int i = 0; i < childTransforms.Length; ++i) {
				if(myTransform == childTransforms[i]) {
					continue;
				}
				Destroy(childTransforms[i].gameObject);
			}
		}

		// --------------------------------
		// シーン遷移
		// --------------------------------
		
		private void GotoSpecialTrainingSelect() {
			Scene.Personal.SetMethod(Method.SpecialTraining);
			Scene.ActiveViewType = ViewType.PlayerSelect;
		}
		
		private void GotoNormalTrainingSelect() {
			Scene.Personal.SetMethod(Method.NormalTraining);
			Scene.ActiveViewType = ViewType.PlayerSelect;
		}
		
		private void GotoFriendlyMatch(int type) {
			RENLEZA.UserMatch.FriendlyMatchScene.InitialUserMatchType = (RENLEZA.UserMatch.UserMatchType)type;
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.FriendlyMatch, false);
		}

	}

}
