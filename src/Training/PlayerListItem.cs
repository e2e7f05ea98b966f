/*
 * Draws one player row in the training selection list from the data the list passes in.
 * setUpListData sets the player and highlights the row if it holds the scene's selected player. It
 * also switches between the trainable and not-trainable objects by level-max state, alternates the
 * background by index and refreshes a status text. Clicks are forwarded to the list creator with
 * the row's data index.
 */
namespace Training {

	using UnityEngine;
	using TextDataManager = DataBase.TextDataManager;

	[RequireComponent(typeof(UIWidget))]
	public class PlayerListItem : AbstractPlayerListItem {
		private TrainingScene m_scene;

		[SerializeField][Header("★ UI")]
		[Tooltip("項目の見た目を強調させるための光スプライトを指定します。")]
		private UISprite m_activeLightSprite;
		[SerializeField]
		[Tooltip("選手が練習できる時に表示するオブジェクトを指定します。")]
		private GameObject m_positiveObject;
		[SerializeField]
		[Tooltip("選手が練習できない時に表示するオブジェクトを指定します。")]
		private GameObject m_negativeObject;
		[SerializeField]
		private UILabel m_statusLabel;

		[SerializeField]
		[Tooltip("リスト内のこの項目が使用可能かどうかを指定します。")]
		private bool m_isPositive = true;

		public TrainingScene Scene {
			get {
				// The scene is looked up from the parents on first use and cached after that.
				if(m_scene == null) {
					m_scene = base.GetComponentInParent<TrainingScene>();
				}
				return m_scene;
			}
		}
		public UserPlayerStatus UserPlayerStatus {
			get {
				return Scene.Personal.StatusAnalyzer.GetStatus(UserPlayer.user_player_id);
			}
		}

		public bool IsHighlightSpriteEnabled {
			get { return m_activeLightSprite != null; }
		}
		public bool IsHighlighted {
			// Without a light sprite assigned, setting the highlight does nothing and reading it
			// always gives false.
			get { return IsHighlightSpriteEnabled ? m_activeLightSprite.gameObject.activeSelf : false; }
			set {
				if(IsHighlightSpriteEnabled) {
					m_activeLightSprite.gameObject.SetActive(value);
				}
			}
		}

		public bool IsPositive {
			get { return m_isPositive; }
			set {
				m_isPositive = value;
				m_positiveObject.SetActive(m_isPositive);
				m_negativeObject.SetActive(!m_isPositive);
			}
		}

		// --------------------------------
		// Handle ボタンクリック
		// --------------------------------

		private void OnClick() {
			m_listCreator.itemClicked(ItemDataIndex);
		}

		// --------------------------------
		// CList
		// --------------------------------

		public override void setUpListData(object in_listOneData) {
			// Null data throws an exception. Data of another type is ignored and leaves the row as
			// it was.
			if(in_listOneData == null) {
				throw new System.ArgumentNullException("in_listOneData", "Miss List Object Data is Null!!");
			}
			
			var player = in_listOneData as Network.UserPlayerData;

			if(player == null) {
				return;
			}
			
			SetUserPlayer(player);

			// 選択されているか
			var selected = Scene.Personal.SelectedPlayer;
			// The row is highlighted only when a player is selected and the ids match.
			IsHighlighted = (selected != null) && player.user_player_id == selected.user_player_id;
			// 練習できるか
			IsPositive = !PlayerDataUtility.IsLevelMax(player);
			// 偶数/奇数で背景変更
			SetBackgroundAlternately(itemDataIndex);
			RefreshPlayerStatus();
		}

		// --------------------------------
		// UNITY ボタン制御
		// --------------------------------

		public void OnClickDetail() {
			Debug.Log("<color=gray>選手詳細ボタンが押された\n" + UserPlayer + "</color>");
			Scene.PlayerDetailController.Open(UserPlayer);
		}

		// --------------------------------
		// 選手ステータス表示制御
		// --------------------------------

		private void RefreshPlayerStatus() {
			if(m_statusLabel != null) {
				var playerStatus = UserPlayerStatus;
				var keyOfStatus = string.Empty;

				// A status key is set only when the player has the NoMoreTraining flag. The label
				// therefore appears only for those players, showing that flag's text, and is
				// hidden otherwise.
				if(playerStatus.HasFlag(UserPlayerStatus.NoMoreTraining)) {
					keyOfStatus = UserPlayerStatus.NoMoreTraining.GetTextResourceKey();
				}

				var canPlayerTrainng = (0 < keyOfStatus.Length);
				if(canPlayerTrainng) {
					m_statusLabel.text = TextDataManager.Change(keyOfStatus);
				}
				m_statusLabel.gameObject.SetActive(canPlayerTrainng);
			}
		}

	}

}
