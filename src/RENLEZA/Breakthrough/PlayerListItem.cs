/*
 * Drives one row in the breakthrough player list. Each bound UserPlayerData gets its status from
 * the scene model's analyzer. The current PlayerSelectView step decides whether the row is
 * selectable as a base or as a material, and whether it is highlighted. Clicks go to the list
 * creator only when the row is selectable; otherwise an error sound plays. The status label shows
 * the text of the highest-priority status flag set.
 */
namespace RENLEZA.Breakthrough
{
	using System;
	using UnityEngine;

	using Network;
	using DataBase;

	[RequireComponent(typeof(CTPlaySound))]
	public class PlayerListItem : AbstractPlayerListItem
	{
		private const int HighlightTweenGroup = 100;

		private const int SoundIndexClick = 0;
		private const int SoundIndexError = 1;

		private Model m_model;

		[BitMask(typeof(UserPlayerStatus))]
		[SerializeField]
		private UserPlayerStatus
								m_playerStatus;

		[Header("★ UI")]
		[Tooltip("")]
		[SerializeField]
		private UISprite		m_activeLightSprite;

		private bool			m_isHighlighted;
		private UIPlayTween		m_highlightPlayTween;
		private EventDelegate	m_highlightFinished;

		[Tooltip("選手がリミットブレイクできる時に表示するオブジェクトを指定します。")]
		[SerializeField]
		private GameObject		m_positiveObject;
		[Tooltip("選手がリミットブレイクできない時に表示するオブジェクトを指定します。")]
		[SerializeField]
		private GameObject		m_negativeObject;

		[Tooltip("選手の状態を表示するラベルを指定します。")]
		[SerializeField]
		private UILabel			m_statusLabel;

		[Tooltip("リスト内のこの項目が使用可能かどうかを指定します。")]
		[SerializeField]
		private bool			m_canSelect				= true;

		public Model Model
		{
			get
			{
				// Looked up from the parent BreakthroughScene on first use; if there is none, null
				// is returned and the lookup is retried next time.
				if(m_model == null)
				{
					var scene = GetComponentInParent<BreakthroughScene>();
					if(scene != null)
					{
						m_model = scene.Model;
					}
				}

				return m_model;
			}
		}

		/// <summary>選手の状態。</summary>
		public UserPlayerStatus PlayerStatus
		{
			get
			{
				return m_playerStatus;
			}
			set
			{
				m_playerStatus = value;
				RefreshForPlayerState();
			}
		}

		/// <summary>ハイライトされているか？</summary>
		public bool IsHighlighted
		{
			get
			{
				return m_isHighlighted;
			}
			set
			{
				// Acts only on a change, so setting the same value again does not replay the
				// tween.
				if(m_isHighlighted != value)
				{
					m_isHighlighted = value;

					// The light is turned on before either tween direction so it can be seen while
					// fading out; the finish callback then sets it to the final highlight state,
					// which hides it after an unhighlight.
					m_activeLightSprite.gameObject.SetActive(true);

					// The group 100 tween and its finish callback are found and hooked only once;
					// with no such tween, the sprite is just toggled.
					if(m_highlightPlayTween == null)
					{
						var tweens = GetComponentsInChildren<UIPlayTween>();
						foreach(var t in tweens)
						{
							if(t.tweenGroup == HighlightTweenGroup)
							{
								m_highlightPlayTween = t;
								m_highlightFinished = new EventDelegate(this, new Action(() =>
								{
									m_activeLightSprite.gameObject.SetActive(IsHighlighted);
								}).Method.Name);
								EventDelegate.Add(m_highlightPlayTween.onFinished, m_highlightFinished);
								break;
							}
						}
					}
					var hasEvent = m_highlightPlayTween != null;
					if(hasEvent)
					{
						if(IsHighlighted) m_highlightPlayTween.playDirection = AnimationOrTween.Direction.Forward;
						else m_highlightPlayTween.playDirection = AnimationOrTween.Direction.Reverse;
						m_highlightPlayTween.Play(true);
					}
					else
					{
						m_activeLightSprite.gameObject.SetActive(IsHighlighted);
					}
				}
			}
		}

