/*
 * Drives the delivery-box main screen: the tabs, the not-received/history toggle, the filter
 * popup, paging and the list itself. Display is the central path. It writes the tab and view type
 * into the model, refreshes the toggle button and the popup, asks the current view list to fetch
 * its data and rearranges the list. ShowItems and ShowPlayers rebuild the list through a coroutine
 * that adds one entry per frame, and tab clicks are ignored while it runs. Initialization
 * subscribes to both view lists' end-of-communication events and waits until the model stops
 * communicating before setting HasInitialized.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENLEZA.DeliveryBox {
/// <summary>
/// メインビュー
/// </summary>
public sealed class MainView : AbstractView
{
  [SerializeField, Tooltip("【必須】")]
  DeliveryListAdapter m_listAdapter;


  /// <summary>リストアダプターを取得します。</summary>
  public DeliveryListAdapter ListAdapter { get { return m_listAdapter; } }

  /// <summary>ウィンドウタイトルの文字列を取得または設定します。</summary>
  public string WindowTitle
  {
    get { return m_windowTitleLabel.text; }
    set { m_windowTitleLabel.text = value; }
  }

  #region behavior

  /// <summary>
  /// リスト読み込み中かどうかを取得します。<para></para>
  /// trueで読み込み中、falseで完了しています。
  /// </summary>
  public bool IsListLoading { get { return m_listLoading; } }

  #endregion behavior


  [SerializeField, Tooltip("")]
  List<UIButton> m_viewTypeTabList;

  [SerializeField, Tooltip("【必須】一覧ウィンドウタイトルを表示するラベルを指定します。")]
  UILabel m_windowTitleLabel;

  /// <summary>
  /// True from the start of a show coroutine until it finishes or InterruptListShowing stops it.
  /// </summary>
  [SerializeField] bool m_listLoading = false;

  [SerializeField, Header("アイテム数表示"), Tooltip("【必須】アイテム数を表示するラベルを指定します。")]
  UILabel m_itemCountLabel;

  [SerializeField, Tooltip("【必須】一括受け取りボタンを指定します。")]
  UIButton m_allAcquireButton;

  [SerializeField, Header("未受け取り／履歴切り替え"), Tooltip("【必須】未受け取り／履歴表示切り替えボタンを指定します。")]
  UIButton m_viewChangeButton;

  [SerializeField, Header("表示項目フィルタリング"), Tooltip("")]
  CTPopupList m_searchPopup;

  [SerializeField, Header("★ ページ操作"), Tooltip("【必須】")]
  UILabel m_pageLabel;

  [SerializeField, Tooltip("【必須】次ページボタン")]
  UIButton m_nextPageButton;

  [SerializeField, Tooltip("【必須】前ページボタン")]
  UIButton m_previousPageButton;

  [SerializeField, Tooltip("【必須】最初のページボタン")]
  UIButton m_firstPageButton;

  [SerializeField, Tooltip("【必須】最後のページボタン")]
  UIButton m_lastPageButton;



  // ------ Initialize ------

  IEnumerator             m_initializeRoutine = null;

  /// <summary>
  /// ビューを初期化します。
  /// </summary>
  protected override void OnInitialize()
  {
    // The panels are moved off-screen at once here, so RunBeginUIAnimation can later slide them
    // in.
    this.SetupToBeginUIAnimation();

    // The same handler is attached to both view lists and detached in OnUninitialize, so either
    // list finishing clears Model.IsCommunicating.
    Model.ItemViewList.OnEndCommunication += OnEndCommunication;
    Model.PlayerViewList.OnEndCommunication += OnEndCommunication;

    // This first Display call starts a request, which the initialize routine then waits out.
    Display(DeliveryBoxScene.InitialViewType, DeliveryBoxScene.InitialTabType);

    m_initializeRoutine = _OnInitialize_Internal();
    StartCoroutine(m_initializeRoutine);
  }

  /// <summary>
  /// ビューの終了処理を行います。
  /// </summary>
  protected override void OnUninitialize()
  {
    // The wait routine and any running show coroutine are stopped, so neither updates the view
    // after teardown.
    if (m_initializeRoutine != null)
    {
      StopCoroutine(m_initializeRoutine);
      m_initializeRoutine = null;
    }

    this.InterruptListShowing();

    Model.ItemViewList.OnEndCommunication -= OnEndCommunication;
    Model.PlayerViewList.OnEndCommunication -= OnEndCommunication;
  }

  /// <summary>
  /// 内部処理
  /// </summary>
  IEnumerator _OnInitialize_Internal()
  {
    // Polls once per frame. HasInitialized becomes true only after the model reports that no
    // communication is in progress.
    while (Model.IsCommunicating)  // 通信を待つ
    {
      yield return null;
    }

    HasInitialized = true;
    m_initializeRoutine = null;
    yield break;
  }  // _OnInitialize_Internal()


  /// <summary>
  /// ビューの表示種類とタブの切り替えに伴うビューの更新を行います。
  /// </summary>
  public override void ChangeTab(TabType newTab)
  {
    // The tab selection and page controls are rebuilt from the model's current state.
    RefreshTabs();
    RefreshPageNumbers();
  }

  /// <summary>
  /// 通信エラーの内容をダイアログで表示します。
  /// 表示した場合はtrueを返します。
  /// </summary>
  public override bool ShowError(Network.StatusCode statusCode)
  {
    string message = string.Empty;
    // Only the capacity codes and the not-for-sale code get a dialog. Any other code returns
    // false, meaning nothing was shown.
    switch (statusCode)
    {
      case Network.StatusCode.USER_PLAYER_COUNT_FULL:
        message = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_POP_FULL_PLAYER");
        break;
      case Network.StatusCode.PLAYER_NOT_FOR_SALE:
        message = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_NOT_SALE");
        break;
      case Network.StatusCode.USER_ITEM_TYPE_COUNT_FULL:
      case Network.StatusCode.USER_ITEM_STACK_COUNT_FULL:
        message = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_POP_FULL_ITEM");
        break;
      default:
        return false;
    }  // switch (statusCode)

    var dialog = SimpleDialogManager.Instance;
    // The right button's text is set to OK before the single-button dialog pops up.
    dialog.ChangeButtonText(DialogParam.BUTTON_TYPE.RIGHT, DataBase.TextDataManagerBase<DataBase.TextResources>.Change("COMMON_BUTTON_OK"));
    dialog.PopUp(
      DialogParam.BUTTON_NUM.ONE
      , message
      , delegate { dialog.Exit(); }
      , null
    );
    return true;
  }

  #region Show

  /// <summary>
  /// 項目を表示します。
  /// </summary>
  /// <param name="newViewType"></param>
  /// <param name="newTabType"></param>
  public void Display(ViewType newViewType, TabType newTabType)
  {
    Debug.Log("Display: " + newViewType + ", " + newTabType);

    // 表示内容を変更する
    bool doUpdateSort = (Model.CurrentTabType != newTabType);
    // doUpdateSort was computed before this assignment, so it records whether the tab actually
    // changed. The popup is rebuilt only when the tab or the view type changes.
    Model.CurrentTabType = newTabType;
    bool doRefreshPopup = (Model.CurrentViewList.ViewType != newViewType);
    Model.CurrentViewList.ViewType = newViewType;
    RefreshViewChangeButton();

    if (doUpdateSort || doRefreshPopup)
    {
      RefreshSearchPopup();
    }

    // The title is read after the view type is set, so it matches the new view.
    this.WindowTitle = Model.CurrentViewList.TitleText;

    // 一覧表示を更新する
    switch (Model.CurrentViewList.ViewType)
    {
      case ViewType.NotReceived:
        Model.CurrentViewList.CommunicateToGetNotReceivedList();
        break;
      case ViewType.ReceivedHistory:
        Model.CurrentViewList.CommunicateToGetHistory();
        break;
    }  // switch (Model.CurrentViewList.ViewType)

    // The list is rearranged at once, before any newly fetched data is shown.
    ListAdapter.ArrangeListItems();
  }

  bool InterruptListShowing()
  {
    // Returns true only when a load was in progress and has been stopped; the partly filled list
    // is left as it is.
    if (m_listLoading)
    {
      if (m_showCoroutine != null)
      {
        StopCoroutine(m_showCoroutine);
        m_showCoroutine = null;
      }

      m_listLoading = false;
      return true;
    }  // if (m_listLoading)

    return false;
  }
  #endregion Show

  #region Show Coroutines
  IEnumerator m_showCoroutine = null;

  /// <summary>
  /// アイテムを表示する。
  /// </summary>
  public override void ShowItems(Network.DeliveryBoxItemData[] items)
  {
    // Any earlier show coroutine is stopped first, so two coroutines never fill the list at once.
    InterruptListShowing();

    m_showCoroutine = ShowItemsCoroutine(items);
    StartCoroutine(m_showCoroutine);

    // Tabs, page numbers, the count label and the bulk button are refreshed at once, without
    // waiting for the coroutine.
    RefreshTabs();
    RefreshPageNumbers();
    RefreshItemCountNumber();
    RefreshAllAcquireButton();
  }

  /// <summary>
  /// 選手を表示する。
  /// </summary>
  public override void ShowPlayers(Network.DeliveryBoxPlayerData[] players)
  {
    InterruptListShowing();

    m_showCoroutine = ShowPlayersCoroutine(players);
    StartCoroutine(m_showCoroutine);

    RefreshTabs();
    RefreshPageNumbers();
    RefreshItemCountNumber();
    RefreshAllAcquireButton();
  }

  void RefreshList()
  {
    ListAdapter.ArrangeListItems();
    // The no-items label shows when the current view list's ItemCount is 0 or less, using that
    // list's NoItemsText.
    ListAdapter.SetNoItemsLabel(Model.CurrentViewList.ItemCount <= 0, Model.CurrentViewList.NoItemsText);
  }

  IEnumerator ShowItemsCoroutine(Network.DeliveryBoxItemData[] items)
  {
    m_listLoading = true;

    // The old entries are cleared and the empty state is shown for one frame before any entry is
    // added.
    ListAdapter.DestroyList();

    RefreshList();
    yield return null;

    // One entry per frame: 30 records fill the list over 30 frames, and the list is rearranged
    // after each one.
    for (int i = 0; i < items.Length; ++i)
    {
      ListAdapter.AddDeliveryItem(items[i]);

      RefreshList();
      yield return null;
    }

    m_listLoading = false;
  }

  IEnumerator ShowPlayersCoroutine(Network.DeliveryBoxPlayerData[] players)
  {
    m_listLoading = true;

    ListAdapter.DestroyList();

    RefreshList();
    yield return null;

    for (int i = 0; i < players.Length; ++i)
    {
      ListAdapter.AddDeliveryPlayer(players[i]);

      RefreshList();
      yield return null;
    }

    m_listLoading = false;
  }


  #endregion Show Coroutines

  // Callbacks
  void OnEndCommunication()
  {
    Debug.Log("<color=gray>OnEndCommunication</color>");
    // Either view list ending its communication clears the shared flag. The row click handlers and
    // the initialize routine check that flag.
    Model.IsCommunicating = false;
  }
  void RefreshTabs()
  {
    TabButton button = null;
    ViewListBasic viewList = null;

    for (int i = 0; i < m_viewTypeTabList.Count; ++i)
    {
      // Buttons without a TabButton are skipped.
      button = m_viewTypeTabList[i].GetComponent<TabButton>();
      if (button == null) { continue; }

      // 通常受け取り／選手から受け取りを選択中か
      button.IsSelected = button.Type == Model.CurrentTabType;

      // 残数表示
      viewList = Model.GetViewListOf(button.Type);
      if (viewList != null)
      {
        // Badges are updated only for lists in the not-received view; in history view a badge
        // keeps its earlier number.
        if (viewList.ViewType == ViewType.NotReceived)
        {
          button.BadgeNumber = viewList.TotalItemCount;
        }
      }
    }  // for
  }

  public void OnClickTab()
  {
    if (IsListLoading) { return; }

    // The tab type comes from the clicked button's TabButton, and the current view type is kept.
    UIButton button = UIButton.current;
    TabType tabType = button.GetComponent<TabButton>().Type;

    Debug.Log("<color=gray>項目種類切り替え（" + tabType + "）</color>");

    // 種類切り変え
    Display(Model.CurrentViewList.ViewType, tabType);
  }


  /// <summary>
  /// 残数ラベルのテキストを現在の一覧種類に応じた内容で更新します。
  /// </summary>
  void RefreshItemCountNumber()
  {
    // Shows the current list's TotalItemCount.
    m_itemCountLabel.text = string.Format(
      DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_NON_RECEPT")
      , Model.CurrentViewList.TotalItemCount
    );
  }

  /// <summary>
  /// 全て受け取るボタンの活性状況を現在の一覧種類に応じた内容で更新します。
  /// </summary>
  void RefreshAllAcquireButton()
  {
    bool enabled = Model.CurrentViewList.IsAllGettingEnabled;
    m_allAcquireButton.isEnabled = enabled;
  }


  /// <summary>
  /// 受け取りボタンがクリックされたときに呼ばれます。
  /// </summary>
  public void OnClickAllAcquire()
  {
    Debug.Log("<color=gray>一括受け取り</color>");
    Model.CurrentViewList.CommunicateToAcquireAll();
  }


  /// <summary>
  /// 表示切り替えボタンの有効状態を切り替えます。<para></para>
  /// 現在の表示状態に応じて有効／無効を調整します。
  /// </summary>
  void RefreshViewChangeButton()
  {
    string text = string.Empty;

    // NOTE表示切り替えボタンが押されたら表示内容が切り替わるように表示する。
    ViewType viewType = Model.CurrentViewList.ViewType;
    // The button shows the view it would switch to, not the current one: its text and icon come
    // from the next view type.
    ViewType switchNextViewType = viewType.GetSwitchNextViewType();

    text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change(switchNextViewType.GetTextResourceKey());

    UILabel label = m_viewChangeButton.GetComponentInChildren<UILabel>();
    if (label != null)
    {
      label.text = text;
    }

    // アイコンを差し替える。
    SpriteAttribute spriteAttribute = switchNextViewType.GetSpriteAttribute();
    // The icon is a child named "Icon". It is left unchanged if that child is missing or the view
    // type has no sprite attribute.
    UISprite sprite = Utility.SearchComponentInChildren<UISprite>(m_viewChangeButton.gameObject, "Icon");
    if (sprite != null && spriteAttribute != null)
    {
      sprite.spriteName = spriteAttribute.SpriteName;
    }
  }


  /// <summary>
  /// 表示切り替えボタンが押されたときに呼ばれます。
  /// </summary>
  public void OnClickViewChange()
  {
    // Toggles between the two view types; any other value falls back to NotReceived.
    ViewType changedViewType = ViewType.NotReceived;
    switch (Model.CurrentViewList.ViewType)
    {
      case ViewType.NotReceived:
        changedViewType = ViewType.ReceivedHistory;
        break;
      case ViewType.ReceivedHistory:
        changedViewType = ViewType.NotReceived;
        break;
    }

    Debug.Log("<color=gray>項目一覧内容切り替え（" + changedViewType + "）</color>");

    Display(changedViewType, Model.CurrentTabType);
  }

  #region Search

  /// <summary>
  /// 絞り込みポップアップを現在内容で初期化します。
  /// </summary>
  void RefreshSearchPopup()
  {
    // The popup is cleared and refilled. Its selection is names[FilterValue], so FilterValue must
    // be a valid index whenever names is non-empty.
    List<string> names = Model.CurrentViewList.GetFilterTypeNames();

    m_searchPopup.items.Clear();
    if (0 < names.Count)
    {
      m_searchPopup.items.AddRange(names);
      m_searchPopup.value = names[Model.CurrentViewList.FilterValue];
    }

    // Both side sprites get a height of (fontSize + 3) per name, plus 60. For example, font size
    // 20 with 4 names gives 152, and with no names the height is 60.
    m_searchPopup.m_SpriteLSize.y = m_searchPopup.m_SpriteRSize.y = (m_searchPopup.fontSize + 3) * names.Count + 60;
  }

  /// <summary>
  /// ポップアップのボタンのクリックされたときに呼ばれます。
  /// </summary>
  public void OnClickSearch()
  {
    // Ignores the click when no model is set.
    if (Model == null) { return; }

    Debug.Log("<color=gray>検索</color>");

    // 表示変更
    CTPopupList popup = CTPopupList.current;
    // The filter is passed by the popup's displayed value.
    Model.CurrentViewList.SetFilter(popup.value);
  }
  #endregion Search

  #region Page handling

  void RefreshPageNumbers()
  {
    // Index 0 is displayed as page 1. With 0 pages the total is still shown as 1, so an empty list
    // reads as page 1 of 1.
    int displayPageIndex = Model.CurrentViewList.CurrentPageIndex + 1;  // indexなので1足す
    int displayPageMaxNumber = Mathf.Max(1, Model.CurrentViewList.TotalPageCount);
    m_pageLabel.text = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("DELIVERYBOX_PAGECOUNT")
      , displayPageIndex
      , displayPageMaxNumber
    );

    // Next and last share one condition, and previous and first share the other.
    m_nextPageButton.isEnabled = Model.CurrentViewList.IsNextPageEnabled;
    m_lastPageButton.isEnabled = Model.CurrentViewList.IsNextPageEnabled;
    m_previousPageButton.isEnabled = Model.CurrentViewList.IsPreviousPageEnabled;
    m_firstPageButton.isEnabled = Model.CurrentViewList.IsPreviousPageEnabled;
  }

  #region paging methods
  public void ShowNextPage()
  {
    // Each paging method returns early when its button would be disabled, moves the page index,
    // then calls Display to fetch that page.
    if (!Model.CurrentViewList.IsNextPageEnabled) { return; }

    // ページ数を進める
    Model.CurrentViewList.CurrentPageIndex += 1;
    RefreshPageNumbers();

    // 表示を更新する
    Display(Model.CurrentViewList.ViewType, Model.CurrentTabType);
  }

  public void ShowPreviousPage()
  {
    if (!Model.CurrentViewList.IsPreviousPageEnabled) { return; }

    // ページ数を戻す
    Model.CurrentViewList.CurrentPageIndex -= 1;
    RefreshPageNumbers();

    // 表示を更新する
    Display(Model.CurrentViewList.ViewType, Model.CurrentTabType);
  }

  public void ShowFirstPage()
  {
    if (!Model.CurrentViewList.IsPreviousPageEnabled) { return; }

    // ページ数を戻す
    Model.CurrentViewList.CurrentPageIndex = 0;
    RefreshPageNumbers();

    // 表示を更新する
    Display(Model.CurrentViewList.ViewType, Model.CurrentTabType);
  }

  public void ShowLastPage()
  {
    // Jumps to index TotalPageCount - 1, for example index 4 when there are 5 pages.
    if (!Model.CurrentViewList.IsNextPageEnabled) { return; }

    // ページ数を進める
    Model.CurrentViewList.CurrentPageIndex = Model.CurrentViewList.TotalPageCount - 1;
    RefreshPageNumbers();

    // 表示を更新する
    Display(Model.CurrentViewList.ViewType, Model.CurrentTabType);
  }
  #endregion paging methods

  #endregion Page handling

  void SetupToBeginUIAnimation()
  {
    // Move Main Panel
    var mainViewEndPosition = Vector3.left * MainPanel.width;
    // A zero duration puts the main panel one panel-width to the left at once.
    float duration = 0.0f;
    TweenUtils.MoveTo(this, mainViewEndPosition, duration, UITweener.Method.Linear);
    // Move Search Popup
    var popup = m_searchPopup.GetComponentInParent<UIPanel>();
    // The search popup's parent panel is shifted left by its own width in the same way.
    var searchPopupEndPosition = Vector3.left * popup.width;
    TweenUtils.MoveTo(popup, searchPopupEndPosition, duration, UITweener.Method.Linear);
  }

  public void RunBeginUIAnimation()
  {
    // Move Main Panel
    var mainViewEndPosition = Vector3.zero;
    // Both panels slide back to their origin over half a second with ease-out, starting from the
    // offsets set by SetupToBeginUIAnimation.
    float duration = 0.5f;
    var method = UITweener.Method.EaseOut;
    TweenUtils.MoveTo(this, mainViewEndPosition, duration, method);
    // Move Search Popup
    var popup = m_searchPopup.GetComponentInParent<UIPanel>();
    var searchPopupEndPosition = Vector3.zero;
    TweenUtils.MoveTo(popup, searchPopupEndPosition, duration, method);
  }
}  // MainView
}  // namespace RENLEZA.DeliveryBox
