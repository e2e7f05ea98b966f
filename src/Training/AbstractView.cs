/*
 * Base for the training screen's switchable views. TrainingScene calls Initialize when it turns a
 * view's GameObject on and Uninitialize when it turns it off, and the flag keeps each hook from
 * running twice in a row. Subclasses supply a title, the setup and teardown hooks, and the view to
 * return to on Back. A UIPlayTween on the same object reports finished tweens through
 * OnFininshAppearOrDisappear, which picks the appear or disappear hook from the tween's direction.
 */
using UnityEngine;
using Network;

namespace Training
{
    public abstract class AbstractView : MonoBehaviour
    {
        [Header("★ View パラメータ")]
        bool m_initialized;

        [SerializeField]
        private TrainingScene m_scene;

        public abstract string Title { get; }

        protected abstract void OnInitialize();
        protected abstract void OnUninitialize();

        public bool HasInitialized
        {
            get
            {
                return m_initialized;
            }
            protected set
            {
                m_initialized = value;
            }
        }


        public TrainingScene Scene
        {
            get
            {
                // Found lazily among the parents on first access when not set in the inspector,
                // then cached.
                if (m_scene == null) {
                    m_scene = GetComponentInParent<TrainingScene>();
                }
                return m_scene;
            }
        }

        public virtual ViewType PreviousView
        {
            get
            {
                // The base returns Unknown, which TrainingScene's back handling treats as having
                // no previous view, so Back leaves for the top scene.
                Debug.LogWarning("ViewType.PreviousView: Default implementation used by '" + this + "'.");
                return ViewType.Unknown;
            }
        }

        public bool Initialize()
        {
            if (m_initialized) {
                return false;
            }
            Debug.Log("View Initialize (" + this + ")");
            // The flag is set before OnInitialize runs, so HasInitialized already reads true
            // inside the hook; Uninitialize clears it before OnUninitialize in the same way.
            m_initialized = true;
            OnInitialize();
            return true;
        }

        public bool Uninitialize()
        {
            if (!m_initialized) {
                return false;
            }
            Debug.Log("View Uninitialize (" + this + ")");
            m_initialized = false;
            OnUninitialize();
            return true;
        }

        protected UIPlayTween PlayTween
        {
            get
            {
                // Looked up on every access rather than cached, and may be null when no
                // UIPlayTween is attached.
                UIPlayTween playTween = GetComponent<UIPlayTween>();
                Debug.Log("TrainingView.PlayTween: " + playTween);
                return playTween;
            }
        }

        protected virtual void OnFinishAppearAnimation()
        {
            Debug.Log("TrainingView#OnFinishAppeaAnimation");
        }

        protected virtual void OnFinishDisappearAnimation()
        {
            Debug.Log("TrainingView#OnFinishDisappearAnimation");
        }

        public void OnFininshAppearOrDisappear()
        {
            UIPlayTween playTween = PlayTween;
            // Reacts only when the tween that just finished (UIPlayTween.current) is this view's
            // own; any direction other than Forward or Reverse calls neither hook.
            if (playTween == UIPlayTween.current) {
                if (playTween.playDirection == AnimationOrTween.Direction.Forward) {
                    OnFinishAppearAnimation();
                } else if (playTween.playDirection == AnimationOrTween.Direction.Reverse) {
                    OnFinishDisappearAnimation();
                }
            }
        }

    }
}
