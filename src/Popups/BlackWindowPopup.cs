/*
 * Runs a popup through the states Opening, Opened, Closing and Closed by playing a child
 * UIPlayTween forward to open and backward to close. The Tween getter looks the tween up on first
 * read and hooks OnTweenFinished to its onFinished list, so each transition completes when the
 * tween reports it is done. Open and Close refuse while a transition is running or when the popup
 * is not in the right state. Each one activates the GameObject, sets IsAnimating, starts the tween
 * and raises Opening or Closing. OnTweenFinished then clears IsAnimating, hides the object after a
 * close and raises Opened or Closed. If there is no tween, Open and Close call OnTweenFinished
 * themselves, so both events fire in the same call.
 */
using UnityEngine;

namespace Popups
{
    public class BlackWindowPopup : UnityEngine.MonoBehaviour
    {
        #region Events
        
        public delegate void OpeningEventHandler(BlackWindowPopup popup);
        
        public delegate void OpenedEventHandler(BlackWindowPopup popup);
        
        public delegate void ClosingEventHandler(BlackWindowPopup popup);
        
        public delegate void ClosedEventHandler(BlackWindowPopup popup);
        
        public event OpeningEventHandler Opening;
        
        public event OpenedEventHandler Opened;

        public event ClosingEventHandler Closing;
        
        public event ClosedEventHandler Closed;
        
        #endregion
        
        /// <summary>
        /// ポップアップの状態
        /// </summary>
        private enum Step
        {
            /// <summary>
            /// 不明
            /// </summary>
            None,
            /// <summary>
            /// 開き切っている最中
            /// </summary>
            Opening,
            /// <summary>
            /// 開き切っている
            /// </summary>
            Opened,
            /// <summary>
            /// 閉じ切っている最中
            /// </summary>
            Closing,
            /// <summary>
            /// 閉じ切っている
            /// </summary>
            Closed
        }
        
        [HeaderAttribute("BlackWindowPopup")]
        
        [SerializeField]
        private Step m_step;

        private UIPlayTween m_playTween;
        /// <summary>
        /// Separates "not searched yet" from "searched and found nothing", so the child search, the
        /// warning and the handler registration each happen at most once.
        /// </summary>
        private bool m_playTweenCached;

        #region Properties

        /// <summary>
        /// ポップアップのアニメーションコンポーネント
        /// </summary>
        public UIPlayTween Tween
        {
            get
            {
                // After the first read the cached result is returned, even if it is null and even
                // if the children change later.
                if (!m_playTweenCached)
                {
                    // ポップアップのアニメーションコンポーネント取得
                    m_playTween = Utility.GetComponentInChildren<UIPlayTween>(this, true);

                    if (m_playTween)
                    {
                        // アニメーションイベントにOnTweenFinishedを追加
                        var eventDelegate = new EventDelegate(this, new System.Action(OnTweenFinished).Method.Name);
                        EventDelegate.Add(m_playTween.onFinished, eventDelegate);
                    }
                    else
                    {
                        Debug.LogWarning("<color=yellow>UIPlayTween not found.</color> '" + this + "'");
                    }

                    m_playTweenCached = true;
                }
                return m_playTween;
            }
        }

        /// <summary>
        /// Open/Closeアニメーションを実行中かどうか
        /// </summary>
        public bool IsAnimating { get; private set; }
        
