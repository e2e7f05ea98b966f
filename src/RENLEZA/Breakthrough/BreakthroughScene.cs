/*
 * Runs a scene built from several screens, plus popups and a player detail panel. Start waits for
 * the scene load, then hands Initialize to GameStateManager.StartGame; Initialize builds the Model
 * and shows the initial screen. Setting CurrentViewType runs RefreshViews, which leaves only the
 * matching screen's GameObject active and initializes or uninitializes views whose state flips.
 * Back closes the topmost open overlay, or else lets the current view handle it, or else returns
 * to the previous scene. Screens are found by casting ViewType to int and indexing m_goViews and
 * m_views, so the two arrays must line up.
 */
namespace RENLEZA.Breakthrough
{
	using UnityEngine;

	using System.Collections;
	using System.Collections.Generic;

	public class BreakthroughScene : MonoBehaviour
	{
		//========================================================================================
		//	Constant And Readonly
		//========================================================================================
		public const int ViewTypeMax = 4;

		private const float PlayerDetailAnimationDuration = 0.5f;

		//========================================================================================
		//	Serialize Field
		//========================================================================================
		
		//================================
		// Scene
		//================================
		[Header( "★ シーンのパラメータ" )]
		[SerializeField] private UIPanel m_guiPanel;
		
		[SerializeField,Tooltip( "【必須】画面全体の背景を表すオブジェクトを指定します。" )]
		private SceneBackground m_background;
		
		[SerializeField,Tooltip( "【必須】各画面を表すゲームオブジェクトを指定します。" )]
		private GameObject[] m_goViews;
		
		/// <summary>
		/// Awake overwrites this whenever m_goViews has entries, so the serialized contents matter
		/// only when m_goViews is empty.
		/// </summary>
		[SerializeField]
		private AbstractView[] m_views;

		//================================
		// Popup
		//================================
		[Header( "★ ポップアップ" )]
		[SerializeField, Tooltip( "【必須】選手検索ポップアップを指定します。" )]
		private SearchPopupGroup m_searchPopup;
		
		[SerializeField, Tooltip( "【必須】アイテム選択ポップアップを指定します。" )]
		private ItemPopup m_itemPopup;

		[SerializeField, Tooltip( "【必須】選手レベルアップポップアップを指定します。" )]
		private Popups.PlayerLevelUpPopup m_playerLevelupPopup;

		//================================
		// PlayerDetail
		//================================
		[Header( "★ 選手詳細" )]
		[SerializeField]private PlayerDetailController m_playerDetailController;

		[Header( "★  画面の管理" )]
		[SerializeField, Tooltip( "【必須】シーンの一番はじめに表示する画面の種類を指定します。" )]
		private ViewType m_initialViewType = ViewType.PlayerSelect;

		//========================================================================================
		//	Field
		//========================================================================================
		private Model m_model;
		private ViewType m_currentViewType = ViewType.Unknown;

		//========================================================================================
		//	Property
		//========================================================================================
		public Model Model
		{
			get { return m_model; }
		}
		
		public ViewType CurrentViewType
		{
			get { return m_currentViewType; }
			set
			{
				// Refreshes only on a real change, so assigning the current type again does not
				// reinitialize its view.
				if ( m_currentViewType != value )
				{
					m_currentViewType = value;
					RefreshViews();
				}
			}
		}
		
		public UIPanel GuiPanel
		{
			get { return m_guiPanel; }
		}
		
		public bool IsBackgroundVisible
		{
			get { return m_background.gameObject.activeSelf; }
			set { m_background.gameObject.SetActive( value ); }
		}

		public SearchPopupGroup SearchPopup
		{
			get { return m_searchPopup; }
		}

		public ItemPopup ItemPopup
		{
			get { return m_itemPopup; }
		}

		public Popups.PlayerLevelUpPopup PlayerLevelupPopup
		{
			get { return m_playerLevelupPopup; }
		}
		
		public PlayerDetailController PlayerDetailController
		{
			get { return m_playerDetailController; }
		}

		//========================================================================================
		//	Private Method
		//========================================================================================
		//----------------------------------------------------------------------------------------
		//!	GameObject
		//----------------------------------------------------------------------------------------
		private void Awake()
		{
			// Builds m_views in the same order as m_goViews, so index i refers to the same screen
			// in both. A GameObject without an AbstractView leaves a null entry, which
			// RefreshViews and Back skip.
			if( m_goViews != null && 0 < m_goViews.Length )
			{
				var views = new List<AbstractView>( m_goViews.Length );

				for( int i = 0; i < m_goViews.Length; i++ )
				{
					views.Add( m_goViews[ i ].GetComponent<AbstractView>() );
				}

				m_views = views.ToArray();
			}
		}
		
