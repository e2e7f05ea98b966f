/*
 * Controls the shop history window. It tracks which of two history types is shown and labels the
 * title and switch button for that type. It keeps page state per type, and first, last, previous
 * and next buttons move through it. SetHistoryPage is called from outside with the item count and
 * current page. The page handlers then change the current type's page, refresh the page label and
 * button states, and raise PageInfoChanged with that type. m_viewDatas holds one ViewData per
 * type, indexed by the enum's integer value and filled in Start, so page calls depend on Start
 * having run.
 */
using System;
using DataBase;
using UnityEngine;
using Network;

namespace Shop {
	public class History : MonoBehaviour {
		#region constant

		/// <summary> viewTypeで使用するTextResourceキーのインデックス（タイトルラベル用） </summary>
		public const int ViewTypeTextResourceIndexTitle = 0;

		/// <summary> viewTypeで使用するTextResourceキーのインデックス（切替ボタンラベル用） </summary>
		public const int ViewTypeTextResourceIndexSwitchButton = 1;

		/// <summary> viewTypeで使用するTextResourceキーの数 </summary>
		public const int MaxViewType = 2;
		
		/// <summary> ユーザーデータ一覧のアイテムの最大数 </summary>
		private const int DRAW_LIST_MAX = 20;
		#endregion constant
		#region property
		#endregion property

		#region variable
		////////////////////////////////////////////////////////////////
		// UI
		////////////////////////////////////////////////////////////////
		//-----------------------------------------
		// History Window UI
		//-----------------------------------------
		[SerializeField, Header("--- History Window UI ---")]
		private UILabel m_TitleLabel;		// "購入した商品"
		[SerializeField]
		private UILabel m_PagesLabel;		// "1/10ページ"
		[SerializeField]
		private UILabel m_AllHitoryLabel;		// "全200件"
		[SerializeField]
		private UILabel m_NonHistory;

		[SerializeField]
		private UIButton m_SwitchButton;	// "切替ボタン"
		[SerializeField, Header("--- Page Control Buttons ---")]
		private UIButton m_toFirstPageButton;
		[SerializeField]
		private UIButton m_toLastPageButton;
		[SerializeField]
		private UIButton m_previousPageButton;
		[SerializeField]
		private UIButton m_nextPageButton;
		[SerializeField]
		private UIEventListener m_leftArrowEvent;
		[SerializeField]
		private UISprite m_leftArrow;
		[SerializeField]
		private UIEventListener m_rightArrowEvent;
		[SerializeField]
		private UISprite m_rightArrow;

		//---------------------------------------------
		// 表示する履歴の種類を取得、設定します。
		//---------------------------------------------
		[SerializeField, Tooltip("表示されている履歴の種類を表します。")]
		private HistoryViewType m_viewType = HistoryViewType.None;
		
		/// <summary>
		/// Page state for one history type; both numbers are 1-based, and SetHistoryPage raises
		/// either to 1 if it would be 0.
		/// </summary>
		[Serializable]
		public class ViewData
		{
			/// <summary>現在のページ番号</summary>
			public uint PageNum = 1;
			/// <summary>最終ページ番号</summary>
			public uint PageMax = 1;

			/// <summary>
			/// Used by the Debug.Log calls in the navigation handlers to print both page numbers.
			/// </summary>
			public override string ToString()
			{
				return Utility.ToDefaultString(this);
			}
		}
		
		/// <summary>
		/// 各履歴ビューのデータをHistoryViewType順に保持するための配列です。
		/// </summary>
		private ViewData[] m_viewDatas = new ViewData[MaxViewType];
		
		//---------------------------------------------
		// はじめに表示する履歴の種類を指定します。
		//---------------------------------------------
		[SerializeField, Tooltip("はじめに表示する履歴の種類を指定します。")]
		private HistoryViewType m_initialViewType = HistoryViewType.None;

		/// <summary>
		/// ページ表示情報の変更通知イベントのためのデリゲート形式です。
		/// </summary>
		public delegate void PageInfoChangedDelegate(History sender, HistoryViewType viewType);

		/// <summary>
		/// ページ表示情報の変更通知イベントです。
		/// </summary>
		public event PageInfoChangedDelegate PageInfoChanged;
		#endregion variable