        /// <summary>
        /// 開いている？
        /// </summary>
        public bool IsOpened
        {
            get { return m_step == Step.Opened; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// ポップアップを開く
        /// ポップアップが開きかけていたり開いていたりして開けなかった場合はfalseを返却する
        /// 開くことができた場合はtrueを返却する
        /// </summary>
        /// <returns>ポップアップを開くことができた場合はtrue，それ以外はfalse</returns>
        public virtual bool Open()
        {
            // Opening is refused while the popup is fully open or while any open or close is still
            // animating. Both refusals return false without raising events.
            if (IsOpened)
            {
                Debug.Log("<color=yellow>Open: already opens.</color> '" + this + "'");
                return false;
            }

            if (IsAnimating)
            {
                Debug.Log("<color=yellow>Open: it is animating.</color> '" + this + "'");
                return false;
            }

            Debug.Log("<color=gray>Open</color> '" + this + "'");

            // The step is set before the events are raised, so Opening handlers already see the
            // new step. The object is activated before the tween plays because an inactive
            // object's tweens do not update.
            m_step = Step.Opening;
            gameObject.SetActive(true);
            IsAnimating = true;
            if (Tween)
            {
                Tween.Play(true);
            }

            OnOpening();

            // Without a tween the open finishes right here: OnTweenFinished moves the step to
            // Opened and raises Opened just after Opening.
            if (Tween == null)
            {
                OnTweenFinished();
            }

            return true;
        }

        /// <summary>
        /// ポップアップを閉じる
        /// ポップアップが閉じかそけていたり閉じていたりして閉めれなかった場合はfalseを返却する
        /// 閉じることができた場合はtrueを返却する
        /// </summary>
        /// <returns>ポップアップを閉じることができた場合はtrue，それ以外はfalse</returns>
        public virtual bool Close()
        {
            if (!IsOpened)
            {
                Debug.Log("<color=yellow>Close: not opened.</color> '" + this + "'");
                return false;
            }

            if (IsAnimating)
            {
                Debug.Log("<color=yellow>Close: it is animating.</color> '" + this + "'");
                return false;
            }

            Debug.Log("<color=gray>Close</color> '" + this + "'");

            m_step = Step.Closing;
            // Keeps the object active while the reverse tween runs. OnTweenFinished deactivates it
            // only once the close has finished.
            gameObject.SetActive(true);
            IsAnimating = true;
            if (Tween)
            {
                // Play(false) runs the same tween in reverse, which is the closing animation.
                Tween.Play(false);
            }

            OnClosing();

            if (Tween == null)
            {
                // Without a tween, Closing and Closed are both raised inside this call, and the
                // object ends up inactive before Close returns.
                OnTweenFinished();
            }

            return true;
        }

        /// <summary>
        /// ポップアップアニメーションが完了したタイミングで呼ばれる
        /// </summary>
        public void OnTweenFinished()
        {
            // Finish calls that arrive when no transition is pending are ignored, so a stray or
            // repeated onFinished changes nothing.
            if (!IsAnimating)
            {
                return;
            }

            IsAnimating = false;

            // On a close, the object is deactivated and the step set to Closed before Closed is
            // raised, so handlers see the final state.
            if (m_step == Step.Closing)
            {
                gameObject.SetActive(false);
                m_step = Step.Closed;
                OnClosed();

                Debug.Log("ポップアップアニメーション完了 (Close): '" + this + "'");
            }
            else if (m_step == Step.Opening)
            {
                m_step = Step.Opened;
                OnOpened();

                Debug.Log("ポップアップアニメーション完了 (Open): '" + this + "'");
            }
            else
            {
                // Any other step only logs. IsAnimating has already been cleared, so a later Open
                // or Close is not blocked.
                Debug.Log("<color=yellow>unknwon step value (" + m_step + ")</color> '" + this + "'");
            }
        }

        /// <summary>
        /// ポップアップが開く時に実行されるメソッド
        /// </summary>
        protected virtual void OnOpening()
        {
            // Each On* method raises its event only when a handler is registered. Subclasses can
            // override these methods to add behaviour around the events.
            if (Opening != null)
            {
                Opening(this);
            }
        }

        /// <summary>
        /// ポップアップが開ききった時に実行されるメソッド
        /// </summary>
        protected virtual void OnOpened()
        {
            if (Opened != null)
            {
                Opened(this);
            }
        }

        /// <summary>
        /// ポップアップが閉じる時に実行されるメソッド
        /// </summary>
        protected virtual void OnClosing()
        {
            if (Closing != null)
            {
                Closing(this);
            }
        }

        /// <summary>
        /// ポップアップが閉じきった時に実行されるメソッド
        /// </summary>
        protected virtual void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this);
            }
        }

        #endregion
    }
}
