/*
 * Shows the training result screen. OnInitialize records player and user data from before and
 * after training in one of three ways: the tutorial, an interrupted mini game, or the server's
 * end-of-training reply. Each way ends by calling StartTransition. The transition coroutine moves
 * ShowStep through the intro, a score count-up, an experience count-up, an experience bar fill
 * with level-ups, and the team and player level-up popups, and finally sets AllComplete. A click
 * sets m_clicked, which the bar coroutine turns into m_skip to shorten what remains. Once
 * IsFinished is true, a click returns to player select.
 */
using Network;
using System;
using System.Collections;
using UnityEngine;

namespace Training
{
	/// <summary>
	/// 結果画面を管理します。
	/// </summary>
	[SelectionBase]
	public sealed class ResultView : AbstractView
	{
		public enum Step
		{
			None,
			ShowAnimation,
			ShowAnimationComplete,
			ScoreCountup,
			ScoreCountupComplete,
			AcquireExpCountup,
			AcquireExpCountupComplete,
			AllComplete,
		}

		#region Model

		/// <summary>
		/// Before and after snapshots. They are read and written through the properties below,
		/// which create them on demand and fill them through CopyFrom.
		/// </summary>
		private UserPlayerData m_beforePlayer;
		private UserPlayerData m_afterPlayer;
		private UserData m_beforeUser;
		private UserData m_afterUser;

		/// <summary>
		/// Serialized so the current stage shows in the inspector; code writes it through ShowStep.
		/// </summary>
		[SerializeField, Header("★ パラメータ")]
		private Step m_showState;
		public Step ShowStep
		{
			get { return m_showState; }
			private set { m_showState = value; }
		}

		/// <summary>
		/// Targets for the two count-ups. Whichever initialization path runs sets them before it
		/// calls StartTransition.
		/// </summary>
		private int m_scoreValue;
		private int m_acquireExpValue;

		#endregion

		#region GUI

		[Header("★ UI")]
		[SerializeField]
		private PlayerWindow m_playerWindow;
		public PlayerWindow PlayerWindow
		{
			get { return m_playerWindow; }
		}

		[SerializeField]
		private ParameterIntLabel m_score;
		public ParameterIntLabel Score
		{
			get { return m_score; }
		}

		[SerializeField]
		private ParameterIntLabel m_acquireExp;
		public ParameterIntLabel AcquireExp
		{
			get { return m_acquireExp; }
		}

		/// <summary>
		/// Optional flash object; the level-up code checks it for null before turning it on.
		/// </summary>
		[SerializeField]
		private GameObject m_levelupLight;

		#endregion

		/// <summary>
		/// 結果内容を宣言済みのプレイヤーに格納。
		/// </summary>
		private UserPlayerData BeforePlayer
		{
			get
			{
				// Created on first read, so reading before anything is assigned returns an empty
				// UserPlayerData rather than null.
				if(m_beforePlayer == null)
				{
					m_beforePlayer = new UserPlayerData();
				}
				return m_beforePlayer;
			}
			set
			{
				// Assigning null drops the instance. Any other value is passed to CopyFrom on the
				// instance the getter returns, which is created first if needed.
				if(value == null)
				{
					m_beforePlayer = value;
				}
				else
				{
					BeforePlayer.CopyFrom(value);
				}
			}
		}
		/// <summary>
		/// 結果内容。
		/// </summary>
		private UserPlayerData AfterPlayer
		{
			// AfterPlayer, BeforeUser and AfterUser follow the same create-on-read and CopyFrom
			// pattern as BeforePlayer.
			get
			{
				if(m_afterPlayer == null)
				{
					m_afterPlayer = new UserPlayerData();
				}
				return m_afterPlayer;
			}
			set
			{
				if(value == null)
				{
					m_afterPlayer = value;
				}
				else
				{
					AfterPlayer.CopyFrom(value);
				}
			}
		}

		private UserData BeforeUser
		{
			get
			{
				if(m_beforeUser == null)
				{
					m_beforeUser = new UserData();
				}
				return m_beforeUser;
			}
			set
			{
				if(value == null)
				{
					m_beforeUser = value;
				}
				else
				{
					BeforeUser.CopyFrom(value);
				}
			}
		}
		private UserData AfterUser
		{
			get
			{
				if(m_afterUser == null)
				{
					m_afterUser = new UserData();
				}
				return m_afterUser;
			}
			set
			{
				if(value == null)
				{
					m_afterUser = value;
				}
				else
				{
					AfterUser.CopyFrom(value);
				}
			}
		}