		#region method
		/// <summary>
		/// ページ表示情報の変更通知イベントを発生させます。
		/// </summary>
		/// <param name="viewType">ページ情報が変更された履歴の種類。</param>
		protected virtual void OnPageInfoChanged(HistoryViewType viewType)
		{
			// Raising is skipped when no handler is subscribed.
			if (PageInfoChanged != null) {
				PageInfoChanged.Invoke(this, viewType);
			}
		}
		
		/// <summary>
		/// 現在の履歴の種類を取得、設定します。
		/// </summary>
		public Shop.HistoryViewType CurrentViewType
		{
			get
			{
				// Logs on every read, including the reads made by each page button handler.
				Debug.Log("CurrentViewType: " + m_viewType + " (" + (int)m_viewType + ")");
				return m_viewType;
			}
			set
			{
				// Setting the type relabels the title and the switch button from the new value;
				// stored page data is not touched.
				m_viewType = value;
				RefreshTitle();
				RefreshSwitchButton();
			}
		}

		/// <summary>
		/// 開始メソッドです.
		/// </summary>
		private void Start()
		{
			// The page data is created here rather than at its declaration, so GetViewData returns
			// null entries until Start has run; there are MaxViewType (2) entries.
			for (int i = 0; i < m_viewDatas.Length; ++i) 
			{
				m_viewDatas[i] = new ViewData();
			}

			// Press events swap the arrow sprites for a glow; they are unsubscribed in OnDestroy.
			m_leftArrowEvent.onPress += this.OnPressLeftArrow;
			m_rightArrowEvent.onPress += this.OnPressRightArrow;

			// The inspector start type goes through the setter so the labels match it from the
			// start.
			CurrentViewType = m_initialViewType;
		}

		/// <summary>
		/// 更新メソッドです.
		/// </summary>
		private void Update()
		{
			
		}

		/// <summary>
		/// このウィンドウがアクティブになったときの処理です。
		/// </summary>
		private void OnEnable()
		{
			Debug.Log("ShopHistory OnEnable");
		}

		/// <summary>
		/// このウィンドウが非アクティブになったときの処理です。
		/// </summary>
		private void OnDisable()
		{
			Debug.Log("ShopHistory OnDisable");
		}

		/// <summary>
		/// 破棄メソッドです.
		/// </summary>
		private void OnDestroy()
		{
			m_leftArrowEvent.onPress -= this.OnPressLeftArrow;
			m_rightArrowEvent.onPress -= this.OnPressRightArrow;
		}

		/// <summary>
		/// 表示する履歴の種類を切り替えます。
		/// <para>履歴の切替ボタンで使用します。</para>
		/// </summary>
		public void SwitchList()
		{
			// Switches to the other type and then redraws using that type's stored page, so each
			// type keeps its own page position; listeners get the new type.
			this.CurrentViewType = History.GetNextViewTypeOf(this.CurrentViewType);
			RefreshPageInformations();
		}

		/// <summary>
		/// 現在の履歴のページ情報を設定します。
		/// <para>
		/// 一覧を表示するために、このビューが引き受けた履歴アイテムは何個で、
		/// ビューに表示する（スポーンされた）ページがなんページか、を指示します。
		/// </para>
		/// </summary>
		/// <param name="_itemCount">このビューが引き受けた履歴アイテムの個数</param>
		/// <param name="_currentPageNumber">スポーンされたページ番号</param>
		public void SetHistoryPage(uint _itemCount, uint _currentPageNumber)
		{
			Debug.Log("SetHistoryPage: itemCount: " + _itemCount + ", currentPageNumber: " + _currentPageNumber);

			ViewData viewData = GetViewData(this.CurrentViewType);
			// PageMax is the item count divided by 20 per page, rounded up: 45 items gives 2 + 1 =
			// 3 pages, 40 gives exactly 2, and 0 gives 0, which is raised to 1 below.
			viewData.PageMax = (_itemCount / DRAW_LIST_MAX) + ((_itemCount % DRAW_LIST_MAX) > 0u ? 1u : 0u);
			viewData.PageNum = _currentPageNumber;

			// The empty-history notice is hidden first and shown only when page 0 is passed; the
			// stored page is then set to 1.
			m_NonHistory.gameObject.SetActive(false);
			if(viewData.PageMax <= 0u)
			{
				viewData.PageMax = 1u;
			}
			if(viewData.PageNum <= 0u)
			{
				viewData.PageNum = 1u;
				m_NonHistory.gameObject.SetActive(true);
			}

			// 最初と最後へのボタンの状態を設定する
			ChangePageButtonEnable(viewData);

			// Both labels use localized text: the page format takes the page and the maximum as
			// its two arguments, and the total uses N0 grouping, so 1200 reads "1,200" followed by
			// the count suffix.
			m_PagesLabel.text = string.Format(DataBase.TextDataManagerBase<TextResources>.Change("DELIVERYBOX_PAGECOUNT"), _currentPageNumber, viewData.PageMax);
			m_AllHitoryLabel.text = string.Format("{0:N0}{1}", _itemCount, DataBase.TextDataManagerBase<TextResources>.Change("COMMON_HISTORY_NUMBER"));
			Debug.Log(m_PagesLabel.text + ", " + m_AllHitoryLabel.text);
		}

