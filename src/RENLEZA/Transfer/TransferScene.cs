/*
 * Drives the transfer screen. Awake creates the detail controller. Start fades out, waits for
 * scene loading and starts the game with a callback that runs Initialize_Internal. That coroutine
 * creates the Model, subscribes the popup close handlers, initialises the view and fades in once
 * the view reports it is ready. Back closes the topmost open overlay, or else cleans up and
 * returns to the previous scene. A positive close of the confirm popup triggers the Model's
 * transfer request.
 */
namespace RENLEZA.Transfer
{
	using System.Collections;
	using UnityEngine;
	using Debug = UnityEngine.Debug;
	using TextDataManager = DataBase.TextDataManager;

	/// <summary>
	/// 選手移籍画面の挙動を管理します。
	/// </summary>
	public class TransferScene : MonoBehaviour
	{
		#region Variables

		private Model m_model;


		[SerializeField]
		[Header("★ GUI")]
		[Tooltip("【必須】メインとして使用するパネルを指定します。")]
		private UIPanel m_panel;
		
		[Tooltip("【必須】選手移籍のメイン画面を指定します。")]
		[SerializeField]
		private AbstractView m_view;

		[SerializeField]
		[Tooltip("選手検索ポップアップを指定します。")]
		[Header("★ ポップアップ")]
		private SearchPopupGroup m_searchPopup;

		[SerializeField]
		[Tooltip("移籍確認ポップアップを指定します。")]
		private ConfirmPopup m_confirmPopup;

		[SerializeField]
		private PlayerDetailController m_playerDetailController;
		#endregion // Variables


		#region Property
		
		public Model Model
		{
			get { return m_model; }
		}

		public UIPanel Panel
		{
			get { return m_panel; }
		}

		public AbstractView View
		{
			get { return m_view; }
		}

		public SearchPopupGroup SearchPopup
		{
			get { return m_searchPopup; }
		}

		public ConfirmPopup ConfirmPopup
		{
			get { return m_confirmPopup; }
		}

		public PlayerDetailController PlayerDetailController
		{
			get { return m_playerDetailController; }
		}

		#endregion // Property


		#region Initialize / Uninitialize
		
		private void Awake()
		{
			// Any serialized controller is replaced with a new one built over the panel.
			m_playerDetailController = new PlayerDetailController(Panel);
		}
		
		private IEnumerator Start()
		{
			Singleton<FadeManager>.Instance.FadeOut(0, null, false, true);
			
			// Polls once per frame until the game state reports the scene has loaded.
			while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad)
			{
				yield return null;
			}
			
			// Initialize_Internal runs only from this callback, so Model stays null until it
			// fires; the list items check for that.
			Singleton<GameStateManager>.Instance.StartGame(
				() => StartCoroutine(Initialize_Internal()),
				false,
				false);
			
			//　バックキーに反応するように、押下時の処理を仕込む。
			Singleton<GrandMenuManager>.Instance.BackCallback = Back;
			
			DebugManager.GetInstance();
		}
		
		private IEnumerator Initialize_Internal()
		{
			m_model = new Model(this);

			this.SearchPopup.OnClose += SearchPopupClosed;
			this.ConfirmPopup.OnClose += ConfirmPopupClosed;

			Singleton<GrandMenuManager>.Instance.TopTitleText = DataBase.TextDataManager.Change("TRANS_TITLE");

			this.View.Initialize(m_model);
			
			// The do-while form waits at least one frame before it checks the view.
			do
			{
				yield return null;
			}
			while (!this.View.HasInitialized);
			
			Singleton<FadeManager>.Instance.FadeIn(0.5f, () => { }, false, true);
		}
		
		private void Uninitialize()
		{
			this.View.Uninitialize();
			
			this.SearchPopup.OnClose -= SearchPopupClosed;
			this.ConfirmPopup.OnClose -= ConfirmPopupClosed;
		}

		#endregion // Initialize / Uninitialize


		#region UI action

		private void Back()
		{
			// Each back press closes only one layer, in the order detail view, confirm popup, then
			// search popup.
			if (m_playerDetailController.IsOpened)
			{
				m_playerDetailController.Close();
				return;
			}
		
			if (this.ConfirmPopup.IsOpened)
			{
				this.ConfirmPopup.Close();
				return;
			}

			if (this.SearchPopup.IsOpened)
			{
				this.SearchPopup.Close();
				return;
			}
			
			// The popup handlers are removed before the scene change.
			this.Uninitialize();
			Singleton<GameStateManager>.Instance.GotoPrevScene();
		}

		#endregion // UI action

		#region Event handler

		private void SearchPopupClosed(bool isDecide)
		{ }

		private void ConfirmPopupClosed(bool isPositive)
		{
			Debug.Log("<color=gray>移籍ポップアップを閉じた</color>");
			// A negative close does nothing; a positive close sends every selected player id.
			if (isPositive)
			{
				this.Model.CommunicateToTransfer();
			}
		}
		
		#endregion // Event handler
	}
}