		/// <summary>
		/// 結果画面の全表示が完了したかどうかを取得します。
		/// </summary>
		/// <value>結果画面の全表示が完了したかどうか。</value>
		public bool IsFinished
		{
			get { return ShowStep == Step.AllComplete; }
		}

		/// <summary>
		/// m_clicked holds a click until the experience bar coroutine consumes it. m_skip is set at
		/// that point and then removes the fixed waits that come after. OnUninitialize resets both.
		/// </summary>
		bool m_clicked = false;
		bool m_skip = false;
		private void OnClick()
		{
			Debug.Log("<color=gray>ResultView: クリック</color>");

			// Only one pending click is recorded; further clicks before the coroutine consumes it
			// change nothing.
			if(!m_clicked)
			{
				Debug.Log("<color=gray>Skip!</color>");
				m_clicked = true;
			}

			// Before AllComplete, a click only asks for a speed-up; after it, the same kind of
			// click leaves the screen.
			if(IsFinished)
			{
				GoToPlayerSelect();
			}
		}

		/// <summary>
		/// 前に戻出来るビューを取得します。
		/// </summary>
		public override sealed ViewType PreviousView
		{
			get { return ViewType.PlayerSelect; }
		}

		/// <summary>
		/// ビューのタイトルを取得します。
		/// </summary>
		/// <value>ビューのタイトル。</value>
		public override string Title
		{
			get { return DataBase.TextResources.Change(Scene.Personal.ActiveMethod.GetLabel()); }
		}

		/// <summary>
		/// Scales the experience bar's duration. One full current-level requirement of experience
		/// takes this many seconds, so gaining 150 when 100 is needed takes 1.5 × 1.25 = 1.875 s.
		/// </summary>
		[Range(0.1f, 5.0f), Header("Level Up Animation")]
		[SerializeField]
		private float m_barAnimationMagnitude = 1.25f;

		/// <summary>
		/// Seconds per 1000 points for each count-up; the coroutine caps each count-up at 0.5 s.
		/// </summary>
		[SerializeField]
		private float m_scoreShowCompletionSeconds = 1.0f;
		[SerializeField]
		private float m_acquireExpShowCompletionSeconds = 1.0f;

		/// <summary>
		/// 初期化
		/// </summary>
		protected override void OnInitialize()
		{
			//	個人練習でない場合は締め出す。
			if(Scene == null || Scene.Personal == null)
			{
				Debug.LogWarning("<color=yellow>個人練習データが初期化されていません "+"</color>");
				// The view shuts itself down before any count-up handler is attached.
				Uninitialize();
				return;
			}

			//	前準備
			{
				//	レベルアップ演出をオフに
				var objs = GetComponentsInChildren<TweenPosition>(true);
				foreach(var obj in objs)
				{
					// Every child position tween, including inactive ones, is put back at its
					// start so a previous showing's layout does not carry over.
					obj.transform.localPosition = obj.from;
				}
			}

			//	UI処理
			Scene.Background.IsWhiteShadowVisible = true;
			ShowStep = Step.None;
			// Score and experience stay hidden until the coroutine reveals them.
			SetUnknownValues(true);

			BeforePlayer = Scene.Personal.SelectedPlayer;
			// The window first shows the player as it was before training; the bar animation later
			// moves it to the after state.
			PlayerWindow.Setup(BeforePlayer);

			//	チュートリアルミニゲーム対応
			{
				var gameState = Singleton<GameStateManager>.Instance;
				if(!gameState.IsFinishTutorial)
				{
					var selected = Scene.Personal.SelectedPlayer;
					// After comes from the selected player. Before is then set from the same
					// player and forced to level 1 with no experience, so the gain equals the
					// player's whole exp_total; for example, an exp_total of 80 gives
					// m_acquireExpValue 80.
					AfterPlayer = selected;
					//	チュートリアルでは、プレイヤーのレベルは必ず 1
					BeforePlayer = selected;
					BeforePlayer.level = 1;
					BeforePlayer.exp = 0;
					BeforePlayer.exp_total = 0;
					Debug.Log(string.Format("<color=gray>{0}\n{1}</color>", BeforePlayer, AfterPlayer));
					m_scoreValue = Scene.Personal.MiniGame.Score;
					m_acquireExpValue = AfterPlayer.exp_total - BeforePlayer.exp_total;
					StartTransition();
				}
				else if(Scene.Personal.MiniGame.IsInterrupted)
				{
					Debug.Log("<color=gray>ミニゲームは中断されました</color>");
					var user = gameState.User.Value;
					// Before and after are both set from the same user and the same player, so the
					// experience gain computes as 0 and only the score is counted up.
					BeforeUser = AfterUser = user;
					var selected = Scene.Personal.SelectedPlayer;
					AfterPlayer = selected;
					BeforePlayer = selected;
					m_scoreValue = Scene.Personal.MiniGame.Score;
					m_acquireExpValue = AfterPlayer.exp_total - BeforePlayer.exp_total;
					StartTransition();
				}
				else
				{
					// Asynchronous: StartTransition runs only from the reply callback, so the
					// values stay hidden until the reply arrives.
					Scene.Personal.MiniGame.CommunicateEndTraining(message =>
					{
						//	UserData
						var gState = Singleton<GameStateManager>.Instance;
						// The old user is captured before UpdateData replaces the game state with
						// the reply; otherwise, before and after would come from the same data.
						BeforeUser = gState.User.Value;
						AfterUser = message.User;
						gState.User.UpdateData(message.User);

						//	UserPlayerData
						BeforePlayer = Scene.Personal.SelectedPlayer;
						AfterPlayer = message.UserPlayer;
						var userPlayers = gState.UserPlayers.Value;
						// The updated player is also written into the cached player list.
						PlayerDataUtility.UpdateToList(AfterPlayer, userPlayers);

						//	最大レベルの場合は未選択状態に戻しておく
						Scene.Personal.SelectedPlayer = message.UserPlayer;
						if(PlayerDataUtility.IsLevelMax(AfterPlayer))
						{
							Scene.Personal.SelectedPlayer = null;	//	遷移先である PlayerSelectView では未選択で表示されるはず
						}

						//	その他
						Debug.Log(string.Format("<color=gray>{0}\n{1}</color>", BeforePlayer, AfterPlayer));
						m_scoreValue = message.Score;
						m_acquireExpValue = AfterPlayer.exp_total - BeforePlayer.exp_total;
						StartTransition();
					});
				}

				//	UI
				Score.Countup.OnChangeCurrentValue += CountupScoreValue;
				// These are attached after StartTransition may already have run. This still works
				// because StartCoroutine runs the coroutine only up to its first yield, before any
				// count-up starts.
				AcquireExp.Countup.OnChangeCurrentValue += CountupAcquireExpValue;
			}
		}