		/// <summary>
		/// 指定したインデックスの履歴ビューのデータを返します。
		/// </summary>
		/// <returns>指定したインデックスの履歴ビューのデータ。</returns>
		/// <param name="viewType">履歴ビューの種類。</param>
		public ViewData GetViewData(HistoryViewType viewType)
		{
			// The enum value is used directly as the array index, so only values below MaxViewType
			// have stored data.
			return m_viewDatas[(int)viewType];
		}
		
		/// <summary>
		/// 先頭ページへ移動します。
		/// </summary>	
		public void OnClickHistoryStartPage()
		{
			ViewData viewData = GetViewData(this.CurrentViewType);
			Debug.Log(viewData);
			// Each navigation handler returns early when already at its limit, so a redraw and
			// PageInfoChanged happen only on a real page change.
			if (viewData.PageNum <= 1u)
				return;
			viewData.PageNum = 1;
			RefreshPageInformations();
		}

		/// <summary>
		/// 最後のページへ移動します。
		/// </summary>
		public void OnClickHistoryEndPage()
		{
			ViewData viewData = GetViewData(this.CurrentViewType);
			if (viewData.PageNum >= viewData.PageMax)
				return;
			// Jumps straight to PageMax, which SetHistoryPage computed from the item count.
			viewData.PageNum = viewData.PageMax;
			RefreshPageInformations();
		}

		/// <summary>
		/// 前のページへ移動します。
		/// </summary>			
		public void OnClickHistoryLeft()
		{
			ViewData viewData = GetViewData(this.CurrentViewType);
			Debug.Log(viewData);

			if(viewData.PageNum <= 1u ){
				return;
			}

			// Never goes below 1 because of the check above.
			viewData.PageNum--;
			RefreshPageInformations();	
		}
        
		/// <summary>
		/// 次のページへ移動します。
		/// </summary>			
		public void OnClickHistoryRight()
		{
			ViewData viewData = GetViewData(this.CurrentViewType);
			Debug.Log(viewData);

			if(viewData.PageNum >= viewData.PageMax){
				return;
			}

			// Never goes past PageMax because of the check above.
			viewData.PageNum++;
			RefreshPageInformations();
		}

		/// <summary>
		/// ページ情報の表示を更新します。
		/// </summary>	
		private void RefreshPageInformations()
		{
			// Shared redraw for navigation and switching: the label and button states are updated
			// before the event, so listeners see the new page state.
			ViewData viewData = GetViewData(this.CurrentViewType);
			Debug.Log(viewData);
			m_PagesLabel.text = string.Format(DataBase.TextDataManagerBase<TextResources>.Change("DELIVERYBOX_PAGECOUNT"), viewData.PageNum, viewData.PageMax);

			// ボタンのEnableを切り替える
			ChangePageButtonEnable(viewData);
			OnPageInfoChanged(this.CurrentViewType);
		}
		
