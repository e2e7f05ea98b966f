/*
 * Runs the raid ranking screen, where four tab buttons each map to a sub view and only one sub
 * view is active at a time. Switching tabs hides the current sub view, marks only the matching tab
 * as selected, and starts the new sub view's Setup coroutine with the selected group's id. The
 * last fetched own rank, raid point and page size are stored here so the sub views can share them
 * across tab switches. Tapping a user sends a request for that user's data. On success, an owner
 * detail panel covers the screen, and the grand menu's back button closes it.
 */
using System.Collections;
using System.Collections.Generic;
using DataBase;
using UnityEngine;

/// <summary>
/// レイドランキングビューです.
/// </summary>
public class RaidRankingView : MatchViewBase {

	[SerializeField]
	private GameObject m_groupTop;

	[Header("--- オーナー詳細関連 ---")]
	[SerializeField] private GameObject m_ownerDetailPrefab;
	[SerializeField] private GameObject m_ownerDetailParent;
	/// <summary>
	/// The owner detail panel currently shown. At most one exists, because a new one is created
	/// only after the old one is destroyed.
	/// </summary>
	private GameObject m_ownerDetail;
	/// <summary>
	/// Set when a request is sent and cleared only in ExitFromOtherUserInfo, so repeated taps send
	/// no second request while one is pending or the panel is open.
	/// </summary>
	private bool m_dispOwnerDetail;

	/// <summary>
	/// Holds the grand menu back callback from before the panel opened, so closing the panel can
	/// put it back.
	/// </summary>
	private System.Action m_backupBackButtonCallback;

	[SerializeField]
	[Header("--- 各タブ ---")]
	private RaidRankingTabButton m_tabTopRank;
	[SerializeField]
	private RaidRankingTabButton m_tabMyRank;
	[SerializeField]
	private RaidRankingTabButton m_tabAward;
	[SerializeField]
	private RaidRankingTabButton m_tabMission;

	[SerializeField]
	[Header("--- タブによって切り替わるサブビュー ---")]
	private RaidRankingSubViewRanking m_subViewTopRank;
	[SerializeField]
	private RaidRankingSubViewRanking m_subViewMyRank;
	[SerializeField]
	private RaidRankingSubViewAward m_subViewAward;
	[SerializeField]
	private RaidRankingSubViewMission m_subViewMission;



	private RaidRankingSubView m_currentSubView;

	/// <summary>
	/// -1 means not fetched in this visit, 0 means out of ranking, and a positive value is the
	/// rank. The ranking sub view hides the own row while this is negative.
	/// </summary>
	public int m_lastMyRank { get; set; }

	public long m_lastMyRaidPoint { get; set; }

	/// <summary>
	/// Starts at 100 in Setup and is then replaced by the server's value. The own-rank sub view
	/// treats zero or less as a failed request.
	/// </summary>
	public int m_lastCountPerPage { get; set; }

	/// <summary>
	/// Resets the shared values before opening the top ranking tab, so values from an earlier visit
	/// are not used.
	/// </summary>
	public override IEnumerator Setup() {
		m_lastMyRank = -1;
		m_lastCountPerPage = 100;
		this.ChangeView(RaidRankingTabButton.TabType.TopRanking);
		yield return true;
	}

	/// <summary>
	/// Ignored while the active sub view is waiting on a request, so the screen is only left when
	/// it is idle.
	/// </summary>
	public override void Back() {
		if (m_currentSubView && m_currentSubView.IsBusy) {
			return;
		}
		this.scene.PrevView<MatchDetailView>();
	}

	private void ChangeView(RaidRankingTabButton.TabType type) {

		// The old sub view is deactivated before any new one is activated, so two never show at
		// once.
		if (null != m_currentSubView) {
			m_currentSubView.gameObject.SetActive(false);
			m_currentSubView = null;
		}

		m_tabTopRank.IsSelected = false;
		m_tabMyRank.IsSelected = false;
		m_tabAward.IsSelected = false;
		m_tabMission.IsSelected = false;

		// Checked again on every switch; the mission tab is shown only when this constant is
		// nonzero.
		if (0 != ManagerBase<GameConstants, GameConstantData>.Get("RAID_POINT_VISIBLE_FLAG").intValue) {
			m_tabMission.gameObject.SetActive(true);
		}
		else {
			m_tabMission.gameObject.SetActive(false);
		}


		// Stays -1 when no group is selected, and the sub view is still set up with that id.
		int raidGroupId = -1;
		Network.MatchGroupData raidGroupData = scene.SelectGroup;
		if (null == raidGroupData) {
			Debug.LogError("レイドグループIDの取得に失敗しました");
		}
		else {
			raidGroupId = raidGroupData.group_id;
		}

		Debug.Log("ChangeView - RaidGroupId = " + raidGroupId);

		switch (type) {
		case RaidRankingTabButton.TabType.TopRanking:
			m_currentSubView = m_subViewTopRank;
			m_tabTopRank.IsSelected = true;
			break;
		case RaidRankingTabButton.TabType.MyRanking:
			m_currentSubView = m_subViewMyRank;
			m_tabMyRank.IsSelected = true;
			break;
		case RaidRankingTabButton.TabType.Award:
			m_currentSubView = m_subViewAward;
			m_tabAward.IsSelected = true;
			break;
		case RaidRankingTabButton.TabType.Mission:
			m_currentSubView = m_subViewMission;
			m_tabMission.IsSelected = true;
			break;
		// For an unknown type, no sub view is activated and every tab stays unselected.
		default:
			Debug.LogError("不正なビュータイプ : " + type);
			break;
		}

		if (m_currentSubView != null) {
			m_currentSubView.gameObject.SetActive(true);
			this.StartCoroutine(m_currentSubView.Setup(raidGroupId));
		}
	}

