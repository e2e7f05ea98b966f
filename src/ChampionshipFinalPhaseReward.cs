/*
 * Shows the final-phase reward list one category at a time and lets a button cycle through the
 * categories. ChampionshipRankReward fills FinalPhaseAwards from its award request and opens entry
 * 0. Each later click hides the shared TopRight tween panel, rebuilds the RewardList in a one-shot
 * finish handler and plays the panel back in. m_CategoryIndex is the state that the click handler
 * and the list builder share.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チャンピオンシップ決勝フェーズ褒章画面
/// </summary>
public class ChampionshipFinalPhaseReward : MonoBehaviour
{
	#region SerializeField
	/// <summary>
	/// チャンピオンシップ本体のGameObject
	/// </summary>
	[SerializeField, Header( "-----SceneState-----" )]
	private PlayOffScene m_SceneState;
	/// <summary>
	/// チャンピオンシップのTopのUiRoot
	/// </summary>
	[SerializeField, Header( "--- チャンピオンシップのTopのUiRoot ---" )]
	private GameObject m_TopUiRoot;

	// Reward
	#region// Reward
	/// <summary>
	/// チャンピオンシップ褒章画面クラス
	/// </summary>
	[SerializeField, Header( "---------------Reward---------------" )]
	private ChampionshipRankReward m_RankReward;
	/// <summary>
	/// 褒賞リストクラス
	/// </summary>
	[SerializeField]
	private RewardList m_RewardList;
	/// <summary>
	/// 決勝フェーズ報酬データ
	/// </summary>
	[SerializeField]
	private List<Network.ChampionshipPhaseAwardData> m_FinalPhaseAwards;
	/// <summary>決勝フェーズどの区分を表示するかのindex</summary>
	[SerializeField]
	private int m_CategoryIndex;
	/// <summary>
	/// 見出しラベル
	/// </summary>
	[SerializeField]
	private UILabel m_Title;
	/// <summary>表示区分オブジェクト</summary>
	[SerializeField]
	private GameObject m_Category;
	/// <summary>表示区分ボタン用ラベル</summary>
	[SerializeField]
	private UILabel m_CategoryButton;
	#endregion
	#endregion

	#region プロパティ
	/// <summary>TopRightのセット:PlayOffSceneの方を参照</summary>
	private TweenPosition TopRightSet
	{
		// The tween comes from the scene, so this screen and ChampionshipRankReward animate the
		// same panel.
		get { return m_SceneState.RightSet; }
	}

	/// <summary>決勝フェーズ報酬データ</summary>
	public List<Network.ChampionshipPhaseAwardData> FinalPhaseAwards
	{
		get { return m_FinalPhaseAwards; }
		set { m_FinalPhaseAwards = value; }
	}
	#endregion

	#region UIEvent
	/// <summary>
	/// カテゴリボタンを押した処理
	/// </summary>
	public void OnClickCategoryButton()
	{
		// This is a static flag on PlayOffScene: when it is set, the click only clears it. Opening
		// the final-phase screen also clears it.
		if( !PlayOffScene.noCategoryKey )
		{
			m_CategoryIndex++;
			// The index wraps around: with 3 entries, index 2 goes to 3 and then back to 0.
			if( m_CategoryIndex >= m_FinalPhaseAwards.Count )
			{
				m_CategoryIndex = 0;
			}
			// The handler is registered as one-shot before PlayReverse, so it runs once when the
			// hide ends and the list is rebuilt while the panel is out of view.
			EventDelegate.Add( TopRightSet.onFinished, () =>
			{
				// 褒章リストを生成するメソッド
				InitFinalPhaseRankRewardList( m_CategoryIndex );
				// 画面を出すアニメーション開始
				TopRightSet.PlayForward();
			}, true );

			// 画面を隠すアニメーション開始
			TopRightSet.PlayReverse();
		}
		else
		{
			PlayOffScene.noCategoryKey = false;
		}
	}
	#endregion

	/// <summary>
	/// 最終フェーズの褒章リストを準備する形にデータなおしてリスト作るだけ
	/// </summary>
	/// <param name="_index"></param>
	public void InitFinalPhaseRankRewardList( int _index )
	{
		// FinalPhaseAwards must already be set and must hold an entry at _index.
		var data = m_FinalPhaseAwards[_index];
		m_RewardList.InitRewardList( GetPhaseAwardDataToRewardListData( data ) );

		int max_phase = GameStateManager.Instance.CurrentChampionship.phase_schedules.Count;
		int category = data.category;
		m_Title.text = CategoryUtility.GetPhaseCategoryName( max_phase, category );

		// The button names the category that the next click will show; with 3 entries and _index 2
		// it wraps to entry 0.
		int next_index = _index + 1;
		if( next_index >= m_FinalPhaseAwards.Count ) next_index = 0;
		// Opening entry 0 resets the stored index, so the next click moves to entry 1. With a
		// single entry, next_index wraps to 0 and this reset is skipped.
		if( next_index == 1 ) m_CategoryIndex = 0;

		m_CategoryButton.text = CategoryUtility.GetName( m_FinalPhaseAwards[next_index].category );

		// The button is hidden with 0 or 1 entries, since there is nothing to cycle through.
		m_Category.SetActive( 1 >= m_FinalPhaseAwards.Count ? false : true );
	}

	/// <summary>
	/// ChampionshipPhaseAwardDataのrankingAwardsをRewardListDataに形にいれる
	/// </summary>
	/// <param name="_data"></param>
	/// <returns></returns>
	private List<RewardListData> GetPhaseAwardDataToRewardListData( Network.ChampionshipPhaseAwardData _data )
	{
		List<RewardListData> _list = new List<RewardListData>();
		foreach( var award in _data.ranking_awards )
		{
			RewardListData to_data = new RewardListData();
			to_data.awards = new List<Network.AwardData>();

			// Type and rank range are set only inside this loop, so a ranking entry with no awards
			// still adds a row, holding the defaults Ranking and 0 to 0.
			foreach( var data in award.awards )
			{
				to_data.list_type = RewardListData.ListType.Ranking;
				to_data.rank_start = award.rank_start;
				to_data.rank_end = award.rank_end;
				to_data.awards.Add( data );
			}
			_list.Add( to_data );
		}

		SetStatsAwardData( _list, _data.stats_award.point );


		return _list;
	}

	/// <summary>
	/// チームスタッツから来たデータをいれる
	/// </summary>
	/// <param name="_list"></param>
	/// <param name="_data"></param>
	private void SetStatsAwardData( List<RewardListData> _list, Network.StatsAwardDetailData _data )
	{
		if( _data == null ) return;

		RewardListData to_data = new RewardListData();
		to_data.awards = new List<Network.AwardData>();
		to_data.list_type = RewardListData.ListType.StatsMvp;
		
		// Each stats row is added only if its list has items. Both rows keep rank 0 to 0, which
		// selects the stats headings in the list items.
		if( _data.mvp != null
			&& 0 < _data.mvp.Count )
		{
			foreach( var data in _data.mvp )
			{
				to_data.awards.Add( data );
			}
			_list.Add( to_data );
		}

		to_data = new RewardListData();
		to_data.awards = new List<Network.AwardData>();
		to_data.list_type = RewardListData.ListType.StatsPlayer;

		if( _data.same_player != null
			&& 0 < _data.same_player.Count )
		{
			foreach( var data in _data.same_player )
			{
				to_data.awards.Add( data );
			}
			_list.Add( to_data );
		}
	}
}