		/// <summary>
		/// ページ移動ボタンのEnableを切り替えます。
		/// </summary>	
		private void ChangePageButtonEnable(ViewData in_viewData)
		{	
			bool isEnable = false;

			// 開始ページボタン
			if(m_toFirstPageButton != null)
			{
				// First and previous are enabled only beyond page 1, and last and next only before
				// PageMax; on page 1 of 1 all four are disabled.
				isEnable = (1 < in_viewData.PageNum);
				// The first and last buttons are also greyed through their child widgets' colors,
				// while previous and next only change isEnabled.
				ChangeColor(m_toFirstPageButton.GetComponentsInChildren<UIWidget>(), isEnable);
				m_toFirstPageButton.isEnabled = isEnable;
			}
			// 最終ページボタン
			if(m_toLastPageButton != null)
			{
				isEnable = (in_viewData.PageNum < in_viewData.PageMax);
				ChangeColor(m_toLastPageButton.GetComponentsInChildren<UIWidget>(), isEnable);
				m_toLastPageButton.isEnabled = isEnable;
			}
			// 前ページボタン
			if(m_previousPageButton != null)
			{
				m_previousPageButton.isEnabled = (1 < in_viewData.PageNum);
			}
			// 次ページボタン
			if(m_nextPageButton != null)
			{
				m_nextPageButton.isEnabled = (in_viewData.PageNum < in_viewData.PageMax);
			}
		}	
		/// <summary>
		/// ボタンの色を状態に応じて灰色にします
		/// </summary>
		/// <param name="in_widgetArray"></param>
		/// <param name="in_isEnable"></param>
		private void ChangeColor(UIWidget[] in_widgetArray, bool in_isEnable)
		{
			foreach(UIWidget widget in in_widgetArray)
			{
				// White when enabled and half grey when disabled, applied to every child widget
				// found.
				widget.color = in_isEnable ? new Color(1,1,1) : new Color(0.5f,0.5f,0.5f);
			}
		}

		/// <summary>
		/// 蛍光の切り替え
		/// </summary>
		/// <param name="in_go"></param>
		/// <param name="in_isPress"></param>
		public void OnPressLeftArrow(GameObject in_go, bool in_isPress)
		{
			// Shows the glow sprite while the arrow is held and the normal one on release; both
			// arrows use the same sprite names.
			m_leftArrow.spriteName = (in_isPress ? "arrow1_ glow" : "arrow1");
		}

		/// <summary>
		/// 蛍光の切り替え
		/// </summary>
		/// <param name="in_go"></param>
		/// <param name="in_isPress"></param>
		public void OnPressRightArrow( GameObject in_go, bool in_isPress )
		{
			m_rightArrow.spriteName = (in_isPress ? "arrow1_ glow" : "arrow1");
		}

		/// <summary>
		/// 現在の履歴の表示情報からタイトルラベルの表示を更新します。
		/// </summary>
		public void RefreshTitle()
		{
			if (m_TitleLabel != null) 
			{
				// The title uses the current type's key at index 0
				// (ViewTypeTextResourceIndexTitle).
				string textResourceKey = this.CurrentViewType.GetTextResourceKey(History.ViewTypeTextResourceIndexTitle);
				m_TitleLabel.text = DataBase.TextDataManagerBase<TextResources>.Change(textResourceKey);
			}
		}

		/// <summary>
		/// 現在の履歴の表示情報から切替ボタンの表示を更新します。
		/// </summary>
		public void RefreshSwitchButton()
		{
			if (m_SwitchButton != null) {
				UILabel label = m_SwitchButton.GetComponentInChildren<UILabel>();
				if (label != null) {
					// The switch button names the type it will switch to, using that next type's
					// key at index 1 (ViewTypeTextResourceIndexSwitchButton).
					string textResourceKey = History.GetNextViewTypeOf(this.CurrentViewType).GetTextResourceKey(History.ViewTypeTextResourceIndexSwitchButton);
					label.text = DataBase.TextDataManagerBase<TextResources>.Change(textResourceKey);
				}
			}
		}

		/// <summary>
		/// 指定した履歴の種類の次の表示に遷移すべき履歴の種類を返します。
		/// <para>履歴の切替ボタンで使用します。</para>
		/// </summary>
		/// <param name="viewType">表示されている履歴の種類。</param>
		/// <returns>指定した履歴の種類の次の表示に遷移すべき履歴の種類。</returns>
		public static HistoryViewType GetNextViewTypeOf(HistoryViewType viewType)
		{
			// Acts as a two-way toggle: ConsumableItems leads to InAppPurchaseItems, and any other
			// value, including None, leads to ConsumableItems.
			switch (viewType) {
			case HistoryViewType.ConsumableItems:
				return HistoryViewType.InAppPurchaseItems;

			default:
				return HistoryViewType.ConsumableItems;
			}
		}

		#endregion method
	}
}
