/*
 * Displays one award entry: a formatted count plus either the item icon or the player icon, with
 * child Animation and Animator components that stay hidden until played. Setup chooses the icon by
 * Kind, and both setup paths fetch and stop the animations so a reused entry starts hidden.
 * PlayAnimations restarts playback through a coroutine that waits the given delay. StopAnimations
 * cancels that coroutine and hides the animated children again.
 */
using System.Collections;
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    /// <summary>
    /// 大会の戦績ボーナス表示欄
    /// </summary>
    public class AwardItemIndicator : MonoBehaviour
    {
        /// <summary>
        /// 表示欄の種類
        /// </summary>
        public enum Kind
        {
            /// <summary>
            /// アイテムを表示する欄
            /// </summary>
            Item,
            /// <summary>
            /// 選手を表示する欄
            /// </summary>
            Player
        }

        /// <summary>
        /// アイテムのアイコンスプライト
        /// </summary>
        [SerializeField]
        private UITexture m_itemIcon;
        /// <summary>
        /// 選手のフェイス
        /// </summary>
        [SerializeField]
        private UITexture m_playerIcon;
        /// <summary>
        /// 数を表示するラベル
        /// </summary>
        [SerializeField]
        private UILabel m_countLabel;
        /// <summary>
        /// アニメーション全体の再生までに間を入れる時間
        /// </summary>
        [SerializeField]
        private float m_animationDelay;

        /// <summary>
        /// アニメーションコンポーネント
        /// </summary>
        private Animation[] m_animations;
        /// <summary>
        /// アニメーターコンポーネント
        /// </summary>
        private Animator[] m_animators;
        /// <summary>
        /// アニメーターを起動するユーチャンコルーチンへの参照
        /// </summary>
        private IEnumerator m_animateCoroutine;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake()
        {
            GetAnimatorComponents();
        }
        /// <summary>
        /// アイテム用表示
        /// </summary>
        /// <param name="itemId">アイテムID</param>
        /// <param name="count">アイテム数</param>
        public void SetupForItem(int itemId, int count)
        {
            // Formats the count with thousands grouping and no decimals: 12345 shows as 12,345
            // under a culture that groups with commas, and 0 shows as 0.
            m_countLabel.text = string.Format("{0:#,0}", count);
            m_playerIcon.gameObject.SetActive(false);
            m_itemIcon.gameObject.SetActive(true);
            // Awake does not run until the object is first active, so the setup paths fetch the
            // components here too; without this, StopInternal would iterate null arrays.
            GetAnimatorComponents();
            StopAnimations();
        }
        /// <summary>
        /// 選手用表示
        /// </summary>
        /// <param name="playerId">選手ID</param>
        /// <param name="count">選手数</param>
        public void SetupForPlayer(int playerId, int count)
        {
            m_countLabel.text = string.Format("{0:#,0}", count);
            m_itemIcon.gameObject.SetActive(false);
            m_playerIcon.gameObject.SetActive(true);
            GetAnimatorComponents();
            StopAnimations();
        }
        /// <summary>
        /// 戦績ボーナスを設定する
        /// </summary>
        /// <param name="kind">設定する種類</param>
        public void Setup(Kind kind, AwardItem awardItem)
        {
            // Any kind other than Player takes the item path; itemId and number feed both paths.
            if (kind == Kind.Player)
            {
                SetupForPlayer(awardItem.itemId, awardItem.number);
            }
            else
            {
                SetupForItem(awardItem.itemId, awardItem.number);
            }
        }

        /// <summary>
        /// アニメーションコンポーネントを持つならアニメーションを起動する
        /// </summary>
        /// <param name="delay">アニメーションを再生する前に待つ時間</param>
        public void PlayAnimations(float delay = 0)
        {
            m_animationDelay = delay;

            // Cancels a pending delayed start and hides the animated children, so calling this
            // twice restarts from the beginning instead of playing twice.
            StopAnimations();

            m_animateCoroutine = Animate();
            // The object is activated before StartCoroutine, which Unity refuses to run on an
            // inactive object.
            gameObject.SetActive(true);
            StartCoroutine(m_animateCoroutine);
        }
        /// <summary>
        /// アニメーションを停止する
        /// </summary>
        public void StopAnimations()
        {
            // Clearing the reference lets a later PlayAnimations or StopAnimations tell that no
            // coroutine is pending.
            if (null != m_animateCoroutine)
            {
                StopCoroutine(m_animateCoroutine);
                m_animateCoroutine = null;
            }
            // Runs even when no coroutine was pending, hiding children that were already playing.
            StopInternal();
        }

        /// <summary>
        /// アニメーターを起動するユーチャンコルーチン
        /// </summary>
        private IEnumerator Animate()
        {
            // The delay is read from the field, which PlayAnimations sets just before starting
            // this coroutine.
            yield return new WaitForSeconds(m_animationDelay);
            PlayInternal();
        }
        /// <summary>
        /// アニメーションに必要なコンポーネントが取得できていなかったら取得する
        /// </summary>
        private void GetAnimatorComponents()
        {
            //　アニメーションが取得出来ていなかったら取得する
            if (null == m_animations)
            {
                // includeInactive is true, so children already hidden, for example by StopInternal
                // or in the prefab, are still collected. The arrays are fetched once and never
                // refreshed.
                m_animations = GetComponentsInChildren<Animation>(true);
            }
            //　アニメーターが取得出来ていなかったら取得する
            if (null == m_animators)
            {
                m_animators = GetComponentsInChildren<Animator>(true);
            }
        }
        /// <summary>
        /// アニメーター再生
        /// </summary>
        private void PlayInternal()
        {
            for (var i = 0; i < m_animations.Length; i++)
            {
                var animation = m_animations[i];
                animation.gameObject.SetActive(true);
                animation.Play();
            }
            for (var i = 0; i < m_animators.Length; i++)
            {
                var animator = m_animators[i];
                animator.gameObject.SetActive(true);
                // Animators are started through their start bool; StopInternal sets it back to
                // false.
                animator.SetBool("start", true);
            }
        }
        /// <summary>
        /// アニメーター停止
        /// </summary>
        private void StopInternal()
        {
            for (var i = 0; i < m_animations.Length; i++)
            {
                var animation = m_animations[i];
                animation.Stop();
                // Each animated child is deactivated after stopping, so nothing shows until
                // PlayInternal reactivates it.
                animation.gameObject.SetActive(false);
            }
            for (var i = 0; i < m_animators.Length; i++)
            {
                var animator = m_animators[i];
                animator.SetBool("start", false);
                animator.gameObject.SetActive(false);
            }
        }
    }
}
