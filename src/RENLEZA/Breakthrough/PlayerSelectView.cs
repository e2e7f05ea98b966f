/*
 * Runs the limit-break setup screen in two steps: the user first picks a base player, then picks a
 * material player or an item, and each pick updates the indicators, a preview of the resulting
 * player, the team point cost and the decide button. OnInitialize registers model handlers and
 * asks the analyzer to fetch the team. PlayerAnalyzer_Communicated then replays the model's
 * existing selection, builds the list pool and sets CurrentStep. The CurrentStep setter resizes
 * the material window and swaps the list contents. Taps on the list run OnSelectPlayer, then
 * SetSelectedPlayer, then SelectBasePlayer or SelectMaterialPlayer; these write to Model and
 * refresh the windows. Popup close events feed the chosen item and search results back in, and
 * OnUninitialize removes every handler added along the way.
 */
using Network;
using DataBase;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENLEZA.Breakthrough
{
	/// <summary>
	/// リミットブレイク開始画面をコントロールするためのコントローラークラス.
	/// </summary>
	public sealed class PlayerSelectView : AbstractView
	{
		/// <summary>
		/// Holds the remembered index for one list. Because m_selectionInfos is an array, writing
		/// through an indexed element changes the stored struct in place rather than a copy.
		/// </summary>
		private struct ListSelectionInfo
		{
			public int SelectedIndex { get; set; }
		}

		/// <summary>
		/// Pairs a result-window label with whether its value differs between the base player and
		/// the preview; RefreshBrokenUserPlayer uses it to choose which labels blink.
		/// </summary>
		private struct ChangedParameter
		{
			public bool condition;
			public ParameterIntLabel parameter;
		}

		/// <summary>
		/// リストのタイプ.
		/// </summary>
		private enum ListType
		{
			/// <summary>
			/// GetListTypeFrom returns this for None and Done. Cast to int it is -1, which is
			/// outside m_selectionInfos, so per-list selection must not be read or written while
			/// the step maps here.
			/// </summary>
			Unknown = -1,
			/// <summary>
			/// Slot 0 of m_selectionInfos is reset in OnInitialize but never reached through the
			/// step mapping.
			/// </summary>
			None = 0,
			/// <summary>
			/// The numeric values 1 and 2 are used directly as indexes into m_selectionInfos, which
			/// has MaxListType (3) slots.
			/// </summary>
			BasePlayer = 1,
			MaterialPlayer = 2,
		}

		/// <summary>
		/// 選手を選択している画面の状態.
		/// </summary>
		public enum Step
		{
			/// <summary> 未定 </summary>
			None = -1,
			/// <summary> リミットブレイク選手選択中 </summary>
			BaseSelect,
			/// <summary> 素材を選択中 </summary>
			MaterialSelect,
			/// <summary> 次のステップへ進む </summary>
			Done,
		}

		/// <summary>
		/// 選手ウィンドウの変化にかかる時間.
		/// </summary>
		private const float PlayerWindowChangeDuration = 0.1f;

		/// <summary>
		/// 選手リストの最大数.
		/// </summary>
		private const int MaxListType = 3;

		/// <summary> リストプール </summary>
		private PlayerListPool m_playerList;

		/// <summary>
		/// タイトルのラベル.
		/// </summary>
		[Header("★ UI")]
		[SerializeField] private UILabel m_titleLabel;

		/// <summary>
		/// 画像
		/// </summary>
		[SerializeField] private UISprite m_titleBackgroundSprite;

		#region PlayerListView.csに相当するフィールド

		/// <summary>
		/// 選手リストのプールクリエイター.
		/// </summary>
		[Tooltip("【必須】選手リストのプールを指定してください。")]
		[SerializeField] private CListPoolCreator m_memberList;
		/// <summary>
		/// Its scroll position is reset whenever the user steps back or the limit break is
		/// confirmed.
		/// </summary>
		[SerializeField, Tooltip("選択選手を表示する領域のスクロールビューを指定してください。")]
		private UIScrollView m_informationScrollView;
		/// <summary>
		/// Enabled by RefreshStartButton only when a base player and a usable material are both
		/// set.
		/// </summary>
		[SerializeField, Tooltip("【必須】リミットブレイク実行ボタンを指定してください。")]
		private UIButton m_decideButton;

		#endregion

		/// <summary>
		/// 選手のインジケーター.
		/// </summary>
		[Tooltip("【必須】強化選手の情報を表示するウィンドウを指定してください。")]
		[Header("強化選手")]
		[SerializeField] private PlayerIndicator m_basePlayerIndicator;

		/// <summary>
		/// Shown and enabled only during BaseSelect.
		/// </summary>
		[SerializeField, Tooltip("【必須】選手検索ボタンを指定してください。")]
		private UIButton m_searchButton;

		/// <summary>
		/// Active exactly when no base player is set, as the inverse of the base indicator.
		/// </summary>
		[SerializeField, Tooltip("【必須】強化選手が選択されていない時に表示するオブジェクトを指定してください。")]
		private GameObject m_basePlayerNot;

		/// <summary>
		/// 選択が必要な時に表示する素材選手のインジケータ
		/// </summary>
		[SerializeField, Tooltip("【必須】パートナー選手の情報を表示するウィンドウを指定してください。"), Header("パートナー選手")]
		private PlayerIndicator m_materialPlayerIndicator;

		/// <summary>
		/// Activated only when the execution form is WithItem and an item is selected.
		/// </summary>
		[SerializeField, Tooltip("【必須】素材アイテムの情報を表示するウィンドウを指定してください。")]
		private ItemWindow m_materialItemWindow;

		/// <summary>
		/// Visible only in MaterialSelect, and enabled only if the base player has breakthrough
		/// items.
		/// </summary>
		[Tooltip("【必須】アイテム使用ボタンを指定してください。")]
		[SerializeField] private UIButton m_usingItemButton;

		/// <summary>
		/// Shown only in MaterialSelect while an item is chosen.
		/// </summary>
		[SerializeField, Tooltip("アイテムが選択されているかどうかを表すマークを指定してください。")]
		private GameObject m_usingItemMark;

		/// <summary>
		/// Its child label's prompt text is chosen by RefreshNoPlayerLabel.
		/// </summary>
		[SerializeField, Tooltip("【必須】パートナー選手が選択されていない時に表示するオブジェクトを指定してください。")]
		private GameObject m_materialPlayerNot;

		/// <summary>
		/// リミットブレイク実行結果の表示用選手ウィンドウ.
		/// </summary>
		[Tooltip("【必須】リミットブレイク結果の選手の情報を表示するウィンドウを指定してください。")]
		[Header("リミットブレイク結果")]
		[SerializeField] private PlayerIndicator m_brokenPlayerIndicator;

		/// <summary>
		/// チームポイント表示ラベル.
		/// </summary>
		[SerializeField] private NumberToLabel m_teamPointLabel;

		/// <summary>
		/// チームポイント数値カウントアップアニメーション
		/// </summary>
		private ParameterCountup m_teamPointCountup = null;

		/// <summary>
		/// Shown when the current pool has zero entries.
		/// </summary>
		[SerializeField, Tooltip("【必須】選手一覧に項目がひとつも無い時に表示するラベルを指定してください。")]
		private UILabel m_noPlayerLabel;

		/// <summary>
		/// 実行中に表示するアニメーションオブジェクト.
		/// </summary>
		[SerializeField]
		private GameObject m_animArrow;

		//--------------------------------------------------------------------

		/// <summary>
		/// リストごとの選択情報.
		/// </summary>
		[Header("★ パラメータ")]
		private ListSelectionInfo[] m_selectionInfos = new ListSelectionInfo[MaxListType];

		/// <summary>
		/// 画面が持つ状態.
		/// </summary>
		[SerializeField] private Step m_step = Step.None;

		/// <summary>
		/// 選手フレームのタイトルのラベルの座標.
		/// </summary>
		private Vector3 m_titleLabelPos = Vector3.zero;

		/// <summary>
		/// 素材ウィンドウが現在表示状態かどうか.
		/// </summary>
		private bool m_isMaterialShowing = true;

		/// <summary>
		/// 実行結果のパラメータ上昇部の上昇前の色.
		/// </summary>
		[Header("リミットブレイク実行結果のアニメーション")]
		[SerializeField, Tooltip("実行結果のパラメータ上昇を表すための点滅色（点滅前）")]
		private Color PlayerParameterPositiveBeforeColor = Color.white;

		/// <summary>
		/// 実行結果のパラメータ上昇部の上昇後の色.
		/// </summary>
		[SerializeField, Tooltip("実行結果のパラメータ上昇を表すための点滅色（点滅後）")]
		private Color PlayerParameterPositiveAfterColor = new Color32(0xff, 0xb0, 0x00, 0xff);

		#region プロパティ

		/// <summary>
		/// 現在の選択リストの中での選択インデックス.
		/// </summary>
		public int SelectedPlayerIndexInCurrentList
		{
			// Reads the slot for the list that belongs to the current step, e.g. MaterialSelect
			// reads slot 2.
			get
			{
				return m_selectionInfos[(int)GetListTypeFrom(CurrentStep)].SelectedIndex;
			}
			set
			{
				m_selectionInfos[(int)GetListTypeFrom(CurrentStep)].SelectedIndex = value;
			}
		}

		/// <summary>
		/// 現在の選手選択ステップ.
		/// </summary>
		public Step CurrentStep
		{
			get
			{
				return m_step;
			}
			// Nothing happens when the same step is assigned again, so the list is not rebuilt on
			// a repeated assignment.
			set
			{
				if (m_step != value)
				{
					m_step = value;

					// The material window is shown only in MaterialSelect; BaseSelect and Done
					// both shrink it away.
					ShowMaterialWindow(m_step == Step.MaterialSelect, true);
					// Must follow the assignment above, because SwitchPlayerList reads m_step to
					// pick the new list.
					SwitchPlayerList();
				}
			}
		}

		/// <summary>
		/// タイトルのテキストを指定.
		/// </summary>
		/// <param name="text">表示するテキスト.</param>
		/// <param name="color">タイトルラベルを包む地の色.</param>
		/// <param name="animated">アニメーションさせるかどうか.</param>
		private void SetTitleLabel(string text, Color color, bool animated = false)
		{
			if (!animated)
			{
				m_titleLabel.text = text;
				m_titleBackgroundSprite.color = color;
			}
			else
			{
				// Vector3.zero is treated as "not yet captured", so the label's position is
				// recorded only on the first animated call.
				if (m_titleLabelPos == Vector3.zero)
				{
					m_titleLabelPos = m_titleLabel.transform.localPosition;
				}

				// The background tint takes 0.5 s while the label fades from 0 to 1 over 0.1 s;
				// the text is swapped immediately so the new wording fades in.
				TweenUtils.TintTo(m_titleBackgroundSprite, color, 0.5f, UITweener.Method.Linear, null);

				TweenUtils.FadeTo(m_titleLabel, 0.0f, 1.0f, PlayerWindowChangeDuration, UITweener.Method.Linear, null);
				m_titleLabel.text = text;
			}
		}

		/// <summary>
		/// チームポイント表示の値.
		/// </summary>
		public int TeamPointValue
		{
			// While a count-up runs, the handler below writes each intermediate value to the
			// label, so this getter can return a value partway to the target.
			get { return m_teamPointLabel.Number; }
			set
			{
				// The count-up component is looked up lazily. If the label has none, each set
				// writes the number directly and the lookup is tried again on the next set.
				if (m_teamPointCountup == null)
				{
					m_teamPointCountup = m_teamPointLabel.GetComponent<ParameterCountup>();
					if (m_teamPointCountup != null)
					{
						// Mirrors every step of the count-up onto the label's number.
						m_teamPointCountup.OnChangeCurrentValue += (from, to) =>
						{
							m_teamPointLabel.Number = to;
						};
					}
					else
					{
						m_teamPointLabel.Number = value;
						return;
					}
				}

				// A cost of zero with a CTLocalize present hides the numeric rendering and shows
				// the localized text for its key instead; the count-up is still run instantly to
				// zero so its state matches.
				if (value == 0)
				{
					CTLocalize ctLocalize = m_teamPointLabel.GetComponent<CTLocalize>();
					if (ctLocalize != null)
					{
						m_teamPointLabel.enabled = false;
						m_teamPointLabel.Number = value;
						ctLocalize.Label.text = TextResources.Change(ctLocalize.Key);

						// Any running count-up is finished before a new one starts so that two
						// animations do not drive the label at once.
						if (m_teamPointCountup.IsRunning)
						{
							m_teamPointCountup.ForcedFinish();
						}

						m_teamPointCountup.Run(0f, value);
						return;
					}
				}

				// Re-enables numeric rendering in case an earlier zero value disabled it.
				m_teamPointLabel.enabled = true;

				if (m_teamPointCountup.IsRunning)
				{
					m_teamPointCountup.ForcedFinish();
				}

				// Counts toward the new value over 0.2 s, for example from the old cost to 500
				// after a new base player is chosen.
				m_teamPointCountup.Run(0.2f, value);
			}
		}
		#endregion

		/// <summary>
		/// このビューの種類
		/// </summary>
		public override ViewType ViewType
		{
			get { return ViewType.PlayerSelect; }
		}

		private void Awake()
		{
			// Records whether the material indicator starts active, so the early return in
			// ShowMaterialWindow compares against the real initial state.
			m_isMaterialShowing = m_materialPlayerIndicator != null && m_materialPlayerIndicator.gameObject.activeSelf;
		}

		#region フェイズ初期化処理

		protected override void OnInitialize()
		{
			UnityEngine.Debug.Log("PlayerSelectView.OnInitialize()");

			// 選択情報を初期化
			for (int i = 0; i < m_selectionInfos.Length; i++)
			{
				// -1 means "nothing selected" in every list slot.
				m_selectionInfos[i].SelectedIndex = -1;
			}

			// Registered before the fetch so that the subject changes raised during
			// PlayerAnalyzer_Communicated reach Model_SubjectChanged and retitle the screen.
			RegisterModelHandlers();

			Model.PlayerAnalyzer.Communicated += PlayerAnalyzer_Communicated;
			// The rest of setup waits until the Communicated event calls
			// PlayerAnalyzer_Communicated.
			Model.PlayerAnalyzer.CommunicateToGetEntryTeam();
		}

		protected override void OnUninitialize()
		{
			UnityEngine.Debug.Log("PlayerSelectView.OnUninitialize()");

			m_playerList.Destroy();

			// These two unsubscriptions and the one below undo the subscriptions made in
			// PlayerAnalyzer_Communicated.
			Model.Scene.ItemPopup.OnClose -= ItemPopupClosed;
			Model.Scene.SearchPopup.OnClose -= SearchPopupClosed;
			DeregisterPlayerDetailHandlers();

			Model.PlayerAnalyzer.Communicated -= PlayerAnalyzer_Communicated;

			DeregisterModelHandlers();
		}

		/// <summary>
		/// 端末側のヘルプボタンなどで呼ばれる戻り処理.
		/// </summary>
		/// <returns></returns>
		public override bool OnBack()
		{
			// Returns true only when it stepped back from MaterialSelect; at any other step the
			// back press is reported as not handled.
			return BackStepForMaterialSelect();
		}

		/// <summary>
		/// 選手の取得完了時のハンドラ.
		/// </summary>
		/// <param name="sender"></param>
		private void PlayerAnalyzer_Communicated(UserPlayerStatusAnalyzer sender)
		{
			// The material window starts open only if the model already holds a material player.
			ShowMaterialWindow(Model.IsMaterialPlayerSelected, true);

			// Replays any selection the model already carries into the indicators. The preview
			// stays unknown while no material player is set.
			SelectBasePlayer(Model.BaseUserPlayer);
			SelectMaterialPlayer(Model.MaterialUserPlayer);
			RefreshBrokenUserPlayer(Model.IsMaterialPlayerSelected == false);

			// 選手リストを作成
			m_playerList = new PlayerListPool(m_memberList, OnSelectPlayer);

			// A base player that was already chosen skips straight to material selection.
			if (Model.IsBasePlayerSelected)
			{
				// プレイヤーを渡されたらマテリアル選択画面へ
				CurrentStep = Step.MaterialSelect;
			}
			else
			{
				CurrentStep = Step.BaseSelect;
			}

			// These subscriptions are matched by the removals in OnUninitialize.
			Model.Scene.ItemPopup.OnClose += ItemPopupClosed;
			Model.Scene.SearchPopup.OnClose += SearchPopupClosed;
			RegisterPlayerDetailHandlers();

			// ボタンを初期化
			RefreshSearchButton();
			RefreshUsingItemButton();
			RefreshStartButton();

			if (HasInitialized == false)
			{
				HasInitialized = true;
			}
		}

		#endregion

		/// <summary>
		/// 素材選手選択のときの戻り処理.
		/// </summary>
		/// <returns>戻ったかどうか</returns>
		private bool BackStepForMaterialSelect()
		{
			// The scroll position is reset even when no step back happens.
			ResetScrollPosition();

			bool isBacked = false;

			if (CurrentStep == Step.MaterialSelect)
			{
				// Assigning BaseSelect rebuilds the base list, which also clears the material
				// player and any chosen item. The base player is then cleared as well, so the user
				// starts over.
				CurrentStep = Step.BaseSelect;
				SelectBasePlayer(null);
				isBacked = true;
			}

			Debug.Log("<color=gray>強化選手選択に戻る: " + isBacked + "</color>");

			return isBacked;
		}

		/// <summary>
		/// 現在のステップから、リストのタイプを返します.
		/// </summary>
		/// <param name="step">現在のステップ</param>
		/// <returns></returns>
		private static ListType GetListTypeFrom(PlayerSelectView.Step step)
		{
			// Only BaseSelect and MaterialSelect have a list; None and Done fall through to
			// Unknown.
			switch (step)
			{
				case Step.BaseSelect:
					return ListType.BasePlayer;
				case Step.MaterialSelect:
					return ListType.MaterialPlayer;
			}
			return ListType.Unknown;
		}

		/// <summary>
		/// 開始ボタンの状態を更新する.
		/// </summary>
		private void RefreshStartButton()
		{
			// Worked case: a base player plus an item and no material player gives true & true =
			// enabled. The check below is skipped because no material player is selected.
			bool enabled = true;
			enabled &= Model.IsBasePlayerSelected;
			enabled &= Model.IsMaterialPlayerSelected || Model.IsMaterialItemSelected;
			if (Model.ExecutionForm == ExecutionForm.WithPlayer &&
			    Model.IsMaterialPlayerSelected)
			{
				// With a material player selected in WithPlayer form, that player's analyzer
				// status must also allow it to be consumed.
				UserPlayerStatus materialStatus
					= Model.PlayerAnalyzer.GetStatus(Model.MaterialUserPlayer.user_player_id);
				enabled &= materialStatus.IsEnabledForMaterial();
			}

			m_decideButton.isEnabled = enabled;

			if (m_animArrow != null)
			{
				// The arrow appears once any material is chosen; it is drawn at half alpha and its
				// tweens are stopped when the button is disabled.
				m_animArrow.SetActive(Model.IsMaterialPlayerSelected || Model.IsMaterialItemSelected);
				UISprite sprite = m_animArrow.GetComponent<UISprite>();
				if (sprite != null)
				{
					sprite.alpha = enabled ? 1f : 0.5f;
				}
				UITweener[] tweens = m_animArrow.GetComponents<UITweener>();
				foreach (var tween in tweens)
				{
					if (enabled)
					{
						// Restarts each tween from its beginning so that re-enabling replays the
						// animation.
						tween.ResetToBeginning();
						tween.Play(true);
					}
					else
					{
						tween.enabled = false;
					}
				}
			}
		}

		/// <summary>
		/// アイテム使用ボタンの状態を更新する.
		/// </summary>
		private void RefreshUsingItemButton()
		{
			// The item button belongs to the material step; in other steps it is hidden outright.
			bool isStep = this.CurrentStep == Step.MaterialSelect;
			List<Network.ItemData> items
				= Extensions.GetBreakthroughItems(Model.BaseUserPlayer);
			bool hasItems = items != null && 0 < items.Count;

			UnityEngine.Debug.Log("isStep: " + isStep + "\nhasItems: " + hasItems);

			m_usingItemButton.isEnabled = isStep && hasItems;
			m_usingItemButton.gameObject.SetActive(isStep);

			if (m_usingItemMark != null)
			{
				// The mark is shown only in MaterialSelect while an item is chosen.
				m_usingItemMark.SetActive(isStep && Model.IsMaterialItemSelected);
			}
		}

		/// <summary>
		/// 選手検索ボタンを更新する.
		/// </summary>
		private void RefreshSearchButton()
		{
			// Search applies to the base list only.
			bool isStep = CurrentStep == Step.BaseSelect;
			m_searchButton.isEnabled = isStep;
			m_searchButton.gameObject.SetActive(isStep);
		}

		/// <summary>
		/// 選手が一人もいない場合の案内ラベルを更新する.
		/// </summary>
		private void RefreshNoPlayerLabel()
		{
			// Model_ExecutionFormChanged can call this before PlayerAnalyzer_Communicated creates
			// the pool, so nothing is done until the pool exists.
			if (m_playerList == null) { return; }

			bool noPlayer = m_playerList.ListItemCount <= 0;

			m_noPlayerLabel.text = TextResources.Change("BREAKTHROUGH_NO_SUB_MESSAGE");
			m_noPlayerLabel.gameObject.SetActive(noPlayer);

			// The flag is reused here to mean that neither a material player nor an item is
			// chosen.
			noPlayer = Model.IsMaterialPlayerSelected == false
				&& Model.IsMaterialItemSelected == false;
			m_materialPlayerNot.SetActive(noPlayer);
			UILabel materialPlayerNotLabel = m_materialPlayerNot.GetComponentInChildren<UILabel>();
			if (materialPlayerNotLabel != null)
			{
				List<Network.ItemData> items
					= Extensions.GetBreakthroughItems(Model.BaseUserPlayer);
				bool existsMaterial = 0 < m_playerList.ListItemCount;
				bool existsItem = items != null && 0 < items.Count;

				// Prompt priority: outside the material step the text is blank; otherwise players
				// in the list ask for a player, else available items ask for an item, else a
				// message saying neither exists.
				if (CurrentStep != Step.MaterialSelect)
				{
					materialPlayerNotLabel.text = string.Empty;
				}
				else if (existsMaterial)
				{
					materialPlayerNotLabel.text = TextResources.Change("BREAKTHROUGH_SUB_SELECT_MESSAGE");
				}
				else if (existsItem)
				{
					materialPlayerNotLabel.text = TextResources.Change("BREAKTHROUGH_ITEM_SELECT_MESSAGE");
				}
				else
				{
					materialPlayerNotLabel.text = TextResources.Change("BREAKTHROUGH_NO_SUB_ITEM_MESSAGE");
				}
			}
		}

		/// <summary>
		/// リミットブレイク選手ウィンドウを更新する.
		/// </summary>
		private void RefreshBasePlayer()
		{
			UserPlayerData userPlayer = Model.BaseUserPlayer;
			bool isSelected = userPlayer != null;
			// Skills are shown only when a base player exists and the subject is SkillLevelUp.
			bool showSkills = isSelected && this.Model.Subject == Subject.SkillLevelUp;

			// The window is forced visible while its contents change, and its visibility is set to
			// the final state below.
			m_basePlayerIndicator.SetPlayerWindowVisible(true);
			if (isSelected)
			{
				m_basePlayerIndicator.Change(userPlayer, PlayerWindowChangeDuration);
			}
			else
			{
				m_basePlayerIndicator.SetupToEmpty();
			}
			m_basePlayerIndicator.SetPlayerWindowVisible(isSelected);
			m_basePlayerIndicator.SetSkillsVisible(showSkills, true);
			m_basePlayerNot.SetActive(!isSelected);
			if (isSelected)
			{
				// The face is set up only when a player was loaded.
				m_basePlayerIndicator.PlayerWindow.SetupFace();
			}
		}

		/// <summary>
		/// リミットブレイク後の選手情報を更新する.
		/// </summary>
		/// <param name="isUnknown">不明かどうか.</param>
		private void RefreshBrokenUserPlayer(bool isUnknown)
		{
			UserPlayerData basePlayer = Model.BaseUserPlayer;
			// Without a base player there is nothing to compare, so the window is emptied and no
			// label tinting happens.
			if (basePlayer == null)
			{
				m_brokenPlayerIndicator.SetupToEmpty();
				return;
			}
			UserPlayerData brokenPlayer = null;
			if (isUnknown)
			{
				m_brokenPlayerIndicator.SetupToEmpty();
			}
			else
			{
				// Builds the predicted post-break player from the base player and the material
				// player held by the model.
				brokenPlayer = Model.GenerateBrokenUserPlayer(Model.BaseUserPlayer, Model.MaterialUserPlayer);
				if (brokenPlayer == null)
				{
					m_brokenPlayerIndicator.SetupToEmpty();
				}
				else if (Model.IsMaterialPlayerSelected || Model.IsMaterialItemSelected)
				{
					m_brokenPlayerIndicator.Change(brokenPlayer, PlayerWindowChangeDuration);
				}
				else
				{
					m_brokenPlayerIndicator.SetupToEmpty();
				}
			}

			// When no preview exists, the base player is compared with a clone of itself. Every
			// condition below is then false and all labels return to white.
			if(brokenPlayer == null)
				brokenPlayer = basePlayer.Clone() as UserPlayerData;
			// Blinks from the before colour to the after colour and back over 0.4 s for each
			// changed value.
			TweenInfoAdvanced<Color> decisionPositive
				= new TweenInfoAdvanced<Color>()
				{
					From = PlayerParameterPositiveBeforeColor,
					To = PlayerParameterPositiveAfterColor,
					Duration = 0.4f,
					Method = UITweener.Method.EaseInOut,
					Style = UITweener.Style.PingPong,
				};

			DataBase.RarityData rarityData = null;
			int brokenMaxLevel = 0;
			// A rarity missing from the table counts as max level 0. Example: base rarity max 40
			// and preview rarity max 45 make the MaxLevel label blink.
			rarityData = DataBase.Rarities.Get(brokenPlayer.rarity_id);
			if (rarityData != null)
			{
				brokenMaxLevel = rarityData.max_level;
			}

			int basePlayerMaxLevel = 0;
			rarityData = DataBase.Rarities.Get(basePlayer.rarity_id);
			if (rarityData != null)
			{
				basePlayerMaxLevel = rarityData.max_level;
			}

			PlayerWindow playerWindow = m_brokenPlayerIndicator.PlayerWindow;
			ChangedParameter[] changedParameters = new[] {
				new ChangedParameter() { condition = brokenPlayer.level != basePlayer.level,
					parameter = playerWindow.CurrentLevel },
				new ChangedParameter() { condition = brokenMaxLevel != basePlayerMaxLevel,
					parameter = playerWindow.MaxLevel },
				new ChangedParameter() { condition = brokenPlayer.exp_total != basePlayer.exp_total,
					parameter = playerWindow.CurrentExp },
				new ChangedParameter() { condition = TeamUtility.TotalPower(brokenPlayer) != TeamUtility.TotalPower(basePlayer),
					parameter = playerWindow.TotalPower },
			};

			foreach (ChangedParameter entry in changedParameters)
			{
				// Blinks only when the preview is known, the label is not showing an unknown value
				// and the value actually changed; all other labels fade to white.
				if (!isUnknown && !entry.parameter.IsUnknown && entry.condition)
				{
					TweenUtils.TintTo(entry.parameter.Label, decisionPositive);
				}
				else
				{
					TweenUtils.TintTo(entry.parameter.Label, Color.white, PlayerWindowChangeDuration, UITweener.Method.Linear, null);
				}
			}
		}

		/// <summary>
		/// 選手リストを入れ替えます.
		/// </summary>
		private void SwitchPlayerList()
		{
			// Uses m_step, so the setter must assign it first.
			ReplacePlayerListTo(GetListTypeFrom(m_step));
			RefreshNoPlayerLabel();

			if (CurrentStep != Step.BaseSelect)
			{
				ListType listType = GetListTypeFrom(CurrentStep);
				// Done maps to Unknown, and this guard keeps SelectedPlayerIndexInCurrentList from
				// indexing slot -1.
				if (listType != ListType.Unknown)
				{
					int index = SelectedPlayerIndexInCurrentList;
					if (0 <= index)
					{
						// Scrolls the list so that the remembered entry is the starting item.
						m_memberList.setStartIndex(index);
					}
				}
			}
		}

		/// <summary>
		/// 現在表示している選手リストから、指定されたタイプの選手リストに切り替える.
		/// </summary>
		/// <param name="toType">切り替えたい選手リストのタイプ.</param>
		private void ReplacePlayerListTo(ListType toType)
		{
			Debug.Log("<color=gray>選手リストの置き換え: " + toType + "</color>");
			IEnumerable<UserPlayerData> newList = null;
			switch (toType)
			{
				// Returning to the base list drops the material player and any item choice, so a
				// stale material cannot carry over to a different base player.
				case ListType.BasePlayer:
					newList = Model.GetBasePlayerList();
					m_playerList.Destroy();
					m_playerList.Create(newList);
					SelectMaterialPlayer(null);
					//アイテム選択状態があれば解除
					Model.UsingItemId = -1;
					break;
				case ListType.MaterialPlayer:
					newList = Model.GetMaterialPlayerList();
					Debug.Log(newList.ToDebugString());
					// Existing entries are destroyed only when the pool has items and the empty
					// label is hidden.
					if (m_noPlayerLabel.gameObject.activeSelf == false &&
						0 < m_playerList.ListItemCount)
					{
						m_playerList.Destroy();
					}
					// A freshly built material list starts with no remembered selection.
					m_selectionInfos[(int)toType].SelectedIndex = -1;
					m_playerList.Create(newList);
					// The preview is marked unknown unless a material player or item is already
					// chosen, and the window is then flagged unknown.
					RefreshBrokenUserPlayer(
						Model.IsMaterialPlayerSelected == false &&
						Model.IsMaterialItemSelected == false);
					m_brokenPlayerIndicator.PlayerWindow.SetUnknown(true);
					break;
			}

			// These run for every type, including Unknown, which leaves the list unchanged and
			// only refreshes the buttons.
			RefreshSearchButton();
			RefreshUsingItemButton();
			RefreshStartButton();
		}

		#region イベントハンドラ

		/// <summary>
		/// デバッグ用に実行画面を表示する.
		/// </summary>
		public void OnClickDebugPreview()
		{
			var view = Model.Scene.GetView<ExecuteView>();
			if (view != null)
			{
				// Flags the execute view as a debug run before switching to it.
				view.IsDebug = true;
				Model.Scene.CurrentViewType = ViewType.Execute;
			}
		}

		/// <summary>
		/// 選手一覧の要素を選択したときの処理
		/// </summary>
		/// <param name="listItemIndex">選択された要素のリストでの添字</param>
		private void OnSelectPlayer(int listItemIndex)
		{
			// The list type is read before selection, so a tap in the base list selects the base
			// player and only then advances to the material step, whose setter swaps the list.
			ListType listType = GetListTypeFrom(CurrentStep);

			SetSelectedPlayer(listItemIndex);

			if (listType == ListType.BasePlayer)
			{
				CurrentStep = Step.MaterialSelect;
			}
		}

		/// <summary>
		/// 選手のセレクトを実行.
		/// </summary>
		/// <param name="listItemIndex">選択リストの何番目か.</param>
		private void SetSelectedPlayer(int listItemIndex)
		{
			// Tapping the already-selected material entry again does nothing; in the base step a
			// repeat tap is processed.
			if (CurrentStep == Step.MaterialSelect
				&& this.SelectedPlayerIndexInCurrentList == listItemIndex)
			{
				return;
			}

			// 今の選択を解除してから
			SetAllListItemHighlight(false);
			
			// 選択した要素(点滅させたい対象)をゲット
			Transform selectObject = m_memberList.getSelectObject();

			// 選択した要素の点滅オン
			if (selectObject != null)
			{
				var playerListItem = selectObject.GetComponent<PlayerListItem>();
				playerListItem.IsHighlighted = true;
			}

			var type = GetListTypeFrom(CurrentStep);
			// 指定されたリストの中から、指定された添字の要素を抜き出す
			UserPlayerData targetUserPlayerData
				= m_playerList.Get(listItemIndex);

			switch (type)
			{
				case ListType.BasePlayer:
					SelectBasePlayer(targetUserPlayerData);
					break;
				case ListType.MaterialPlayer:
					SelectMaterialPlayer(targetUserPlayerData);
					break;
			}
			// In the base step the index is stored in the BasePlayer slot before OnSelectPlayer
			// changes the step.
			SelectedPlayerIndexInCurrentList = listItemIndex;

			// 開始ボタンを更新
			RefreshStartButton();
		}

		/// <summary>
		/// 選択を解除する.
		/// </summary>
		private void ClearSelectedPlayer()
		{
			ListType type = GetListTypeFrom(CurrentStep);
			SetAllListItemHighlight(false);

			switch (type)
			{
				case ListType.BasePlayer:
					SelectBasePlayer(null);
					break;
				case ListType.MaterialPlayer:
					SelectMaterialPlayer(null);
					break;
			}
			SelectedPlayerIndexInCurrentList = -1;

			// 開始ボタンを更新
			RefreshStartButton();
		}

		/// <summary>
		/// リスト内の全ての選手枠が持つ、ハイライト状態を更新する.
		/// </summary>
		/// <param name="highlighted"></param>
		private void SetAllListItemHighlight(bool highlighted)
		{
			// 選択位置をクリアして、
			if (m_memberList != null && m_memberList.ItemPool != null)
			{
				// Every pooled object is expected to carry a PlayerListItem.
				foreach (Transform listObject in m_memberList.ItemPool)
				{
					var playerListItem = listObject.GetComponent<PlayerListItem>();
					playerListItem.IsHighlighted = highlighted;
				}
			}
		}

		/// <summary>
		/// 強化選手を設定
		/// </summary>
		/// <param name="userPlayer"> プレイヤーデータ </param>
		private void SelectBasePlayer(UserPlayerData userPlayer)
		{
			// The subject is worked out from the incoming player, which may be null, before the
			// model is updated.
			Subject subject = Model.GetSubjectFromBasePlayer(userPlayer);
			Model.BaseUserPlayer = userPlayer;
			// Changing the subject can raise SubjectChanged, which retitles the screen through
			// Model_SubjectChanged.
			Model.Subject = subject;

			RefreshBasePlayer();

			// The displayed cost follows the base player and animates through TeamPointValue.
			TeamPointValue = Model.GetNeedTeamPoints(userPlayer);
		}

		/// <summary>
		/// 素材選手を設定する.
		/// </summary>
		/// <param name="userPlayer">設定したいプレイヤーデータ</param>
		private void SelectMaterialPlayer(UserPlayerData userPlayer)
		{
			bool isSelected = userPlayer != null;
			Model.SetMaterialPlayer(userPlayer);
			// The form is set to WithPlayer even when clearing with null, so a player action
			// always displaces an item choice.
			Model.ExecutionForm = ExecutionForm.WithPlayer;

			if (isSelected)
			{
				m_materialPlayerIndicator.Change(userPlayer, PlayerWindowChangeDuration);
			}
			else
			{
				m_materialPlayerIndicator.SetupToEmpty();
			}

			// The result window is active only while a material player is set.
			SwitchBrokenWindow(isSelected);
			RefreshBrokenUserPlayer(Model.IsMaterialPlayerSelected == false);
			RefreshUsingItemButton();
		}

		/// <summary>
		/// 素材アイテムを設定する.
		/// </summary>
		/// <param name="itemId">設定したいアイテムID</param>
		private void SelectMaterialItem(int itemId)
		{
			// Item id 0 means "no item"; ItemPopupClosed passes 0 when the popup reports nothing
			// selected.
			bool isSelected = 0 != itemId;
			Model.SetMaterialItem(itemId);
			Model.ExecutionForm = ExecutionForm.WithItem;

			// Reads the id back from the model after SetMaterialItem; the item window is updated
			// only when the database has the entry.
			DataBase.ItemData itemData = Items.Get(Model.UsingItemId);
			if (itemData != null)
			{
				m_materialItemWindow.Setup(itemData);
			}
			
			// Removes list highlights, because an item replaces any highlighted player as the
			// material.
			SetAllListItemHighlight(false);

			SwitchBrokenWindow(isSelected);
			RefreshBrokenUserPlayer(Model.IsMaterialItemSelected == false);
			RefreshStartButton();
			RefreshUsingItemButton();
		}

		/// <summary>
		/// 素材ウィンドウ.
		/// </summary>
		/// <param name="show">表示するかどうか.</param>
		/// <param name="animated">アニメーションさせるかどうか.</param>
		private void ShowMaterialWindow(bool show, bool animated)
		{
			// Does nothing when the window is already in the requested state, so repeated calls do
			// not replay the scale tween.
			if (m_isMaterialShowing == show) { return; }
			float from = 0.0f, to = 0.0f;

			// Showing scales from 0 to 1 and hiding scales from 1 to 0.
			if (show) { to = 1.0f; }
			else { from = 1.0f; }

			// Without animation the tween has zero duration, and the completion callback sets the
			// final scale.
			float duration = animated ? PlayerWindowChangeDuration : 0.0f;
			TweenUtils.ScaleTo(m_materialPlayerIndicator, from, to, duration, UITweener.Method.EaseOut,
				() =>
				{
					// Sets the exact end scale, keeping z at 1.
					m_materialPlayerIndicator.transform.localScale = new Vector3(to, to, 1);
				});
			m_isMaterialShowing = show;
		}

		/// <summary>
		/// リミットブレイク結果の領域を表示できる状態に設定する.
		/// </summary>
		/// <param name="show">表示するかどうか</param>
		private void SwitchBrokenWindow(bool show)
		{
			m_brokenPlayerIndicator.gameObject.SetActive(show);
			// Skills appear in the result window only when it is shown and the subject is
			// SkillLevelUp.
			m_brokenPlayerIndicator.SetSkillsVisible(show && Model.Subject == Subject.SkillLevelUp, true);

			if (show)
			{
				// ビューのレイアウトが崩れるのを回避
				UIWidget ancher = m_brokenPlayerIndicator.BackgroundWidget;
				// Re-anchors the background's top edge with a -16 offset and forces the anchors to
				// recompute as the window is activated.
				ancher.topAnchor.Set(0, -16f);
				ancher.ResetAnchors();
				ancher.UpdateAnchors();
			}
		}

		/// <summary>
		/// 強化選手ウィンドウがクリックされた.
		/// </summary>
		public void OnClickBaseWindow()
		{
			Debug.Log("<color=gray>強化選手枠クリック</color>");
			// Clicking the base window works like a back press from the material step.
			BackStepForMaterialSelect();
		}

		/// <summary>
		/// 強化選手の詳細プレビュー.
		/// </summary>
		public void OnClickBaseDetail()
		{
			Debug.Log("<color=gray>強化選手詳細</color>");
			// Opening the detail raises PlayerDetailOpening, which fades out the title area.
			Model.Scene.PlayerDetailController.Open(Model.BaseUserPlayer);
		}

		/// <summary>
		/// 素材選手の詳細プレビュー.
		/// </summary>
		public void OnClickMaterialDetail()
		{
			Debug.Log("<color=gray>パートナー詳細</color>");
			Model.Scene.PlayerDetailController.Open(Model.MaterialUserPlayer);
		}

		/// <summary>
		/// アイテム使用ボタンがクリックされた.
		/// </summary>
		public void OnClickUsingItemButton()
		{
			Debug.Log("<color=gray>アイテムを使用する</color>");
			// Passes the current item id so the popup can preselect it.
			Model.Scene.ItemPopup.Open(Model.BaseUserPlayer, Model.UsingItemId);
		}

		/// <summary>
		/// 強化実行ボタンがクリックされた.
		/// </summary>
		public void OnClickDecideButton()
		{
			Debug.Log("<color=gray>リミットブレイク実行</color>");

			SimpleDialogManager dialog = SimpleDialogManager.Instance;
			string message;

			// The required points come from the base player, the same value shown through
			// TeamPointValue.
			int mustPoint = Model.GetNeedTeamPoints(Model.BaseUserPlayer);

			// Example: 300 needed and 250 owned gives a one-button message formatted with 300, and
			// nothing further runs.
			if (Singleton<GameStateManager>.Instance.User.Value.team_point < mustPoint)
			{
				string basePointText = TextResources.Change("BREAKTHROUGH_POINT_LESS_MESSAGE");
				message = string.Format(basePointText, mustPoint);
				dialog.PopUp(DialogParam.BUTTON_NUM.ONE, message, () =>
				  {
					  dialog.Exit();
				  }, null);

				return;
			}

			// The confirmation text depends on whether an item is the material and on whether the
			// subject is a skill level-up.
			if (Model.IsMaterialItemSelected)
			{
				if (Model.Subject == Subject.SkillLevelUp)
				{
					message = TextResources.Change("BREAKTHROUGH_CONFIRM_SKILLUP_ITEM_MESSAGE");
				}
				else
				{
					message = TextResources.Change("BREAKTHROUGH_CONFIRM_ITEM_MESSAGE");
				}
			}
			else if (Model.Subject == Subject.SkillLevelUp)
			{
				message = TextResources.Change("BREAKTHROUGH_CONFIRM_SKILLUP_MESSAGE");
			}
			else
			{
				message = TextResources.Change("BREAKTHROUGH_CONFIRM_MESSAGE");
			}

			dialog.PopUp(DialogParam.BUTTON_NUM.TWO, message,
			  () =>
			  {
				  dialog.Exit();

				  // After the model is told to finish, CurrentStep becomes Done, which hides the
				  // material window and leaves the list unchanged because Done maps to Unknown.
				  Model.Done();
				  CurrentStep = Step.Done;

				  // Forces the "no material" placeholder on for the finished state.
				  m_materialPlayerNot.SetActive(true);

				  ResetScrollPosition();
			  },
			  () =>
			  {
				  dialog.Exit();
			  });
			// Cancel is on the left and confirm is on the right, matching the order of the two
			// callbacks above.
			dialog.ChangeButtonText(DialogParam.BUTTON_TYPE.LEFT,
					TextResources.Change("COMMON_BUTTON_NO"));
			dialog.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT,
					TextResources.Change("COMMON_BUTTON_YES"));
		}

		/// <summary>
		/// OnHelp ボタンが押下された時に呼び出される.
		/// </summary>
		public void OnClickHelp()
		{
			// ヘルプをWebViewで表示する
			CTWebView.Instance.LoadUrl(NetworkDefine.UrlHelpBreakThrough);
			CTWebView.Instance.Show(null);
		}

		#region モデルイベントハンドラ

		/// <summary>
		/// モデルのイベントハンドラを登録する.
		/// </summary>
		private void RegisterModelHandlers()
		{
			// Registered in OnInitialize and removed in DeregisterModelHandlers during
			// OnUninitialize.
			Model.SubjectChanged += Model_SubjectChanged;
			Model.ExecutionFormChanged += Model_ExecutionFormChanged;
		}

		/// <summary>
		/// モデルのイベントハンドラを解除する.
		/// </summary>
		private void DeregisterModelHandlers()
		{
			Model.SubjectChanged -= Model_SubjectChanged;
			Model.ExecutionFormChanged -= Model_ExecutionFormChanged;
		}

		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Model_ExecutionFormChanged(Model sender, Model.ExecutionFormChangedEventArgs args)
		{
			// Example: choosing an item switches the form to WithItem, which hides the player
			// window and shows the item window only if an item is selected.
			bool nextIsWithPlayer = args.To == ExecutionForm.WithPlayer;
			bool isMaterialPlayerSelected = sender.IsMaterialPlayerSelected;
			bool showMaterialWindow = nextIsWithPlayer && isMaterialPlayerSelected;
			m_materialPlayerIndicator.SetPlayerWindowVisible(showMaterialWindow);
			
			bool nextIsWithItem = args.To == ExecutionForm.WithItem;
			bool isMaterialItemSelected = sender.IsMaterialItemSelected;
			bool showItemWindow = nextIsWithItem && isMaterialItemSelected;
			m_materialItemWindow.gameObject.SetActive(showItemWindow);

			// The placeholder and its prompt follow the new material state.
			RefreshNoPlayerLabel();
		}

		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void Model_SubjectChanged(Model sender, Model.SubjectChangedEventArgs args)
		{
			switch (args.To)
			{
				// Any unlisted subject falls into the None case and gets the base-select title on
				// black.
				default:
				case Subject.None:
					SetTitleLabel(TextResources.Change("BREAKTHROUGH_BASE_SELECT_MESSAGE_SUBJECT")
						, Color.black, true);
					break;
				case Subject.MaxLevelUp:
					SetTitleLabel(TextResources.Change("BREAKTHROUGH_SUBJECT")
						, Color.blue, true);
					break;
				case Subject.SkillLevelUp:
					SetTitleLabel(TextResources.Change("BREAKTHROUGH_SKILLUP_SUBJECT")
						, Color.red, true);
					break;
			}
		}

		#endregion

		#region ポップアップイベント

		/// <summary>
		/// 素材アイテム選択時の処理.
		/// </summary>
		/// <param name="isDecide"></param>
		private void ItemPopupClosed(bool isDecide)
		{
			Debug.Log("ItemPopupClosed: " + isDecide);

			if (isDecide)
			{
				ItemPopup itemPopup = Model.Scene.ItemPopup;
				Network.ItemData itemData = itemPopup.SelectedItem;
				Debug.Log("選ばれたアイテム:\n" + itemData);
				// 0 stands for "no item" when the popup confirmed without a selection.
				int itemId = itemPopup.IsItemSelected ? itemData.item_id : 0;
				SelectMaterialItem(itemId);
			}
		}

		/// <summary>
		/// 選手詳細のイベントハンドラを登録する.
		/// </summary>
		private void RegisterPlayerDetailHandlers()
		{
			// Subscribed in PlayerAnalyzer_Communicated and removed in OnUninitialize.
			Model.Scene.PlayerDetailController.Opening += PlayerDetailOpening;
			Model.Scene.PlayerDetailController.Closing += PlayerDetailClosing;
		}

		/// <summary>
		/// 選手詳細のイベントハンドラを解除する.
		/// </summary>
		private void DeregisterPlayerDetailHandlers()
		{
			Model.Scene.PlayerDetailController.Opening -= PlayerDetailOpening;
			Model.Scene.PlayerDetailController.Closing -= PlayerDetailClosing;
		}

		/// <summary>
		/// 選手詳細ビューを開く前に行われる処理.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="userPlayer">The user player.</param>
		private void PlayerDetailOpening(PlayerDetailController sender, UserPlayerData userPlayer)
		{
			Debug.Log("選手詳細が開かれる前");

			// タイトル部分をフェードアウト
			TweenUtils.FadeTo(m_titleLabel.transform.parent, 1f, 0f, sender.AnimationDuration
				, UITweener.Method.Linear, null);
		}

		/// <summary>
		/// 選手詳細の画面が閉じられる前に行われる処理.
		/// </summary>
		/// <param name="sender">The sender.</param>
		private void PlayerDetailClosing(PlayerDetailController sender)
		{
			Debug.Log("選手詳細が閉じられる前");

			// タイトル部分をフェードイン
			TweenUtils.FadeTo(m_titleLabel.transform.parent, 0f, 1f, sender.AnimationDuration
				, UITweener.Method.Linear, null);
		}

		/// <summary>
		/// 選手検索ボタンが押された.
		/// </summary>
		public void OnClickSearch()
		{
			Debug.Log("<color=gray>選手検索</color>");

			// Search is offered only while picking the base player.
			if (CurrentStep == Step.BaseSelect)
			{
				Model.Scene.SearchPopup.OpenWithPlayers(Model.GetBasePlayerList());
			}
		}

		/// <summary>
		/// 選手検索ポップアップを閉じた時の処理
		/// </summary>
		/// <param name="isDecide">OKボタンで閉じたかどうか</param>
		private void SearchPopupClosed(bool isDecide)
		{
			Debug.Log("OnCloseSearchPopup: " + isDecide);

			if (isDecide)
			{
				// Search results are read from TeamUtility's shared array and copied into a new
				// list before the pool is rebuilt.
				var newList = new List<UserPlayerData>(TeamUtility._UserPlayerDataArray);
				// 選手リストを作成し直す
				m_playerList.Destroy();
				m_playerList.Create(newList);
			}

			// The shared search data is cleared whether the popup was confirmed or cancelled.
			TeamUtility.DataClear();
		}

		#endregion // ポップアップイベント

		#endregion // イベントハンドラ

		/// <summary>
		/// 選手リストのスクロールビューの位置を変更
		/// </summary>
		void ResetScrollPosition()
		{
			// Called when stepping back and when the limit break is confirmed.
			m_informationScrollView.ResetPosition();
		}
	}
}
