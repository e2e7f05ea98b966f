/*
 * Runs the player selection step for the active training method, using a pooled player list, a
 * detail window for the chosen player, a training-count window and the start button. OnInitialize
 * rebuilds the count options when the method has changed and restores the previous selection. The
 * list itself is built on the first Update after initialization. Picking a row stores the player
 * on the scene's personal data and updates the detail window and start button. The start button
 * leads to the mini-game for special training, or to the auto-training view for normal training.
 */
namespace Training {

	using UnityEngine;
	using System.Linq;
	using Network;
	using Popups;
	using TextDataManager = DataBase.TextDataManager;

	public sealed class PlayerSelectView : AbstractView {
		[SerializeField][Header("★ デバッグ用")]
		[Tooltip("【デバッグ用】オンにすると、選手を決定した時にミニゲームへ行かずに適当な結果を出して進めます。")]
		private bool m_skipMinigame;

		[SerializeField][Header("★ パラメータ")]
		[Tooltip("【必須】選手リストのプールを指定してください。")]
		private CListPoolCreator m_memberList;
		[SerializeField]
		[Tooltip("【必須】選手詳細を表示するウィンドウを指定してください。")]
		private PlayerWindow m_playerWindow;
		[SerializeField]
		[Tooltip("【必須】選手詳細に表示する情報が無い時に表示するウィジェットを指定してください。")]
		private UIWidget m_notSelectedWidget;
		[SerializeField][Tooltip("【必須】練習回数データを表示するウィンドウを指定してください。")]
		private MultipleWindow m_multipleWindow;

		[SerializeField][Header("★ UI")]
		[Tooltip("【必須】練習開始ボタンを指定してください。")]
		private UIButton m_startButton;

		[SerializeField][Header("練習回数表示領域の黒帯")]
		private UISprite m_background;

		[SerializeField][Header("キャンペーン時用倍率")]
		private UILabel m_campaignScaleLabel;

		private bool m_isListInitialized;
		[SerializeField]
		private bool m_hasButtonPress;
		[SerializeField]
		private bool m_playerSelectEnable;
		private Method m_personalMethod = Method.Unknown;

		public void DisableButtonPress() {
			m_hasButtonPress = true;
		}

		public void EnableButtonPress() {
			m_hasButtonPress = false;
		}

		void Update() {
			if(!HasInitialized) {
				return;
			}
			
			// The list is built here rather than in OnInitialize, once per open; OnUninitialize
			// clears the flag. The count-area band is stretched to the UI root's view width, never
			// narrower than 960, at a height of 118.
			if(!m_isListInitialized) {
				CreatePlayerList(true);
				m_isListInitialized = true;
				Debug.Log("<color=gray>リストつくった</color>");
				var viewXSize = (int)this.gameObject.GetComponentInParent<UIRoot>().gameObject.GetComponent<UIPanel>().GetViewSize().x;
				m_background.SetDimensions(viewXSize < 960 ? 960 : viewXSize, 118);
			}
		}
		
		public override ViewType PreviousView {
			get { return ViewType.PersonalTrainingSelect; }
		}

		public override string Title {
			get { return TextDataManager.Change(Scene.Personal.ActiveMethod.GetLabel()); }
		}

		// --------------------------------
		// Open, Close
		// --------------------------------

		protected override void OnInitialize() {
			HasInitialized = false;

			var method = Scene.Personal.ActiveMethod;
			
			// m_personalMethod starts as Unknown, so the first open rebuilds the options unless
			// the active method is also Unknown.
			if(m_personalMethod != method) {
				// 前回の練習方法と異なるならば、生成しなおして次の表示に反映させる
				Scene.Personal.DestroyMultipleInfos();
				Scene.Personal.CreateMultipleInfos();
			}

			Debug.Log(string.Empty + m_personalMethod + " -> " + method);
			m_personalMethod = method;

			SetSelectedPlayer(Scene.Personal.SelectedPlayer);
			m_multipleWindow.Setup(Scene.Personal.ActiveMultipleInfo);
			m_playerWindow.Refresh();
			RefreshStartButton();
			var camDat = Scene.Personal.Campaign;
			// The label is left empty when no campaign data exists.
			m_campaignScaleLabel.text = (camDat != null) ? TextRecouceCheckKey.CheckTextResourcesKey("TRAINING_CAMPAIGN_SCALE", string.Empty, camDat.scale) : string.Empty;

			// m_playerSelectEnable stops OnClickStartButton from starting a second time until the
			// view is opened again.
			m_playerSelectEnable = true;
			HasInitialized = true;
			PlayTween.Play(true);
		}

		protected override void OnUninitialize() {
			DestroyPlayerList();

			m_isListInitialized = false;
			m_playerSelectEnable = false;
		}

		// --------------------------------
		// リスト制御
		// --------------------------------

		private void CreatePlayerList(bool resetTempPlayerList) {
			
			// With true, the player data is fetched again from the game state and passed through
			// GetTrainingPlayers before being stored in TeamUtility. With false, the array already
			// stored there is reused.
			if(resetTempPlayerList) {
				System.Collections.Generic.IEnumerable<UserPlayerData> players = Singleton<GameStateManager>.Instance.UserPlayers.Value;
				players = players.GetTrainingPlayers();
				TeamUtility.SetAllUserPlayerData(players.ToArray());
			}

			m_memberList.initTableView(new System.Collections.ArrayList(TeamUtility._UserPlayerDataArray));
			// The click handler is added here and removed in DestroyPlayerList, so rebuilding
			// after a search does not subscribe it twice.
			m_memberList.InfiniteItemItemIsClickedEvent += this.OnSelectPlayer;
		}

