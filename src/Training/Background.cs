/*
 * Fades a full-screen white widget in or out over m_fadeDuration seconds. Start applies the
 * initial flag, and after that the property fades only when the value actually changes.
 */
using UnityEngine;

namespace Training
{
	public class Background : MonoBehaviour
	{
		#region 白背景ここから
		[Header("白背景")]

		[Tooltip("【必須】画面全体にかかる白背景のウィジェットを指定します。")]
		[SerializeField]
		private UIWidget m_whiteShadow;

		[SerializeField]
		[Tooltip("背景ウィジェットのフェードアニメーションにかける時間を秒単位で指定します。")]
		private float m_fadeDuration = 0.5f;

		[Tooltip("画面全体にかかる白背景を表示するかどうかを指定します。")]
		[SerializeField]
		private bool m_whiteShadowVisible = true;

		/// <summary>
		/// 画面全体にかかる白背景を表示するかどうかを指定します。
		/// </summary>
		public bool IsWhiteShadowVisible
		{
			get { return m_whiteShadowVisible; }
			set
			{
				// Repeating the same value does not start a new fade.
				if (m_whiteShadowVisible != value)
				{
					m_whiteShadowVisible = value;

					SetWhiteShadowVisible(value);
				}
			}
		}
		#endregion 白背景ここまで

		void Start()
		{
			SetWhiteShadowVisible(m_whiteShadowVisible);
		}

		private void SetWhiteShadowVisible(bool visible)
		{
			if (m_whiteShadow != null)
			{
				if (visible == true)
				{
					// Does nothing when no widget is assigned.
					TweenUtils.FadeTo(m_whiteShadow, 0, 1, m_fadeDuration, UITweener.Method.Linear, null);
				}
				else
				{
					TweenUtils.FadeTo(m_whiteShadow, 1, 0, m_fadeDuration, UITweener.Method.Linear, null);
				}
			}
		}
	}
}
