/*
 * Base for championship views that runs the View lifecycle through coroutines. OnInitialize
 * activates the object and starts the subclass's InternalInitialize, which must call
 * FinishInitialize to mark the view ready; OnUninitialize stops a still-running initialize routine
 * and starts InternalUninitialize, whose default waits one frame then deactivates and clears the
 * flag. Scene and panel are found among the parents at Awake.
 */
using System.Collections;
using UnityEngine;

namespace RENLEZA.Championship.Views
{
	public abstract class AbstractView : View
	{
		private ChampionshipScene m_scene;
		[SerializeField]
		private PlayOffScene	m_sceneState;
        [SerializeField]
        private UIPanel m_panel;

        public ChampionshipScene Scene { get { return m_scene; } }
        public PlayOffScene SceneState { get { return m_sceneState; } }
        public UIPanel Panel { get { return m_panel; } }

        protected virtual void Awake()
        {
            m_scene = GetComponentInParent<ChampionshipScene>();
            // Replaces any inspector-set panel with the nearest UIPanel on this object or its
            // parents.
            m_panel = GetComponentInParent<UIPanel>();
        }

		private IEnumerator m_initializeRoutine;

		protected sealed override void OnInitialize()
		{
            gameObject.SetActive(true);

			// Kept so OnUninitialize can stop initialization part-way.
			m_initializeRoutine = InternalInitialize();
			StartCoroutine(m_initializeRoutine);
		}

		/// <summary>初期化処理を行います</summary>
		protected abstract IEnumerator InternalInitialize();

		protected sealed override void OnUninitialize()
		{
			if (m_initializeRoutine != null)
			{
				StopCoroutine(m_initializeRoutine);
				m_initializeRoutine = null;
			}
			StartCoroutine(InternalUninitialize());
		}

		/// <summary>
		/// An override must end by calling FinishUninitialize, or the object stays active and
		/// HasInitialized stays true.
		/// </summary>
		protected virtual IEnumerator InternalUninitialize()
		{
			yield return null;
			FinishUninitialize();
		}

		protected void FinishInitialize()
		{
			m_initializeRoutine = null;
            HasInitialized = true;
        }

		protected void FinishUninitialize()
		{
            gameObject.SetActive(false);

            HasInitialized = false;
        }

        public abstract bool OnBack();

        /// <summary>
        /// Returns true only when a FadeManager exists and is running, in which case it starts a
        /// fade-in that will call callback; otherwise callback is not called here.
        /// </summary>
        protected bool FadeInIfBlackOut(float duration, System.Action callback = null)
        {
            if (!FadeManager.IsExists) return false;

            FadeManager fadeManager = FadeManager.Instance;
            if(fadeManager.IsRunning)
            {
                fadeManager.FadeIn(duration, callback, keepRaito: false, loadMargin: true);
                return true; 
            }
            return false;
        }
	}
}