		/// <summary>
		/// 終了
		/// </summary>
		protected override void OnUninitialize()
		{
			// Clears the click state so the next showing starts without skipping.
			m_clicked = m_skip = false;
			ShowStep = Step.None;
			Score.Countup.OnChangeCurrentValue -= CountupScoreValue;
			AcquireExp.Countup.OnChangeCurrentValue -= CountupAcquireExpValue;
		}

		private void CountupScoreValue(int from, int to)
		{
			Score.Value = to;
		}

		private void CountupAcquireExpValue(int from, int to)
		{
			AcquireExp.Value = to;
		}

		private IEnumerator m_transitionCoroutine;

		/// <summary>
		/// 個人練習結果の表示状態遷移処理の開始。
		/// </summary>
		/// <returns><c>true</c>, 開始し, <c>false</c>, すでに開始している。</returns>
		private bool StartTransition()
		{
			// Only one transition runs at a time; OnFinishTransition clears this reference at the
			// end of the coroutine.
			if(m_transitionCoroutine != null)
			{
				return false;
			}

			m_transitionCoroutine = TransitionStatusCoroutine();
			StartCoroutine(m_transitionCoroutine);

			// The screen's tweens also play forward together with the coroutine.
			PlayTween.Play(true);

			return true;
		}

		/// <summary>
		/// 個人練習結果の表示状態遷移処理の停止。
		/// </summary>
		/// <returns><c>true</c>, 停止し, <c>false</c>, そもそも開始していない。</returns>
		private bool StopTransition()
		{
			if(m_transitionCoroutine == null)
			{
				return false;
			}

			StopCoroutine(m_transitionCoroutine);

			return true;
		}

		private void OnFinishTransition()
		{
			m_transitionCoroutine = null;
		}