		/// <summary>選択可能か？</summary>
		public bool CanSelect
		{
			get
			{
				return m_canSelect;
			}
			set
			{
				m_canSelect = value;
				// The positive and negative objects are always set to opposite states.
				if(m_positiveObject != null) m_positiveObject.SetActive(m_canSelect);
				if(m_negativeObject != null) m_negativeObject.SetActive(!m_canSelect);
			}
		}

		private void OnClick()
		{
			CTPlaySound sound = null;
			// CTPlaySound components are picked by index: 0 for a click, 1 for the error sound on
			// rows that cannot be selected.
			if(this.CanSelect)
			{
				sound = Utility.GetComponentAt<CTPlaySound>(this, SoundIndexClick);
				m_listCreator.itemClicked(this.ItemDataIndex);
			}
			else
			{
				sound = Utility.GetComponentAt<CTPlaySound>(this, SoundIndexError);
			}
			if(sound != null) sound.Play();
		}

		protected override void init()
		{
			base.init();

			// Updates the status label from the serialized status before any data is bound.
			RefreshForPlayerState();
		}

		public override void setUpListData(object in_listOneData)
		{
			if(in_listOneData == null)
			{
				throw new ArgumentNullException("in_listOneData", "Miss List Object Data is Null!!");
			}
			var userPlayer = in_listOneData as UserPlayerData;
			if(userPlayer == null)
			{
				// Data that is not UserPlayerData is skipped silently; only null throws.
				return;
			}
			this.SetUserPlayer(userPlayer);

			// 背景交互
			this.SetBackgroundAlternately(itemDataIndex);

			// メンバーの各状態
			this.PlayerStatus = this.Model.PlayerAnalyzer.GetStatus(userPlayer.user_player_id);

			// ハイライトと使用可能なPlayerIndicatorのセット
			var playerSelectView = this.Model.Scene.GetCurrentView() as PlayerSelectView;
			if(playerSelectView != null)
			{
				// At the base step, no row is highlighted. At later steps, only the row whose
				// index matches the view's selection is highlighted. Without a PlayerSelectView,
				// the row is disabled.
				if(playerSelectView.CurrentStep == PlayerSelectView.Step.BaseSelect)
				{
					this.CanSelect = this.PlayerStatus.IsEnabledForBase();
					this.IsHighlighted = false;
				}
				else
				{
					this.CanSelect = this.PlayerStatus.IsEnabledForMaterial();
					this.IsHighlighted = playerSelectView.SelectedPlayerIndexInCurrentList == this.ItemDataIndex;
				}
			}
			else
			{
				this.CanSelect = false;
				this.IsHighlighted = false;
			}
		}

		private static UserPlayerStatus[] GetUserPlayerStatusOrder()
		{
			// Priority order for the status label; a new array is built on each call.
			return new UserPlayerStatus[]
			{
				UserPlayerStatus.NoMoreBreakthrough,
				UserPlayerStatus.InEntry,
				UserPlayerStatus.StarterMember,
				UserPlayerStatus.BenchMember,
				UserPlayerStatus.InTeam
			};
		}

		private void RefreshForPlayerState()
		{
			if(m_statusLabel != null)
			{
				var text = string.Empty;
				// The first flag set, in priority order, wins. For example, a status with both
				// InTeam and StarterMember shows the StarterMember text. If no listed flag is set,
				// the label is cleared.
				foreach(UserPlayerStatus state in PlayerListItem.GetUserPlayerStatusOrder())
				{
					if(PlayerStatus.HasFlag(state))
					{
						text = TextDataManagerBase<TextResources>.Change(state.GetTextResourceKey());
						break;
					}
				}
				m_statusLabel.text = text;
			}
		}

		public void OnClickDetail()
		{
			Debug.Log("<color=gray>項目の選手詳細（" + this + "）</color>");
			Model.Scene.PlayerDetailController.Open(UserPlayer);
		}
	}
}