		private void DestroyPlayerList() {
			m_memberList.InfiniteItemItemIsClickedEvent -= this.OnSelectPlayer;
			m_memberList.kill();
		}

		private void SetSelectedPlayer(UserPlayerData player) {
			if(player == null) {
				m_playerWindow.SetupToEmpty();
			} else {
				// The window is activated before Change runs, and afterwards stays active only
				// when a player exists.
				m_playerWindow.gameObject.SetActive(true);
				m_playerWindow.Change(player, 0.1f);
			}
			m_playerWindow.gameObject.SetActive(player != null);
			m_notSelectedWidget.gameObject.SetActive(player == null);
		}

		private void RefreshStartButton() {
			if(m_startButton == null) {
				Debug.LogWarning("<color=yellow>Unity Inspector で Start Button が指定されていません！</color>");
				return;
			}

			// Starting is allowed only with a selected player who is not at max level.
			m_startButton.isEnabled = Scene.Personal.IsPlayerSelected && !PlayerDataUtility.IsLevelMax(Scene.Personal.SelectedPlayer);
		}

		// --------------------------------
		// Unity ボタン操作
		// --------------------------------
		
		public void OnClickSearchButton() {
			Debug.Log("<color=gray>選手検索</color>");
			Scene.ShowSearchPopup(isPositive => {
				if(isPositive) {
					DestroyPlayerList();
					CreatePlayerList(false);
				}
			});
		}

		public void OnClickMultipleNextButton() {
			var personalData = Scene.Personal;
			var next = personalData.MultipleIndex + 1;

			// Both buttons wrap around. With 3 options, next moves index 2 to 0, and previous
			// moves index 0 to 2.
			if(personalData.MultipleInfoCount <= next) {
				next = 0;
			}
			personalData.MultipleIndex = next;
			m_multipleWindow.Setup(personalData.ActiveMultipleInfo);
		}

		public void OnClickMultiplePreviousButton() {
			var personalData = Scene.Personal;
			var previous = personalData.MultipleIndex - 1;

			if(previous < 0) {
				previous = personalData.MultipleInfoCount - 1;
			}
			personalData.MultipleIndex = previous;
			m_multipleWindow.Setup(personalData.ActiveMultipleInfo);
		}

		public void OnClickStartButton() {
			if(!m_playerSelectEnable) {
				return;
			}
			m_playerSelectEnable = false;

			Debug.Log("<color=gray>練習開始</color>");
			if(Scene.Personal.ActiveMethod == Method.SpecialTraining) {
				// BeginTraining takes a callback that loads the mini-game, or shows a result
				// without it when m_skipMinigame is set. A false return means training did not
				// begin, so starting is allowed again.
				bool crossMinigameMaster = Scene.Personal.MiniGame.BeginTraining(
					message => {
						if(m_skipMinigame) {
							BeginMinigameForDebug();
						}else {
							Scene.LoadMiniGame();
						}
					}
				);

				if(!crossMinigameMaster) {
					// ミニゲーム関連のマスターデータが足りなそうな時は、練習開始していないので戻す
					m_playerSelectEnable = true;
				}

				return;
			}
			
			if(Scene.Personal.ActiveMethod == Method.NormalTraining) {
				// For normal training the guard stays off until the view is initialized again.
				Scene.Personal.Auto.BeginTraining();
				Scene.ActiveViewType = ViewType.AutoTraining;
				return;
			}
		}

		// --------------------------------

		private void OnSelectPlayer(int itemIndex) {
			if(m_hasButtonPress) {
				return;
			}

			Debug.Log("<color=gray>選手が選択された: " + itemIndex + "</color>");
			// 前回の選手選択光るのを解除
			PlayerListItem listItem = null;
			var itemPool = m_memberList.ItemPool;
			// Clears the highlight on every pooled row first so that only the clicked row stays
			// lit. The player is read from the PlayerWindow component on the selected row's
			// object.
			for(int i = 0; i < itemPool.Count; ++i) {
				if(itemPool[i] != null) {
					listItem = itemPool[i].GetComponent<PlayerListItem>();
					listItem.IsHighlighted = false;
				}
			}
            
			listItem = m_memberList.getSelectObject().GetComponent<PlayerListItem>();
			var player = listItem.GetComponent<PlayerWindow>().UserPlayer;
			listItem.IsHighlighted = true;

			Scene.Personal.SelectedPlayer = player;
			
			SetSelectedPlayer(player);
			RefreshStartButton();
		}

		private void BeginMinigameForDebug() {
			var sb = new System.Text.StringBuilder();
			var Id = Scene.Personal.MiniGame.SelectedId;
			var Md = DataBase.ManagerBase<DataBase.PersonalTrainings, DataBase.PersonalTrainingData>.Get((int)Id);

			var schMasList = new System.Collections.Generic.List<DataBase.PersonalTrainingScoreExpData>();
			// Logs every score-experience row, marking in blue the rows that belong to the
			// selected training. It then shows a result with a random score from 10 to 199.
			foreach(var scd in DataBase.ManagerBase<DataBase.PersonalTrainingScoreExps, DataBase.PersonalTrainingScoreExpData>.AllDataToArray) {
				if(scd.personal_training_id != Md.personal_training_id) {
					sb.AppendFormat("<color=#333>{0}</color>\n", scd);
				}else {
					sb.AppendFormat("<color=blue>{0}</color>\n", scd);
					schMasList.Add(scd);
				}
			}
			if(0 < sb.Length) {
				Debug.Log(sb.ToString());
			}

            Scene.ShowMiniGameResult(UnityEngine.Random.Range(10, 200), false);
		}

	}

}
