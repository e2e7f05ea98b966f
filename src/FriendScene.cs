/*
 * Fetches the three friend lists from the server and shows one of them as a grid of rows, one row
 * per FriendData. From a row or the search dialog, it fetches one user and shows that user's owner
 * detail. Start registers the back and tab callbacks only after StartGame reports back, then makes
 * the first request with a fade-in. m_friendSceneState is shared across the scene: row taps work
 * only in List, OwnerDetail and Popup hide the list, and BackStep chooses its action by the state.
 * An owner detail that ends with a change fetches the lists again and redraws the current tab.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;
using Network;
using UnityEngine;

/// <summary>
/// フレンドシーン
/// Lists friends, received requests and sent requests (one tab each), searches users by ID or team
/// through the pull-down and its dialog, and opens a user's owner detail, whose friendship actions
/// refresh the lists.
/// </summary>
public class FriendScene : MonoBehaviour
{
	/// <summary>
	/// 画面の状態
	/// </summary>
	public enum EFriendSceneState
	{
		List,			// 一覧表示中
		Popup,			// 検索ダイアログ表示中
		OwnerDetail,	// オーナー詳細表示中
	}

	/// <summary>
	/// フレンド申請・解除のメッセージ種類
	/// </summary>
	public enum EFriendMessageType
	{
		UserIdPropose,	// ユーザーIDから申請
		TeamIdPropose,	// チームから申請
		WithDraw,		// 申請取り消し
		Decline,		// 拒否
		Cancel,			// フレンド削除
		Accept,			// 承認
		GreetingSend,	// 挨拶送信
	}

	#region serialized data fields

	[SerializeField]
	[Header("ロード終了時まで表示させたくないパネル")]
	private UIPanel groupPanel;

	[SerializeField]
	[Header("---タブ(フレンド/申請待ち/申請中)")]
	private FriendListGroup ListGroup;

	[SerializeField]
	[Header("---検索用プルダウンとダイアログ")]
	private FriendScenePopupList PopupList;

	[SerializeField]
	[Header("---一覧表示の親オブジェクト")]
	private GameObject ListRoot;

	[SerializeField]
	[Header("---一覧の並び")]
	private UIGrid ListGrid;

	[SerializeField]
	[Header("---一覧の項目プレハブ")]
	private FriendListItem ListItemPrefab;

	[SerializeField]
	[Header("---一覧が空の時の表示")]
	private UILabel NonDataLabel;

	[SerializeField]
	[Header("---フレンド数(xx/50)")]
	private UILabel FriendCountLabel;

	[SerializeField]
	[Header("---オーナー詳細プレハブ")]
	private OwnerDetail OwnerDetailPrefab;

	[SerializeField]
	[Header("---オーナー詳細の親オブジェクト")]
	private GameObject OwnerDetailParent;

	#endregion

	/// <summary>
	/// OnClickListItem ignores taps unless this is List, and BackStep branches on it.
	/// CloseOwnerDetail and OnInitListCallback set it back to List.
	/// </summary>
	private EFriendSceneState m_friendSceneState = EFriendSceneState.List;

	/// <summary>表示中のタブ</summary>
	private FriendListGroup.EFriendList m_eFriendList = FriendListGroup.EFriendList.Friends;

	/// <summary>
	/// These three are replaced by each RequestFriendList response. GetListData hands out these
	/// same objects rather than copies.
	/// </summary>
	private List<FriendData> m_friends = new List<FriendData>();
	private List<FriendData> m_proposed = new List<FriendData>();
	private List<FriendData> m_proposing = new List<FriendData>();

	/// <summary>生成した一覧の項目</summary>
	private List<FriendListItem> m_listItems = new List<FriendListItem>();

	/// <summary>表示中のオーナー詳細</summary>
	private OwnerDetail m_ownerDetail;

	/// <summary>
	/// 画面の状態 : 検索ダイアログを開く時に Popup にされる
	/// </summary>
	public EFriendSceneState FriendSceneState
	{
		get { return m_friendSceneState; }
		set { m_friendSceneState = value; }
	}

	/// <summary>
	/// The fade-out has zero duration, so the screen goes dark at once. The panel then stays at
	/// alpha 0 until the first list response fades the screen back in.
	/// </summary>
	private IEnumerator Start()
	{
		Singleton<FadeManager>.Instance.FadeOut(0f, null);

		while (!Singleton<GameStateManager>.Instance.IsFinishSceneLoad) {
			yield return null;
		}

		groupPanel.alpha = 0;

		DebugManager.GetInstance();

		Singleton<GameStateManager>.Instance.StartGame(() =>
		{
			Singleton<GrandMenuManager>.Instance.BackCallback = BackStep;
			ListGroup.SetCallback(OnChangeListData);
			RequestFriendList(true);
		});
	}

	/// <summary>
	/// フレンド一覧を取得する
	/// </summary>
	private void RequestFriendList(bool in_isFadeIn)
	{
		// The DestroyObj call in the response callback removes this loading indicator.
		LoadingManager.Instance.ShortLoadingDraw(true);
		new MessageFriendGetList(result =>
		{
			MessageFriendGetList results = result as MessageFriendGetList;
			m_friends = results.Friends;
			m_proposed = results.Proposed;
			m_proposing = results.Proposing;
			Singleton<GameStateManager>.Instance.FriendCnt = m_friends.Count;

			UserData user = Singleton<GameStateManager>.Instance.User.Value;
			// With 12 friends, and a team level whose max_friend_cnt is 30, the numbers read
			// "12/30" after the COMMON_FRIEND text.
			FriendCountLabel.text = string.Format("{0} : {1}/{2}", TextDataManagerBase<TextResources>.Change("COMMON_FRIEND"), m_friends.Count, ManagerBase<TeamLevels, TeamLevelData>.Get(user.level).max_friend_cnt);

			ListGroup.SetProposedCount(m_proposed.Count);
			ListGroup.SetProposingCount(m_proposing.Count);

			// This redraws whichever tab is current, so a refresh after an owner detail keeps the
			// user on the same tab.
			DrawList(GetListData(m_eFriendList));

			LoadingManager.Instance.DestroyObj();

			// Only the first load passes true. A refresh passes false because the panel is already
			// visible.
			if (in_isFadeIn)
			{
				Singleton<FadeManager>.Instance.FadeIn(0.5f, () =>
				{
					groupPanel.alpha = 1;
				});
			}
			return true;
		}).Send();
	}

	private List<FriendData> GetListData(FriendListGroup.EFriendList in_eFriendList)
	{
		switch (in_eFriendList)
		{
		case FriendListGroup.EFriendList.Proposed:
			return m_proposed;
		case FriendListGroup.EFriendList.Proposing:
			return m_proposing;
		// This covers Friends and any other value.
		default:
			return m_friends;
		}
	}

	/// <summary>
	/// タブが切り替えられた
	/// </summary>
	public void OnChangeListData(FriendListGroup.EFriendList in_eFriendList)
	{
		m_eFriendList = in_eFriendList;
		DrawList(GetListData(in_eFriendList));
	}

	/// <summary>
	/// 一覧を作り直す
	/// </summary>
	private void DrawList(List<FriendData> in_list)
	{
		// Old rows are destroyed first, so repeated draws never stack duplicate rows.
		ClearListItems();

		for (int i = 0; i < in_list.Count; i++)
		{
			FriendListItem item = Instantiate(ListItemPrefab) as FriendListItem;
			item.transform.parent = ListGrid.transform;
			item.transform.localPosition = Vector3.zero;
			item.transform.localScale = Vector3.one;
			item.gameObject.name = i.ToString();
			item.gameObject.SetActive(true);
			// The index i picks the row's alternating background.
			item.Setup(this, in_list[i], i);
			m_listItems.Add(item);
		}
		ListGrid.Reposition();

		// The empty label also shows for a team search that returned no candidates.
		NonDataLabel.gameObject.SetActive(in_list.Count == 0);
	}

	private void ClearListItems()
	{
		for (int i = 0; i < m_listItems.Count; i++)
		{
			if (m_listItems[i] != null)
			{
				Destroy(m_listItems[i].gameObject);
			}
		}
		m_listItems.Clear();
	}

	/// <summary>
	/// 一覧の項目が押された : そのユーザーのオーナー詳細を開く
	/// </summary>
	public void OnClickListItem(int in_userId)
	{
		// Taps are ignored while the search dialog or an owner detail is open.
		if (m_friendSceneState != EFriendSceneState.List)
		{
			return;
		}
		LoadingManager.Instance.ShortLoadingDraw(true);
		new MessageUserGetOther(CallbackMessageGetOther, CallbackMessageGetOtherError) { UserId = in_userId }.Send();
	}

	public bool CallbackMessageGetOther(Message in_msg)
	{
		MessageUserGetOther obj = in_msg as MessageUserGetOther;
		if (obj != null)
		{
			ShowOwnerDetail(obj.User);
		}
		return true;
	}

	public bool CallbackMessageGetOtherError(Message in_msg, ErrorType in_errorType, StatusCode in_statusCode)
	{
		LoadingManager.Instance.DestroyForceObj();
		// Only USER_NOT_FOUND gets a dialog and returns true. Every other status returns false
		// without handling it here.
		if (in_statusCode == StatusCode.USER_NOT_FOUND)
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN"), () =>
			{
				SimpleDialogManager.Instance.Exit();
			}, null);
			return true;
		}
		return false;
	}

	/// <summary>
	/// 検索ダイアログの結果 : ID検索はオーナー詳細、チーム検索は候補の一覧を表示する。
	/// null はダイアログが結果なしで閉じられたことを表す。
	/// </summary>
	public void OnInitListCallback(Message in_msg)
	{
		// The state is reset before anything else, so a null message (the dialog closed without a
		// result) also returns to List.
		m_friendSceneState = EFriendSceneState.List;

		MessageUserGetOther other = in_msg as MessageUserGetOther;
		if (other != null)
		{
			ShowOwnerDetail(other.User);
			return;
		}

		MessageFriendSearchByTeam search = in_msg as MessageFriendSearchByTeam;
		if (search != null)
		{
			// Candidates replace the rows but leave m_eFriendList unchanged. A tab change or
			// refresh draws the stored list again.
			DrawList(search.Candidates);
		}
	}

	/// <summary>
	/// オーナー詳細を開く
	/// </summary>
	private void ShowOwnerDetail(OtherUserData in_user)
	{
		// Closing any open detail first keeps at most one instance alive. CloseOwnerDetail sets
		// the state to List, which is overwritten just below.
		CloseOwnerDetail();

		LoadingManager.Instance.ShortLoadingDraw(true);

		m_friendSceneState = EFriendSceneState.OwnerDetail;
		ListRoot.SetActive(false);

		m_ownerDetail = Instantiate(OwnerDetailPrefab) as OwnerDetail;
		m_ownerDetail.transform.parent = OwnerDetailParent.transform;
		m_ownerDetail.transform.localPosition = Vector3.zero;
		m_ownerDetail.transform.localScale = Vector3.one;
		m_ownerDetail.gameObject.SetActive(true);

		// The detail reports its end through OnOwnerDetailEnd. The lambda removes the loading
		// indicator shown above, along with the one left from the user request.
		m_ownerDetail.Init(in_user, OnOwnerDetailEnd, () =>
		{
			LoadingManager.Instance.DestroyForceObj();
		});
	}

	/// <summary>
	/// オーナー詳細での操作の結果 : フレンド関係が変わった時は一覧を取り直す
	/// </summary>
	private void OnOwnerDetailEnd(bool in_isListUpdate = false)
	{
		CloseOwnerDetail();
		if (in_isListUpdate)
		{
			// This refreshes without a fade, keeping the current tab.
			RequestFriendList(false);
		}
	}

	private void CloseOwnerDetail()
	{
		if (m_ownerDetail != null)
		{
			Destroy(m_ownerDetail.gameObject);
			m_ownerDetail = null;
		}
		ListRoot.SetActive(true);
		m_friendSceneState = EFriendSceneState.List;
	}

	/// <summary>
	/// 戻るボタン : オーナー詳細・検索ダイアログを閉じる。一覧表示中はトップへ戻る。
	/// </summary>
	public void BackStep()
	{
		switch (m_friendSceneState)
		{
		case EFriendSceneState.OwnerDetail:
			CloseOwnerDetail();
			break;
		case EFriendSceneState.Popup:
			// The dialog is cancelled here, and the state is then set back so the next back press
			// leaves the scene.
			PopupList.PopupCancel();
			m_friendSceneState = EFriendSceneState.List;
			break;
		default:
			// Only from the list view does the back button leave for the top scene.
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top);
			break;
		}
	}
}