		/// <summary>
		/// 個人練習結果の表示状態遷移処理。
		/// </summary>
		/// <returns>コルーチン。</returns>
		private IEnumerator TransitionStatusCoroutine()
		{
			SetUnknownValues(false);
			// ForcedFinish stops any count-up left running from an earlier showing before both
			// values are set to zero.
			Score.Countup.ForcedFinish();
			Score.Value = 0;
			AcquireExp.Countup.ForcedFinish();
			AcquireExp.Value = 0;

			//	演出ステップ移行
			ShowStep = Step.ShowAnimation;
			yield return null;
			WaitForSeconds wait;
			// This wait is skipped only if m_skip is already true when it is reached; m_skip is
			// set only inside AddExpToPlayerCoroutine.
			if(!m_skip)
			{
				wait = new WaitForSeconds(0.5f);
				yield return wait;
			}

			//	獲得スコアをカウントアップする
			ShowStep = Step.ScoreCountup;
			yield return null;
			// The duration grows by 0.001 of the configured seconds per point, capped at 0.5 s.
			// With 1.0 s configured, a score of 300 takes 0.3 s and a score of 2000 takes 0.5 s.
			var scoreCountDuration = Mathf.Min(0.5f, m_scoreShowCompletionSeconds * (m_scoreValue * 0.001f));
			Score.SetValueToCountup(m_scoreValue, scoreCountDuration, (from, to) =>
			{
				Score.Value = to;
			});
			// Polls each frame until the label's count-up finishes.
			while(Score.Countup.IsRunning)
			{
				yield return null;
			}

			//	獲得経験値をカウントアップする
			ShowStep = Step.AcquireExpCountup;
			yield return null;
			// Same formula as the score: with 1.0 s configured, a gain of 120 experience takes
			// 0.12 s.
			var acquireExpCountDuration = Mathf.Min(0.5f, m_acquireExpShowCompletionSeconds * (m_acquireExpValue * 0.001f));
			AcquireExp.SetValueToCountup(m_acquireExpValue, acquireExpCountDuration, (from, to) =>
			{
				AcquireExp.Value = to;
			});
			while(AcquireExp.Countup.IsRunning)
			{
				yield return null;
			}
			ShowStep = Step.AcquireExpCountupComplete;
			yield return null;
			if(!m_skip)
			{
				wait = new WaitForSeconds(0.2f);
				yield return wait;
			}

			//	プレイヤーにポイント加算をしていく
			yield return StartCoroutine(AddExpToPlayerCoroutine());

			//	ちょっと待って......
			if(!m_skip)
			{
				wait = new WaitForSeconds(0.2f);
				yield return wait;
			}

			//	アチーブメント（レベルアップ）
			bool levelupJingle = true;
			if(BeforeUser.level < AfterUser.level)
			{
				Scene.ShowTeamLevelUpPopup(BeforeUser, AfterUser, levelupJingle);
				//	BGMは再生されたのでジングルを再生しないように
				levelupJingle = false;
				//	ポップアップが閉じられるまで待つ
				while(Scene.IsShowingTeamLevelUpPopup)
				{
					yield return null;
				}
			}

			//	アチーブメント（選手のレベルアップ）
			if(BeforePlayer.level < AfterPlayer.level)
			{
				//	ポップアップを生成
				Scene.ShowPlayerLevelUpPopup(BeforePlayer, AfterPlayer, levelupJingle);
				//	ポップアップが閉じられるまで待つ
				while(Scene.IsShowingPlayerLevelUpPopup)
				{
					yield return null;
				}
			}

			//	チュートリアルだったら、ここでチュートリアル表示をする
			if(!Singleton<GameStateManager>.Instance.IsFinishTutorial)
			{
				Singleton<TutorialManager>.Instance.ShowTrainingTutorial();
			}

			//	演出ステップ移行
			ShowStep = Step.AllComplete;

			//	コルーチンの完了
			OnFinishTransition();
		}

