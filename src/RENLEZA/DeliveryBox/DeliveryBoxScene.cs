/*
 * Scene controller for the delivery box. It hides the screen, waits for scene loading, and once
 * the game state starts, creates the Model, initializes the main view and waits for it. After that
 * it marks itself initialized and fades in, running the view's intro animation when the fade ends.
 * The grand menu back action uninitializes the view and returns to the previous scene.
 */
using System.Collections;
using UnityEngine;

namespace RENLEZA.DeliveryBox
{
	public class DeliveryBoxScene : MonoBehaviour
	{
		private Model m_model;

        [Header("★ シーンのパラメータ")]

		[SerializeField]
		private bool m_initialized = false;

		[Tooltip("【必須】\"GUI\" レイヤーのルートオブジェクトを指定します。")]
		[SerializeField]
		private UIRoot m_guiRoot;

		[Tooltip("【必須】\"FrontGUI\" レイヤーのルートオブジェクトを指定します。")]
		[SerializeField]
		private UIRoot m_frontGuiRoot;

		[Tooltip("【必須】メイン画面のオブジェクトを指定します。")]
		[SerializeField]
		private MainView m_view;

        public Model Model
        {
            get { return m_model; }
        }

		/// <summary>
		/// Static, so values set here outlive any single scene instance.
		/// </summary>
		public static ViewType InitialViewType { get; set; }

		public static TabType InitialTabType { get; set; }

		public bool HasInitialized
        {
            get { return m_initialized; }
            private set { m_initialized = value; }
        }

		public UIRoot GuiRoot
        {
            get { return m_guiRoot; }
        }

		public UIRoot FrontGuiRoot
        {
            get { return m_frontGuiRoot; }
        }

		public MainView View
        {
            get { return m_view; }
        }

		private IEnumerator Start()
        {
			// A fade-out with duration 0 hides the screen at once while loading.
			Singleton<FadeManager>.Instance.FadeOut(0f, null, false, true);
            while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad)
            {
                yield return null;
            }
            // Initialize starts as a coroutine only when the game state invokes this start
            // callback.
            Singleton<GameStateManager>.Instance.StartGame(() => StartCoroutine(Initialize()), false, false);
			Singleton<GrandMenuManager>.Instance.BackCallback = Back;
			DebugManager.GetInstance();
        }

	    private IEnumerator Initialize()
        {
			m_model = new Model(this);
			this.View.Initialize(m_model);
			// Waits frame by frame, since the view may finish initializing after this call
			// returns.
			while (this.View.HasInitialized == false)
                yield return null;

            HasInitialized = true;
			// The view is read again inside the fade-in callback and skipped if it has been
			// destroyed by then.
			Singleton<FadeManager>.Instance.FadeIn(0.5f, () => { var mainView = this.View; if (mainView != null) mainView.RunBeginUIAnimation(); }, false, true);
        }
		
		private void Back()
		{
			this.View.Uninitialize();
			var gm = Singleton<GameStateManager>.Instance;
            gm.GotoScene(gm.PrevScene, false);
        }
    }
}
