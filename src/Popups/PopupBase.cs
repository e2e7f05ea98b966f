/*
 * Base for popups that need a BoxCollider. It tracks visibility so SetActive runs only on a real
 * change, passes m_isPositiveAnswer to OnClose listeners when closing, and supplies tween helpers.
 * InitializeTween hooks TweenFinished to the UIPlayTween's onFinished list, and PlayTween plays
 * forward or backward and marks the tween as running. When a reverse play finishes, TweenFinished
 * snaps the tweeners to their end values and raises OnClosed. Subclasses supply Open, Close,
 * Decide and Cancel.
 */
using System;
using UnityEngine;

namespace Popups
{
	[RequireComponent(typeof(BoxCollider))]
	public abstract class PopupBase : MonoBehaviour
	{
		BoxCollider m_tapBoxCollider;
		protected bool m_isPositiveAnswer;

		bool m_visible;

		OnCloseHandler m_closed;
		public event OnCloseHandler OnClose
		{
			add
			{
				// The log reads value.Method, so adding or removing a null handler throws.
				Debug.Log("ポップアップ イベントハンドラ登録 OnClose: " + value.Method.Name + string.Empty);
				this.m_closed += value;
			}
			remove
			{
				Debug.Log("ポップアップ イベントハンドラ削除 OnClose: " + value.Method.Name + string.Empty);
				this.m_closed -= value;
			}
		}

		[SerializeField]
		[Header("Tween")]
		UIPlayTween m_playTween;

		[SerializeField]
		EventDelegate m_tweenEvent;

		[SerializeField]
		bool m_tweenRunning;

		[SerializeField]
		[Tooltip("ポップアップの開閉アニメーションにかける時間を、秒単位で指定します。")]
		[Range(0f, 5f)]
		private float m_appearAnimationDuration = 0.5f;



		public BoxCollider BoxCollider
		{
			get
			{
				if (m_tapBoxCollider == null)
				{
					m_tapBoxCollider = GetComponent<BoxCollider>();
				}
				return m_tapBoxCollider;
			}
		}

		public bool IsPositiveAnswer
		{
			get { return m_isPositiveAnswer; }
		}

		public float AppearAnimationDuration
		{
			get { return m_appearAnimationDuration; }
			set { m_appearAnimationDuration = value; }
		}

		protected void FitToScreenSize()
		{
			// Needs a parent with a UIPanel. The collider is sized to that panel's view with zero
			// depth.
			var parent = this.gameObject.transform.parent.GetComponent<UIPanel>();
			this.BoxCollider.size =
				new Vector3(parent.GetViewSize().x, parent.GetViewSize().y, 0);
		}

		protected void SetVisible(bool visible)
		{
			// m_visible starts from activeSelf in Awake. If the object is toggled by other code,
			// this check can skip a needed SetActive call.
			if (m_visible != visible)
			{
				this.gameObject.SetActive(visible);
				m_visible = visible;
			}
		}
		
		/// <summary>
		/// ポップアップを完全に閉めた後に呼ばれるメソッど
		/// </summary>
		protected virtual void OnClosed()
		{
			Debug.Log("OnClosed: " + m_closed);
			if (m_closed != null)
			{
				m_closed(m_isPositiveAnswer);
			}
		}



		#region MonoBehaviour methods

		protected virtual void Awake()
		{
			this.m_visible = this.gameObject.activeSelf;
		}

		public abstract bool Open();


		public abstract bool Close();

		#endregion

		public virtual bool IsOpened
		{
			get { return gameObject.activeSelf; }
		}

		#region Tween methods

		protected UIPlayTween Tween
		{
			get
			{
				if (m_playTween == null)
				{
					m_playTween = GetComponent<UIPlayTween>();
				}
				return m_playTween;
			}
		}

		protected bool IsTweenEnabled
		{
			get
			{
				var tweenEnabled = Tween != null;
				Debug.Log("IsTweenEnabled: " + tweenEnabled);
				return tweenEnabled;
			}
		}

		protected bool IsTweenInitialized
		{
			get { return m_tweenEvent != null; }
		}

		public bool IsTweenRunning
		{
			get
			{
				Debug.Log("IsTweenRunning: " + m_tweenRunning);
				return m_tweenRunning;
			}
			set
			{
				m_tweenRunning = value;
				// The collider is solid while a tween runs and becomes a trigger once it stops.
				BoxCollider.isTrigger = !value;
			}
		}

		protected void InitializeTween()
		{
			if (!IsTweenEnabled)
			{
				return;
			}

			// The old handler is removed before a new one is added, so repeated calls leave only
			// one registered.
			this.ReleaseTween();
			m_tweenEvent = new EventDelegate(this, new Action(this.TweenFinished).Method.Name);
			EventDelegate.Add(Tween.onFinished, m_tweenEvent);
		}

		protected void ReleaseTween()
		{
			if (!IsTweenEnabled)
			{
				return;
			}

			if (m_tweenEvent != null)
			{
				EventDelegate.Remove(Tween.onFinished, m_tweenEvent);
				m_tweenEvent = null;
			}
		}

		protected bool PlayTween(bool reverse)
		{
			if (!IsTweenEnabled)
			{
				return false;
			}

			var playTween = this.Tween;
			if (reverse)
			{
				playTween.playDirection = AnimationOrTween.Direction.Reverse;
			}
			else
			{
				playTween.playDirection = AnimationOrTween.Direction.Forward;
			}
			// The direction set above decides whether Play runs the open or the close animation.
			// Without a tween, PlayTween returns false and nothing is marked as running.
			playTween.Play(true);
			IsTweenRunning = true;

			return true;
		}

		public void TweenFinished()
		{
			if (!IsTweenEnabled)
			{
				return;
			}

			Debug.Log("PlayTweenFinished()");
			IsTweenRunning = false;

			// Only a reverse play counts as a close. Active scale, position and alpha tweeners are
			// set to their end values before OnClosed is raised.
			if (this.Tween.playDirection == AnimationOrTween.Direction.Reverse)
			{
				foreach (var item in this.GetComponentsInChildren<UITweener>())
				{
					if (item is TweenScale)
					{
						var scaleTween = item as TweenScale;
						scaleTween.cachedTransform.localScale = scaleTween.to;
					}
					else if (item is TweenPosition)
					{
						var positionTween = item as TweenPosition;
						positionTween.cachedTransform.localPosition = positionTween.to;
					}
					else if (item is TweenAlpha)
					{
						var alphaTween = item as TweenAlpha;
						alphaTween.cachedRect.alpha = alphaTween.to;
					}
				}

				this.OnClosed();
			}
		}

		#endregion



		protected abstract bool Decide();

		protected abstract bool Cancel();
	}
}
