/*
 * Builds the after-tournament notice by picking one of four announcement states from the previous
 * result and the current schedule. A different open number means a new tournament, which is shown
 * by its name and the start time of the schedule's current phase. The same open number leads to a
 * comparison of the user's entry category in the ended phase and the current phase, where a
 * smaller number counts as promotion. The chosen state decides which child of the announce group
 * stays active. For promotion or stay, the next phase number and category sprite are written into
 * every configured label and sprite.
 */
namespace RENLEZA.Championship.FinalResult
{
	using System;
	using UnityEngine;
	using Network;
	using DataBase;

	/// <summary>
	/// 次回大会フェーズのお知らせを行うウィンドウの管理を行います。
	/// </summary>
	public sealed class NextPhasePopup :
		AbstractPopup
	{
		/// <summary>
		/// 次回大会のお知らせ画面の現状態。
		/// </summary>
		public enum Announce
		{
			/// <summary>
			/// Numeric values double as child indices under m_announceGroups, from child 0 for
			/// NextScheduleNoPlan to child 3 for NextPhaseStay; Unknown (-1) matches no child.
			/// </summary>
			Unknown = -1,

			/// <summary>
			/// 次回大会のお知らせ画面の表示に必要な情報が取得できなかったか未定です。
			/// </summary>
			NextScheduleNoPlan = 0,

			/// <summary>
			/// 次回大会の大会日程をお知らせする画面表示です。
			/// </summary>
			NextSchedule,

			/// <summary>
			/// 出場クラスが昇格となった立場。
			/// </summary>
			NextPhaseUp,

			/// <summary>
			/// 出場クラスが変わらない立場。
			/// </summary>
			NextPhaseStay,

		}

		/// <summary>
		/// フェーズ名を示す管理用構造体。
		/// </summary>
		[Serializable]
		public struct Phase
		{
			/// <summary>
			/// お知らせ画面の状態。
			/// </summary>
			public Announce announce;

			/// <summary>
			/// フェーズ番号。
			/// </summary>
			public int phaseNumber;

			/// <summary>
			/// お知らせメッセージに表示させるフェーズ名。
			/// </summary>
			public string name;
		}

		// 編集を防止するための区間開始印
		[Header("--- 終了したフェーズの情報 ---")]
		[SerializeField, BeginDisable] private Phase m_phase;

		/// <summary>
		/// Set by Setup from the current phase and used for the message and sprite; serialized, so
		/// the values show in the inspector.
		/// </summary>
		[SerializeField] private int m_nextPhaseNumber;

		[SerializeField] private int m_nextCategoryNumber;

		// 編集を防止するための区間終了印
		[Header("--- 次回大会の情報 ---")]
		[SerializeField, EndDisable] private UILabel m_nextLeagueNameLabel;
		[SerializeField] private UILabel m_nextLeagueDateTimeLabel;

		// お知らせ画面の状態に応じて表示・非表示を決定するオブジェクトグループ参照
		[SerializeField] private GameObject m_announceGroups;

		// 次の出場クラスのメッセージを設定するラベル参照のリスト
		[SerializeField] private UILabel[] m_nextPhaseCategoryLabels;

		// 次の出場クラスを示すスプライト参照のリスト
		[SerializeField] private UISprite[] m_nextCategorySprites;

		public override AbstractPopup.Kind PopupKind
		{
			get { return Kind.NextPhase; }
		}

		/// <summary>
		/// ウィンドウの各表示オブジェクトの表示を行います。
		/// </summary>
		public void Setup(
			Network.ChampionshipPreviousResultData previousResult,
			Network.ChampionshipCurrentScheduleData schedule
		)
		{
			// お知らせ画面の現状態の決定
			var announce = Announce.Unknown;
			var leagueName = string.Empty;
			var leagueTime = string.Empty;
			if (schedule == null || previousResult == null) {
				// お知らせするために必要な情報が揃っていない場合
				announce = Announce.NextScheduleNoPlan;
			}
			else if (schedule.open_number != previousResult.open_number) {
				// 次回大会情報を表示することが決定している場合
				announce = Announce.NextSchedule;
				leagueName = ChampionshipNames.Change(schedule.open_number);
				leagueTime = Utility.ToDateTimeString(schedule.GetNowPhaseData().start_at);
			}
			else {
				// 終了したフェーズと次フェーズの取得
				var ended = schedule.GetPreviousPhaseData();
				var next = schedule.GetNowPhaseData();
				Debug.Log("Ended Phase: " + ended + "\nNext Phase: " + next);

				if (next == null || next.user_result == null) {
					// 次フェーズに自身の出場情報が無い場合
					announce = Announce.NextScheduleNoPlan;
				}
				else {
					var category = next.user_result.entry_category;
					m_nextPhaseNumber = next.phase_number;
					m_nextCategoryNumber = category;

					if (ended == null || ended.user_result == null) {
						// 終了したフェーズの情報が無い場合は今回のエントリーではいずれのフェーズにも出場していない
						Debug.Log("category: " + category);
						announce = Announce.NextPhaseStay;
					}
					else {
						var preCt = ended.user_result.entry_category;
						Debug.Log("category: " + preCt + " -> " + category);
						// Smaller category numbers rank higher: 3 in the ended phase and 2 now
						// gives NextPhaseUp, while 2 to 2 or 2 to 3 gives NextPhaseStay.
						if (category < preCt) {
							// 出場クラスが昇格した場合
							announce = Announce.NextPhaseUp;
						}
						else {
							// 出場クラスが変わらない場合
							announce = Announce.NextPhaseStay;
						}
					}
				}
			}

			Debug.Log("<color=gray>Next: " + announce + "</color>");

			// 決定された現状態に対応するオブジェクトのみを表示
			for (int i = 0; i < m_announceGroups.transform.childCount; i++) {
				var child = m_announceGroups.transform.GetChild(i);
				// Every child whose index differs from the state is hidden, so the hierarchy order
				// must follow the enum order.
				child.gameObject.SetActive(i == (int)announce);
			}

			// 次回大会の情報に適用するラベルを設定
			m_nextLeagueNameLabel.text = leagueName;
			// Both strings stay empty unless the state is NextSchedule, which also clears text
			// left by an earlier Setup.
			m_nextLeagueDateTimeLabel.text = leagueTime;

			// 次の出場クラスのメッセージ、付属するスプライトの差し込み処理
			switch (announce) {
				case Announce.NextScheduleNoPlan:
				case Announce.NextSchedule:
					// 差し込むものが無いので、無処理。
					break;
				case Announce.NextPhaseUp:
				case Announce.NextPhaseStay:
					// Sprites are written only when the label array is set; null entries in either
					// array are skipped.
					if (m_nextPhaseCategoryLabels != null) {
						// 次の出場フェーズのメッセージ差し込み
						var message = string.Format(
							TextResources.Change("CHAMPIONSHIP_ANNOUNCEMENT_NEXT_CATEGORY"),
							m_nextPhaseNumber
						);
						for (var i = 0; i < m_nextPhaseCategoryLabels.Length; i++) {
							var label = m_nextPhaseCategoryLabels[i];
							if (label != null) {
								label.text = message;
							}
						}
						// 次の出場クラスのスプライト差し込み
						var category = CategoryUtility.GetCategorySpriteName(m_nextCategoryNumber);
						for (var i = 0; i < m_nextCategorySprites.Length; i++) {
							var sprite = m_nextCategorySprites[i];
							if (sprite != null) {
								sprite.spriteName = category;
							}
						}
					}
					break;
			}
		}
	}
}