		private IEnumerator Start()
		{
			// シーンの始まりのところで、画面をロードします。
			Singleton<FadeManager>.Instance.FadeOut( 0.0f, null, false, true );
			// Polls once per frame until GameStateManager reports the scene load has finished.
			while( !Singleton<GameStateManager>.Instance.IsFinishSceneLoad )
			{
				yield return null;
			}
			
			// 何も表示されていない状態から始まります。
			CurrentViewType = ViewType.None;
		
			// ゲームを始める前の初期化を行います。
			Singleton<GameStateManager>.Instance.StartGame( Initialize, false, false );
			// Registers Back as the menu's back handler, so back presses follow the closing order
			// in Back.
			Singleton<GrandMenuManager>.Instance.BackCallback = Back;

			DebugManager.GetInstance();
			
			// 現在の画面の初期化を待ちます。
			AbstractView view = GetCurrentView();
			// Waits on whatever view is current at this point until it reports HasInitialized. A
			// null view skips the wait, so the fade-in follows at once.
			while( view != null && !view.HasInitialized )
			{
				yield return null;
			}
			
			// データ読み込み等が完了したらフェードインし画面をくっきりと見せます。
			Singleton<FadeManager>.Instance.FadeIn( 0.5f, null, false, true );
		}

		//----------------------------------------------------------------------------------------
		//!	Scene
		//----------------------------------------------------------------------------------------
		private void Initialize()
		{
			// モデルを作成
			m_model = new Model( this );

			// 詳細
			m_playerDetailController = new PlayerDetailController( this.GuiPanel );
			
			// シーンを初期化
			IsBackgroundVisible = true;
			
			// 初期の画面を表示
			CurrentViewType = m_initialViewType;
		}

		/// <summary>
		/// Each call closes at most one thing, checked in this order: player detail, search popup,
		/// level-up popup, item popup. With none open, the current view's OnBack runs; a null view
		/// or a false result sends GameStateManager to its previous scene.
		/// </summary>
		private void Back()
		{
			Debug.Log( "<color=gray>戻る</color>" );

			// 選手詳細画面が開いていたら閉じて画面は閉じない
			if ( this.PlayerDetailController.IsOpened ) { this.PlayerDetailController.Close(); return; }

			// 各種ポップアップが開いていたら閉じて画面は閉じない
			if ( this.SearchPopup.IsOpened    ) { this.SearchPopup.Close();    return; }
			if ( this.PlayerLevelupPopup.IsOpened ) { this.PlayerLevelupPopup.Close();    return; }
			if ( this.ItemPopup.IsOpened      ) { this.ItemPopup.Close();      return; }

			// The current type is cast straight to an index, so it must be a valid m_views index
			// whenever back is pressed.
			AbstractView view = m_views[ (int)m_currentViewType ];
			if ( view == null || !view.OnBack() )
			{
				var manager = Singleton<GameStateManager>.Instance;
				manager.GotoScene( manager.PrevScene, false );
			}
		}

		//----------------------------------------------------------------------------------------
		//!	Views
		//----------------------------------------------------------------------------------------
		public AbstractView GetCurrentView()
		{
			return GetView( CurrentViewType );
		}

		public AbstractView GetView( ViewType viewType )
		{
			return m_views[ (int)viewType ];
		}

		/// <summary>
		/// Scans in array order and returns the first view that is a TView or derives from it, or
		/// null if none is.
		/// </summary>
		public TView GetView<TView>() where TView : AbstractView
		{
			for( int i = 0; i < m_views.Length; i++ )
			{
				var view = m_views[ i ] as TView;

				if( view != null )
				{
					return view;
				}
			}

			return null;
		}

		/// <summary>
		/// Loops over m_views but reads m_goViews at the same index, so m_goViews needs at least
		/// m_views.Length entries.
		/// </summary>
		private void RefreshViews()
		{
			for( int i = 0; i < m_views.Length; i++ )
			{
				GameObject viewGameObject = m_goViews[ i ];
				bool isCurrentView = ( i == (int)CurrentViewType );
				// The flip is measured before SetActive, so Initialize or Uninitialize runs only
				// on a real change. For example, switching from index 1 to 2 uninitializes view 1,
				// initializes view 2 and leaves the others untouched.
				bool isStateChanged = ( viewGameObject.activeSelf != isCurrentView );
				viewGameObject.SetActive( isCurrentView );

				AbstractView view = m_views[ i ];
				if( view != null && isStateChanged )
				{
					if( isCurrentView )
					{
						// The view receives the current m_model, which is still null if this runs
						// before Initialize creates it.
						view.Initialize( m_model );
					}
					else
					{
						view.Uninitialize();
					}
				}
			}

		}
	}
}
