/*
 * Shows one player's window plus a row of skill indicators, and grows or shrinks a background
 * widget to fit the skills. Setup and Change fill both parts. SetSkillsVisible works out the
 * target background height and either snaps to it or plays a height tween. When a hide animation
 * finishes, a callback turns off the skills group. The tweens are found lazily by tween group 20
 * and cached.
 */
namespace RENLEZA.Breakthrough
{
	using System.Linq;
	using UnityEngine;

	using Network;
	using DataBase;

	[RequireComponent(typeof(UIPlayTween))]
	public class PlayerIndicator : MonoBehaviour
	{
		private const int		SkillsAnimationGroup	= 20;
		private const float		SkillsAnimationDuration	= 0.25f;

		private UIPlayTween		m_skillsAnimation;
		private TweenHeight		m_skillsHeightTween;

		[SerializeField]
		private bool			m_skillsVisible;

		[Header("★ UI")]
		[SerializeField]
		private PlayerWindow	m_playerWindow;
		[SerializeField]
		private UIWidget		m_skillsWidget;
		[SerializeField]
		private PlayerSkillIndicator[]
								m_playerSkills;
		[SerializeField]
		private UIWidget		m_backgroundSprite;
		[SerializeField]
		private GameObject		m_playerSkillsGroup;
		[SerializeField]
		private int				m_sourceHeight			= -1;

		public bool IsSkillsVisible { get { return m_skillsVisible; } }

		public PlayerWindow PlayerWindow { get { return m_playerWindow; } }
		public UIWidget BackgroundWidget { get { return m_backgroundSprite; } }

		private UIPlayTween SkillsAnimation
		{
			get
			{
				if(m_skillsAnimation == null)
				{
					var pts = GetComponentsInChildren<UIPlayTween>();
					foreach(var pt in pts)
					{
						if(pt.tweenGroup == SkillsAnimationGroup)
						{
							// The finish callback is hooked only once, when the tween is first
							// found and cached; if no child tween has group 20, the search runs
							// again on each access.
							var ed = new EventDelegate(this, new System.Action(SkillsAnimationCompleted).Method.Name);
							EventDelegate.Add(pt.onFinished, ed);
							m_skillsAnimation = pt;
							break;
						}
					}
				}
				return m_skillsAnimation;
			}
		}

		private TweenHeight SkillsHeightTween
		{
			get
			{
				// 背景ウィジェットに設定されている"TweenHeight"で、TweenGroupが20のものを取得する。
				if(m_skillsHeightTween == null)
				{
					var ths = BackgroundWidget.GetComponents<TweenHeight>();
					foreach(var th in ths)
					{
						if(th != null && th.tweenGroup == SkillsAnimationGroup)
						{
							m_skillsHeightTween = th;
							break;
						}
					}
				}

				return m_skillsHeightTween;
			}
		}

		private void Awake()
		{
			if(m_playerSkillsGroup != null)
			{
				// Syncs the flag and background height with the group's state in the scene,
				// without animation.
				SetSkillsVisible(m_playerSkillsGroup.activeSelf, false);
			}
		}

		/// <summary>情報を設定する。</summary>
		/// <param name="userPlayer">設定する選手の情報。</param>
		public void Setup(UserPlayerData userPlayer)
		{
			PlayerWindow.Setup(userPlayer);
			SetupSkills(userPlayer);
		}

		public void SetupToEmpty()
		{
			PlayerWindow.SetupToEmpty();
			foreach(var s in m_playerSkills)
			{
				s.SetupToEmpty();
			}
			SetSkillsVisible(false);
		}

		public void Change(UserPlayerData userPlayer, float countupDuration)
		{
			PlayerWindow.Change(userPlayer, countupDuration);
			SetupSkills(userPlayer);
		}

		/// <summary>選手ウィンドウの表示を設定する。</summary>
		/// <param name="visible">表示する場合はtrueを、しない場合はfalseを指定。</param>
		public void SetPlayerWindowVisible(bool visible)
		{
			PlayerWindow.gameObject.SetActive(visible);
		}

		public void SetSkillsVisible(bool visible, bool animated = false)
		{
			var isVisibleOld = m_skillsVisible;
			m_skillsVisible = visible;

			if(m_playerSkillsGroup != null)
			{
				// Example: with a source height of 200 and a skills widget height of 120, the
				// target is 320 when shown and 200 when hidden.
				var height = m_sourceHeight;
				if(visible) height += m_skillsWidget.height;

				// The group stays active while an animation plays in either direction;
				// SkillsAnimationCompleted turns it off after a hide.
				m_playerSkillsGroup.SetActive(true);

				// The tween runs only when asked for, when the state really changes and a group 20
				// tween exists; in all other cases the height and group state are set at once.
				if(animated && isVisibleOld != visible && SkillsAnimation != null)
				{
					SkillsHeightTween.from = BackgroundWidget.height;
					SkillsHeightTween.to = height;
					SkillsAnimation.Play(visible);
				}
				else
				{
					BackgroundWidget.height = height;
					m_playerSkillsGroup.SetActive(visible);
				}
			}
		}

		private void SetupSkills(UserPlayerData userPlayer)
		{
			// Every indicator is cleared first, so a player with fewer skills leaves no stale
			// entries behind.
			foreach(var s in m_playerSkills)
			{
				s.SetupToEmpty();
			}

			if(userPlayer == null)
			{
				Debug.LogWarning("<color=yellow>userPlayer is null（" + this + "）</color>");
				return;
			}

			var skillIds = userPlayer.GetSkillIdsArray();
			if(skillIds == null || skillIds.Length <= 0)
			{
				Debug.LogWarning("<color=yellow>skillIds is invalid.（" + this + ", userPlayer: " + userPlayer + "）</color>");
				return;
			}

			if(m_playerSkills != null)
			{
				// Only as many skills as there are indicators are shown; extra skill ids are
				// ignored.
				for(var i = 0; i < skillIds.Length && i < m_playerSkills.Length; ++i)
				{
					var s = m_playerSkills[i];
					//Setup skill indicator.
					if(s == null)
					{
						Debug.LogWarning("<color=yellow>スキルインジケータが不正です（" + this + ", " + i + ": '" + s + "'）</color>");
						continue;
					}

					var skill = Skills.Get(skillIds[i]);
					// An id with no skill data hides its indicator instead of leaving it empty.
					s.gameObject.SetActive(skill != null);
					if(skill == null)
					{
						Debug.LogWarning("<color=yellow>スキルデータがありません（" + this + ", " + i + ": skillId " + skillIds[i] + "）</color>");
						continue;
					}
					Debug.Log("skill:\n" + skill);
					s.Setup(skill);
				}
			}
		}

		[ContextMenu("Set 'Source Height' from 'Background Widget'")]
		private void SetWindowSize()
		{
			if(BackgroundWidget != null)
			{
				m_sourceHeight = BackgroundWidget.height;
			}
		}

		private void SkillsAnimationCompleted()
		{
			// Runs after both show and hide tweens, but acts only after a hide; alpha is reset to
			// 1 so the next show starts fully opaque.
			if(!m_skillsVisible)
			{
				m_playerSkillsGroup.SetActive(false);
				m_skillsWidget.alpha = 1.0f;
			}
		}
	}
}
