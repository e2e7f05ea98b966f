/*
 * Drives one rank digit. Awake caches the child sprite and animation, SetNumber picks the digit
 * sprite, and Begin plays the animation at once or after a delay during which the sprite is
 * hidden. Every public call does nothing until Awake has run.
 */
namespace RENLEZA.Championship.FinalResult
{
	using System.Collections;
	using UnityEngine;
	using DataBase;

	/// <summary>
	/// 順位の数値スプライトコントローラー。
	/// このコンポーネントと、UISpriteコンポーネント、Animationコンポーネントを有する前提で動きます。
	/// 表示アニメーションの開始までスプライトを無効にして調整します。
	/// </summary>
	public class RankNumberDigit :
		MonoBehaviour
	{
		// Awakeが完了してコンポーネントが使用可能になったフラグ
		private bool m_awaked;

		[SerializeField, BeginDisable] private UISprite m_sprite;

		[SerializeField] private Animation m_animation;


		/// <summary>
		/// 表示レンダラ参照の初期化を行います。
		/// </summary>
		private void Awake()
		{
			m_sprite = GetComponentInChildren<UISprite>();
			m_animation = GetComponentInChildren<Animation>();
			m_awaked = true;
		}

		/// <summary>
		/// 表示する数値を設定します。
		/// </summary>
		/// <param name="number">数字。1桁固定。</param>
		public void SetNumber(int number)
		{
			if (!m_awaked) { return; }
			// Sprite name is "number_count_" plus the number, so 7 gives "number_count_7"; D1 only
			// sets a minimum width, so values outside 0–9 produce other names.
			m_sprite.spriteName = string.Format("number_count_{0:D1}", number);
		}

		/// <summary>
		/// アニメーションを再生を開始させます。
		/// </summary>
		/// <param name="delay">アニメーションの再生開始までの遅延時間（秒単位）。</param>
		public void Begin(float delay = 0.0f)
		{
			if (!m_awaked) { return; }

			// A zero delay plays within this call; any other value goes through the coroutine.
			if (delay == 0.0f) {
				m_animation.Play();
			}
			else {
				StartCoroutine(this.RunAnimation(delay));
			}
		}

		/// <summary>
		/// アニメーションの再生を停止させます。
		/// </summary>
		public void End()
		{
			if (!m_awaked) { return; }

			m_animation.Stop();
		}

		/// <summary>
		/// 指定された遅延時間のあとにアニメーションを再生させます。
		/// </summary>
		private IEnumerator RunAnimation(float delay)
		{
			// Hidden while waiting so the digit does not appear before its own animation starts.
			m_sprite.enabled = false;
			yield return new WaitForSeconds(delay);
			m_sprite.enabled = true;
			m_animation.Play();
		}
	}
}