	/// <summary>
	/// Called by a tab click. It reads the tab type from UIButton.current, so the clicked button
	/// must carry a RaidRankingTabButton. Clicks are dropped while a sub view is busy.
	/// </summary>
	public void OnClickTab() {

		if (m_currentSubView && m_currentSubView.IsBusy) {
			return;
		}

		UIButton b = UIButton.current;

		RaidRankingTabButton.TabType type = b.GetComponent<RaidRankingTabButton>().Type;

		this.ChangeView(type);
	}

	public void DispUserTeamInfo(int userId){
		if (false == m_dispOwnerDetail) {
			m_dispOwnerDetail = true;
			LoadingManager.Instance.ShortLoadingDraw(true);

			// The current callback must be saved before it is replaced, or it could not be
			// restored on exit.
			m_backupBackButtonCallback = GrandMenuManager.Instance.BackCallback;
			GrandMenuManager.Instance.BackCallback = ExitFromOtherUserInfo;

			new Network.MessageUserGetOther(CallbackMessageGetOtherSuccess, CallbackMessageGetOtherError) { UserId = userId }.Send();
		}
	}

	/// <summary>
	/// Hides the ranking group and builds a fresh owner detail panel from the prefab. The loading
	/// indicator shown in DispUserTeamInfo is removed only when the panel's Init calls back.
	/// </summary>
	public bool CallbackMessageGetOtherSuccess(Network.Message message) {
		if (null != message) {
			Network.MessageUserGetOther obj = message as Network.MessageUserGetOther;
			if (obj != null) {

				m_groupTop.SetActive(false);

				if (null != m_ownerDetail) {
					GameObject.Destroy(m_ownerDetail);
					m_ownerDetail = null;
				}
				m_ownerDetail = Instantiate(m_ownerDetailPrefab) as GameObject;
				m_ownerDetail.transform.parent = m_ownerDetailParent.transform;

				// Reset after parenting, so the panel sits at the parent's origin at unit scale.
				m_ownerDetail.transform.localPosition = new Vector3(0f, 0, 0f);
				m_ownerDetail.transform.localScale = new Vector3(1, 1, 1);

				OwnerDetail ownerDetail = m_ownerDetail.GetComponent<OwnerDetail>();
				ownerDetail.AdjustFriendGroupY(-20.0f);
				ownerDetail.Init(obj.User, null, () =>
				{
					LoadingManager.Instance.DestroyForceObj();
				});
			}
		}
		return true;
	}

	/// <summary>
	/// Removes the loading indicator and shows a one-button error dialog. Its button closes the
	/// dialog and runs the same exit as the back button, which clears the guard flag so another
	/// user can be tapped.
	/// </summary>
	public bool CallbackMessageGetOtherError(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
		LoadingManager.Instance.DestroyForceObj();
		SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("COMMON_ERROR_MESSAGE"), () => { SimpleDialogManager.Instance.Exit(); this.ExitFromOtherUserInfo(); }, null);
		return true;
	}

	/// <summary>
	/// Undoes DispUserTeamInfo: destroys the panel, shows the ranking group again, clears the guard
	/// and restores the saved back callback.
	/// </summary>
	public void ExitFromOtherUserInfo() {
		if (null != m_ownerDetail) {
			GameObject.Destroy(m_ownerDetail);
			m_ownerDetail = null;
		}
		m_groupTop.SetActive(true);
		m_dispOwnerDetail = false;
		GrandMenuManager.Instance.BackCallback = m_backupBackButtonCallback;
	}
}

namespace RaidRanking {

	/// <summary>
	/// One ranking row, copied field by field from the network data, with nickname and raid_point
	/// renamed.
	/// </summary>
	public class RankData {
		public int user_id;
		public string nickName;
		public int original_team_id;
		public int rank;
		public long raidPoint;
		public int level;

		public RankData( Network.RaidRankingData data ){
			user_id = data.user_id;
			nickName = data.nickname;
			original_team_id = data.original_team_id;
			rank = data.rank;
			raidPoint = data.raid_point;
			level = data.level;
		}
	}

	//報酬情報
	public class AwardData {
		public int player_id {
			get;
			set;
		}
		public int item_id {
			get;
			set;
		}
		public int count {
			get;
			set;
		}
	}

	//ランキング報酬情報
	public class RankAwardData {
		public int rank_start;
		public int rank_end;
		public List<AwardData> awards = new List<AwardData>();
	}

	//交流ポイント報酬情報
	public class PointAwardData {
		public long raid_point;
		public List<AwardData> awards = new List<AwardData>();
	}
}