		/// <summary>
		/// プレイヤーに経験値加算、経験値獲得演出
		/// </summary>
		/// <returns>コルーチン。</returns>
		private IEnumerator AddExpToPlayerCoroutine()
		{
			var tmpPlayer = new UserPlayerData();
			// tmpPlayer is a separate instance, loaded from BeforePlayer through CopyFrom and
			// advanced frame by frame for display.
			tmpPlayer.CopyFrom(BeforePlayer);

			int expTotalFrom = BeforePlayer.exp_total;
			int expTotalTo = AfterPlayer.exp_total;

			// Experience needed to leave the current level, taken from the level table for this
			// rarity.
			int expForNextLv = DataBase.PlayerLevels.Get(tmpPlayer.level, tmpPlayer.rarity_id).exp;
			int expTotalForCurrentLv = 0;

			if(1 < tmpPlayer.level)
			{
				// Sums the requirements of levels 1 through level−1, which gives the exp_total at
				// which the current level began. At level 3, with requirements of 100 and 150 for
				// levels 1 and 2, the result is 250.
				for(int i = 1; i < tmpPlayer.level; ++i)
				{
					expTotalForCurrentLv += DataBase.PlayerLevels.Get(i, tmpPlayer.rarity_id).exp;
				}
			}

			float seconds = 0.0f;
			// The gain is measured in widths of the current level. For example, gaining 150 when
			// 100 is needed gives 1.5, before the magnitude is applied.
			float totalSeconds = (float)(expTotalTo - expTotalFrom) / expForNextLv;

			totalSeconds *= this.m_barAnimationMagnitude;

			int expTotalCurrent = expTotalFrom;
			int expDelta = 0;
			int expTotalPrev = 0;
			for(;;)
			{
				//	演出とばす
				if(m_clicked)
				{
					// Scaling both elapsed and total time by 0.1 keeps the progress ratio but
					// leaves only a tenth of the remaining time.
					seconds *= 0.1f;		// 十倍速くさせる
					totalSeconds *= 0.1f;
					m_skip = true;
					m_clicked = false;
				}

				// With zero gain, progress is 0 and totalSeconds is 0, which is not more than
				// seconds, so the target is reached on the first pass.
				float timeProgress = (0.0f < totalSeconds) ? seconds / totalSeconds : 0.0f;
				expTotalPrev = expTotalCurrent;
				if(totalSeconds <= seconds)
				{
					expTotalCurrent = expTotalTo;
				}
				else
				{
					//	EaseOutQuad で補間
					expTotalCurrent = (int)Util.Lerp.EaseOutQuad(timeProgress, expTotalFrom, expTotalTo);
				}
				// The change this frame is added to exp, so the value within the level moves
				// together with exp_total.
				expDelta = expTotalCurrent - expTotalPrev;

				seconds += Time.deltaTime;

				tmpPlayer.exp_total = expTotalCurrent;
				tmpPlayer.exp += expDelta;

				PlayerWindow.CurrentExpValue = tmpPlayer.exp;

				// Once experience above the level's start reaches the requirement, the value is
				// clamped to the boundary and the level goes up. The next frame recomputes from
				// the curve, so any clipped remainder comes back as that frame's change.
				if(expForNextLv <= expTotalCurrent - expTotalForCurrentLv)
				{
					expTotalCurrent = expTotalForCurrentLv + expForNextLv;
					++tmpPlayer.level;
					PlayerWindow.CurrentLevel.Value = tmpPlayer.level;
					PlayerWindow.CurrentExp.Value = tmpPlayer.exp;

					//	レベルアップ演出
					const float lightDuration = 0.25f;
					if(m_levelupLight != null)
					{
						m_levelupLight.SetActive(true);

						//	リセット、再生
						var tweeners = m_levelupLight.GetComponents<UITweener>();
						foreach(var tweener in tweeners)
						{
							tweener.ResetToBeginning();
							tweener.duration = lightDuration;
							tweener.enabled = true;
						}
					}
					if(!m_skip)
					{
						// The pause for the flash happens only when not skipping.
						yield return new WaitForSeconds(lightDuration);
					}

					//	---現在のレベルが最大レベルならこの処理はない
					if(tmpPlayer.level == DataBase.Rarities.Get(tmpPlayer.rarity_id).max_level)
					{
					}
					else
					{
						//	---
						expTotalForCurrentLv += expForNextLv;
						// Requirement of the level just reached; the within-level experience
						// restarts at 0.
						expForNextLv = DataBase.PlayerLevels.Get(tmpPlayer.level, tmpPlayer.rarity_id).exp;
						tmpPlayer.exp = 0;
						tmpPlayer.exp_total = expTotalForCurrentLv + expForNextLv;
					}

					// The window animates to the new level over 0.2 s.
					PlayerWindow.Change(tmpPlayer, 0.2f);
				}

				if(tmpPlayer.exp_total == AfterPlayer.exp_total)
				{
					break;
				}

				yield return null;
			}
			// The final window state comes from AfterPlayer and replaces whatever tmpPlayer last
			// showed.
			PlayerWindow.Setup(AfterPlayer);
		}

		/// <summary>
		/// 不明な値フラグに指定された値を設定します。
		/// </summary>
		/// <param name="flag">不明な値フラグ。</param>
		private void SetUnknownValues(bool flag)
		{
			Score.IsUnknown = AcquireExp.IsUnknown
				= flag;
		}

		#region Button

		/// <summary>
		/// 選手選択へ戻ります。
		/// </summary>
		private void GoToPlayerSelect()
		{
			Debug.Log("<color=gray>選手選択へ戻る</color>");

			// The grand menu is switched back on before the scene moves to PreviousView, which is
			// player select.
			Singleton<GrandMenuManager>.Instance.SetAllActive(true);
			Scene.ActiveViewType = PreviousView;
		}
		#endregion
	}
}
