/*
 * Shows one page of the raid ranking plus the player's own row, for the top-ranking tab or the
 * own-rank tab depending on m_ViewMyRank. Setup clears the list, picks a starting page from the
 * own rank cached on the parent view, and waits for the list adapter. It then sends a ranking
 * request and keeps running until the success or error callback clears IsBusy. The success
 * callback writes the server's own rank, raid point and page size back to the parent view, then
 * rebuilds the list and the page buttons. The prev and next handlers send the same request for the
 * neighbouring page.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;
using UnityEngine;

/// <summary>
/// ランキングサブビューです.
/// </summary>
public class RaidRankingSubViewRanking : RaidRankingSubView {

	[SerializeField]
	private RaidRankingListItemRank m_myTeamInfo;
	[SerializeField]
	private RaidRankingListAdapter m_listAdapter;
	[SerializeField]
	private UILabel m_pageNum;
	/// <summary>
	/// When true, the first request sends MyRankingFlag 1, and the page then shown is whatever
	/// CurrentPage the server returns.
	/// </summary>
	[SerializeField]
	private bool m_ViewMyRank = false;

	[SerializeField] private GameObject m_groupPrevButton;
	[SerializeField] private GameObject m_groupNextButton;


	private int m_currentRaidGroupId;
	/// <summary>
	/// 0 means no request is sent. Otherwise each response overwrites this with the server's
	/// CurrentPage.
	/// </summary>
	private int m_currentPage;
	private int m_maxPage;
	/// <summary>
	/// Width applied to the x size of both page buttons' colliders after every successful response.
	/// </summary>
	private static readonly float NEXT_OR_PREV_BUTTON_SIZE = 60.0f;

	private void Start() {

		m_listAdapter.SetScrollViewResetOnReposition(true);
	}


	/// <summary>
	/// セットアップをおこないます.
	/// </summary>
	/// <param name="raidGroupId"></param>
	public override IEnumerator Setup(int raidGroupId) {

		// Set first, so the parent view ignores back and tab clicks during the whole setup.
		IsBusy = true;
		ClearRanking();

		m_currentRaidGroupId = raidGroupId;

		// 自分の情報表示
		if (m_parentView.m_lastMyRank < 0) {
			// A negative rank means nothing was fetched in this visit, so the own row stays hidden
			// until a response fills it.
			m_myTeamInfo.gameObject.SetActive(false);
		} else {
			var userInfo = GameStateManager.Instance.User.Value;
			m_myTeamInfo.gameObject.SetActive(true);
			m_myTeamInfo.Initilize(
				NetworkManager.Instance.UserId,
				userInfo.nickname,
				m_parentView.m_lastMyRaidPoint,
				m_parentView.m_lastMyRank,
				userInfo.original_team_id,
				userInfo.level,
				m_parentView);
		}

		// 自分の順位情報チェック
		if (m_ViewMyRank == false) {
			m_currentPage = 1;
		} else {
			// After the parent's Setup, the rank is -1 and page size 100, so a first own-rank
			// visit requests page 1. A cached rank of 0 sends no request and shows the row with
			// rank 0 and point 0.
			if (m_parentView.m_lastMyRank == 0) {
				// 圏外を表示する.
				m_currentPage = 0;
				this.SetMyTeamInfoRankOut();
			} else {
				if (0 < m_parentView.m_lastCountPerPage) {
					m_currentPage = 1;
				} else {
					Debug.LogError("APIに失敗しています");
					m_currentPage = 0;
					this.SetMyTeamInfoRankOut();
				}
			}			
		}
		
		// リスト初期化待ち.
		while (false == m_listAdapter.IsInitialized) {
			yield return null;
		}

		// With page 0 no request is sent, so IsBusy is cleared here. Otherwise only the callbacks
		// clear it.
		if (0 < m_currentPage) {
			Debug.Log("[Init]--> MessageRaidGetRanking[" + m_currentRaidGroupId + "] : " + m_currentPage);
			new Network.MessageRaidGetRanking(
				CallbackMessageRaidGetRankingSuccess,
				CallbackMessageRaidGetRankingError) {
				RaidGroupId = m_currentRaidGroupId,
				Page = m_currentPage,
				MyRankingFlag = (m_ViewMyRank == true) ? 1 : 0,
			}.Send();

		} else {
			IsBusy = false;
		}
		
		// Keeps the coroutine alive until a callback ends the request.
		while (IsBusy) {
			yield return null;
		}
	}

	/// <summary>
	/// Shows the own row with rank and raid point 0, where rank 0 stands for out of ranking.
	/// </summary>
	void SetMyTeamInfoRankOut() {
		var userInfo = GameStateManager.Instance.User.Value;
		m_myTeamInfo.Initilize(
			NetworkManager.Instance.UserId,
			userInfo.nickname,
			0,
			0,
			userInfo.original_team_id,
			userInfo.level,
			m_parentView);
		m_myTeamInfo.gameObject.SetActive(true);

	}

	/// <summary>
	/// ランキングをクリアします.
	/// </summary>
	private void ClearRanking() {
		// Hides the page label and both page buttons. A successful response with pages shows them
		// again.
		m_listAdapter.DestroyList();
		m_pageNum.gameObject.SetActive(false);
		m_groupPrevButton.SetActive(false);
		m_groupNextButton.SetActive(false);
	}

	/// <summary>
	/// Moves only while the page is above 1. Later requests always send MyRankingFlag 0.
	/// </summary>
	public void OnPagePrev() {
		if (1 < m_currentPage) {
			m_currentPage--;
			IsBusy = true;
			Debug.Log("[Prev]--> MessageRaidGetRanking[" + m_currentRaidGroupId + "] : " + m_currentPage);
			new Network.MessageRaidGetRanking( CallbackMessageRaidGetRankingSuccess, CallbackMessageRaidGetRankingError) { RaidGroupId = m_currentRaidGroupId, Page = m_currentPage, MyRankingFlag = 0 }.Send();
		}
	}

	public void OnPageNext() {
		// Moves only while below m_maxPage, so paging stays within 1 to m_maxPage.
		if (m_currentPage < m_maxPage ) {
			m_currentPage++;
			IsBusy = true;
			Debug.Log("[Next]--> MessageRaidGetRanking[" + m_currentRaidGroupId + "] : " + m_currentPage);
			new Network.MessageRaidGetRanking(CallbackMessageRaidGetRankingSuccess, CallbackMessageRaidGetRankingError) { RaidGroupId = m_currentRaidGroupId, Page = m_currentPage, MyRankingFlag = 0 }.Send();
		}

	}

	public bool CallbackMessageRaidGetRankingSuccess(Network.Message message) {
		if (null != message) {
			var obj = message as Network.MessageRaidGetRanking;

			if (null != obj) {
				var myRank = obj.MyRank;
				m_parentView.m_lastMyRank = myRank.rank;
				m_parentView.m_lastMyRaidPoint = myRank.raid_point;
				m_parentView.m_lastCountPerPage = obj.CountPerPage;
				m_maxPage = obj.MaxPage;
				// A MaxPage of 0 is treated as out of ranking whatever rank the server sent, and
				// the cached rank and point are forced to 0.
				if (0 == obj.MaxPage) {
					Debug.LogWarning("m_maxPage = "+obj.MaxPage + ", but MyRank = "+myRank.rank);
					m_parentView.m_lastMyRank = 0;//0が圏外
					m_parentView.m_lastMyRaidPoint = 0;
				}
				m_currentPage = obj.CurrentPage;

				m_pageNum.gameObject.SetActive(true);
				m_pageNum.text = m_currentPage.ToString();

				// With no pages, the own row shows rank 0, and ClearRanking hides the page label
				// that was just shown.
				if (m_maxPage == 0) {
					SetMyTeamInfoRankOut();
					ClearRanking();
				}
				else {
					// ページ送りの非表示設定
					m_groupPrevButton.SetActive((m_currentPage == 1) ? false : true);
					// With MaxPage 3, page 1 shows only next, page 2 shows both, and page 3 shows
					// only prev. With MaxPage 1 both stay hidden.
					m_groupNextButton.SetActive((m_currentPage == m_maxPage) ? false : true);
					if (null != m_groupPrevButton) {
						BoxCollider box = m_groupPrevButton.GetComponent<BoxCollider>();
						if (null != box) {
							Vector3 size = box.size;
							size.x = NEXT_OR_PREV_BUTTON_SIZE;
							box.size = size;
						}
					}

					if (null != m_groupNextButton) {
						BoxCollider box = m_groupNextButton.GetComponent<BoxCollider>();
						if (null != box) {
							Vector3 size = box.size;
							size.x = NEXT_OR_PREV_BUTTON_SIZE;
							box.size = size;
						}
					}

					var userInfo = GameStateManager.Instance.User.Value;

					m_myTeamInfo.Initilize(
						NetworkManager.Instance.UserId,
						userInfo.nickname,
						myRank.raid_point,
						myRank.rank,
						userInfo.original_team_id,
						userInfo.level,
						m_parentView);
					m_myTeamInfo.gameObject.SetActive(true);

					// 最初にランキング一覧のみ消す
					m_listAdapter.DestroyList();
					for (int i = 0; i < obj.Ranking.Count; i++) {
						RaidRanking.RankData data = new RaidRanking.RankData(obj.Ranking[i] );
						// The row's position in the response is passed as its index.
						m_listAdapter.AddRankingData(data, i);
					}
					m_listAdapter.ArrangeListItems();
				}
			}
		}
		// Cleared even when the message is not a ranking message, which ends the Setup wait loop.
		IsBusy = false;
		return true;  // 通信締める場合はtrueを返す
	}

	public bool CallbackMessageRaidGetRankingError(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
		// IsBusy is cleared before calling the parent's Back, because Back returns without leaving
		// while the sub view is busy.
		SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("COMMON_ERROR_MESSAGE"), () => { SimpleDialogManager.Instance.Exit(); IsBusy = false; m_parentView.Back(); }, null);
		return true;
	}
}
