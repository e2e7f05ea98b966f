/*
 * Runs the reward screen for the player's own category and switches to and from the final-phase
 * reward screen. Award data is requested only when the RewardList grid has no children. The
 * response callbacks build the list, store the current category for titles and hand
 * FinalPhaseAwards to ChampionshipFinalPhaseReward. Every screen swap uses the scene's TopRight
 * tween: PlayReverse hides the panel, then a one-shot onFinished handler moves the tween's first
 * child out to m_TopUiRoot, parents the incoming panel under the tween and plays it forward.
 * m_DrawType records which screen is in front so that OnBackButton knows where to return.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Network;
using DataBase;

/// <summary>
/// チャンピオンシップ褒章画面
/// </summary>
public class ChampionshipRankReward : MonoBehaviour
{
	private enum RewardType
	{
		MyCategory,
		FinalPhase,
	}

	/// <summary>
	/// Set to MyCategory when the own-category list opens and to FinalPhase when the final-phase
	/// list opens; OnBackButton reads it to pick its branch.
	/// </summary>
	private RewardType m_DrawType;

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
	/// <summary>
	/// チャンピオンシップ本体のTopページのGameObject
	/// </summary>
	[SerializeField, Header( "-----TopSet-----" )]
	private GameObject m_PlayOffTopSet;

	// ui
	#region// ui
	/// <summary>
	/// 見出しラベル
	/// </summary>
	[SerializeField, Header( "---------------見出しラベル---------------" )]
	private UILabel m_Title;
	#endregion

	// Reward
	#region// Reward
	/// <summary>
	/// チャンピオンシップ褒章画面クラス
	/// </summary>
	[SerializeField, Header( "---------------Reward---------------" )]
	private ChampionshipRankReward m_RankReward;

	/// <summary>
	/// 最終フェーズ
	/// </summary>
	[SerializeField, Header( "---------------最終フェーズ---------------" )]
	private ChampionshipFinalPhaseReward m_FinalPhase;

	/// <summary>
	/// 褒賞リストクラス
	/// </summary>
	[SerializeField, Header( "---------------褒賞リストクラス---------------" )]
	private RewardList m_RewardList;

	/// <summary>
	/// 最終フェーズボタンTexture
	/// </summary>
	[Header( "---------------最終フェーズボタンTexture---------------" ), SerializeField]
	private UITexture m_FinalPhaseButton;
	#endregion
	#endregion

	#region プロパティ

	/// <summary>
	/// Optional action from RankingToRankReward, run just before the panel plays in.
	/// </summary>
	private System.Action Callback;

	/// <summary>TopRightのセット:PlayOffSceneの方を参照</summary>
	private TweenPosition TopRightSet
	{
		get { return m_SceneState.RightSet; }
	}
	#endregion

	#region UIEvent
	/// <summary>
	/// 褒賞授与ボタンを押した時の処理
	/// </summary>
	public void OnClickRewardButton()
	{
		// 最終フェーズ褒章画面をカメラの外に配置
		float init_position_x = m_TopUiRoot.GetComponent<UIPanel>().GetViewSize().x;
		// Parks the final-phase panel at x equal to the view width, e.g. 1280 for a 1280-wide
		// view, until the panel is parented under the tween.
		m_FinalPhase.gameObject.transform.localPosition = new Vector3( init_position_x, 0, 0 );

		// 褒章授与リスト表示する画面準備
		gameObject.SetActive( true );
		m_DrawType = RewardType.MyCategory;

		// 褒章授与リスト作る
		InitRankReward();
	}

	/// <summary>
	/// 最終フェーズ褒章ボタン
	/// </summary>
	public void OnClickFinalPhaseRewardButton()
	{
		PlayOffScene.noCategoryKey = false;
		// 最終フェーズ報酬リスト表示する画面準備
		m_FinalPhase.gameObject.SetActive( true );
		m_DrawType = RewardType.FinalPhase;

		// An NGUI tweener stays enabled while it plays, so a press during an animation returns
		// here, with m_DrawType and the panel's active state already changed.
		if( TopRightSet.enabled )
		{
			return;
		}

		// カメラの外に配置した最終フェーズ報酬リストのパネルを持ってくるためのイベントメソッド準備
		EventDelegate.Add( TopRightSet.onFinished, () =>
		{
			// この画面のルートを親子関係で非表示に
			var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
			// Child 0 is the panel now on screen; moving it under m_TopUiRoot takes it off the
			// tween before the new panel is attached.
			panel_showing_obj.parent = m_TopUiRoot.transform;

			// 最終フェーズ褒章リスト作る
			m_FinalPhase.gameObject.transform.parent = TopRightSet.gameObject.transform;
			// This needs FinalPhaseAwards from an earlier award response, and entry 0 is shown
			// first.
			m_FinalPhase.InitFinalPhaseRankRewardList( 0 );
			// Local zero under the tween replaces the parked position set in OnClickRewardButton.
			m_FinalPhase.transform.localPosition = Vector3.zero;

			// タイトル用のテキスト
			var phase = GameStateManager.Instance.CurrentChampionship.GetFinalPhaseData();
			string title = Utility.ToDateTimeString( phase.start_at ) + "~" + Utility.ToDateTimeString( phase.end_at );
			// The title uses the final phase's number and the category of entry 0, matching the
			// list built just above.
			string cnt = CategoryUtility.GetPhaseCategoryName( phase.phase_number, m_FinalPhase.FinalPhaseAwards[0].category );
			m_SceneState.ChangeTitleDayTime( cnt, title );

			TopRightSet.PlayForward();
		}, true );

		// 最終フェーズ褒章用の画面準備
		TopRightSet.PlayReverse();
	}

	/// <summary>
	/// 戻るボタン
	/// </summary>
	public void OnBackButton()
	{
		// Presses while a tween plays are ignored, so handlers do not pile up on onFinished.
		if( TopRightSet.enabled )
		{
			return;
		}

		// 通常の褒章授与画面の場合
		if( m_DrawType == RewardType.MyCategory )
		{
			// Topページのパネルを持ってくるためのイベントメソッド準備
			EventDelegate.Add( TopRightSet.onFinished, () =>
			{
				// この画面のルートを親子関係で非表示に
				var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
				panel_showing_obj.parent = m_TopUiRoot.transform;

				// Topページを戻す
				m_PlayOffTopSet.transform.parent = TopRightSet.gameObject.transform;

				// 画面を隠すメソッドを戻る前の画面に戻すメソッドを呼んでアニメーション開始
				TopRightSet.PlayForward();
				// The scene is told the Top page is showing again and its default title is
				// restored.
				m_SceneState.Show = PlayOffScene.ShowType.Top;
				m_SceneState.ChangeDefaultTitleDayTime();
			}, true );

			// 画面を出すメソッドを呼んでアニメーション開始
			TopRightSet.PlayReverse();
		}
		// 最終フェーズ褒章の場合
		else
		{
			// カメラの外に配置した褒章授与リストのパネルを持ってくるためのイベントメソッド準備
			EventDelegate.Add( TopRightSet.onFinished, () =>
			{
				// この画面のルートを親子関係で非表示に
				var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
				panel_showing_obj.parent = m_TopUiRoot.transform;

				// クラスの持ち主Objをもどす
				m_RankReward.gameObject.transform.parent = TopRightSet.gameObject.transform;

				// 最終フェーズ報酬の画面を非表示
				m_FinalPhase.gameObject.SetActive( false );

				// 画面を隠すメソッドを戻る前の画面に戻すメソッドを呼んでアニメーション開始
				TopRightSet.PlayForward();
				m_DrawType = RewardType.MyCategory;
				// SceneStateメソッド呼ぶ
				m_SceneState.ChangeDefaultTitleDayTime();
				int phase = GameStateManager.Instance.CurrentChampionship.current_phase_number;
				// m_initialShowCategory, stored from the last award response, rebuilds the
				// own-category title.
				m_Title.text = CategoryUtility.GetPhaseCategoryName( phase, m_initialShowCategory );
			}, true );

			// 画面を出すメソッドを呼んでアニメーション開始
			TopRightSet.PlayReverse();
		}
	}
	#endregion

	/// <summary>
	/// Category of the current-phase award from the last response; InitRankReward and OnBackButton
	/// rebuild the title from it.
	/// </summary>
	private int m_initialShowCategory;

	#region メソッド
	/// <summary>
	/// ランキング画面に褒章リスト作って表示するだけ
	/// </summary>
	public void InitRankReward()
	{
		// 褒章リストがあるかどうかチェック
		if( m_RewardList.Grid.transform.childCount == 0 )
		{
			// An empty grid means no response has been handled yet, so the awards are requested
			// for the current schedule and RankRewardCallback draws them.
			var _scene = m_SceneState.Scene;
			_scene.CommunicateToGetAward( _scene.CurrentCompetition.CurrentScheduleId, RankRewardCallback );
		}
		// 褒章リスト作ってアニメーション開始するだけ
		else
		{
			// The existing rows are reused, and only the title is rebuilt.
			int phase = GameStateManager.Instance.CurrentChampionship.current_phase_number;
			m_Title.text = CategoryUtility.GetPhaseCategoryName( phase, m_initialShowCategory );

			Debug.Log( "褒賞リスト画面IN" );
			DrawRankReward();
		}
	}

	/// <summary>
	/// 褒賞リストをランキング画面にに表示する時に表示された時に通信してから表示
	/// </summary>
	/// <param name="response"></param>
	/// <returns></returns>
	public bool RankRewardCallback( MessageChampionshipGetAward response )
	{
		Debug.Log( "<color=lime>MessageChampionshipGetAward取得</color>" );

		// The category is stored before the title is built, so later reopenings and the back
		// button show the same category.
		m_initialShowCategory = response.CurrentPhaseAward.category;
		int phase = GameStateManager.Instance.CurrentChampionship.current_phase_number;
		m_Title.text = CategoryUtility.GetPhaseCategoryName( phase, m_initialShowCategory );

		ChampionshipPhaseAwardData currentRankData = response.CurrentPhaseAward;
		// Gives the final-phase screen its data before either screen can open it.
		m_FinalPhase.FinalPhaseAwards = response.FinalPhaseAwards;
		//フェーズの褒章関連の情報をRewardListData型に入れる
		m_RewardList.InitRewardList( GetPhaseAwardDataToRewardListData( currentRankData ) );
		DrawRankReward();
		return true;
	}

	/// <summary>
	/// ランキング画面を褒章リストに表示する時
	/// </summary>
	public void RankingToRankReward( System.Action _callback = null )
	{
		gameObject.SetActive( true );
		m_DrawType = RewardType.MyCategory;
		Callback = _callback;

		// 見出しラベルのテキスト
		int phase = GameStateManager.Instance.CurrentChampionship.current_phase_number;
		int cnt = GameStateManager.Instance.CurrentPhase.user_result.entry_category;
		// The heading here uses the user's entry category rather than m_initialShowCategory.
		m_Title.text = CategoryUtility.GetPhaseCategoryName( phase, cnt );

		if( m_RewardList.Grid.transform.childCount == 0 )
		{
			var _scene = m_SceneState.Scene;
			var _schedule = _scene.CurrentSchedule.GetNowPhaseData();
			// The request uses the schedule id from the current phase data, not the competition's
			// CurrentScheduleId used in InitRankReward.
			_scene.CommunicateToGetAward( _schedule.championship_schedule_id, RankToRewardCallback );
		}
		// そうでないならそのままカメラに移動させてランキング画面の子供オブジェクトから消す
		else
		{
			// この画面のルートを親子関係でカメラに入れる
			var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
			// No hide animation runs on this path: the panels are swapped at once and then played
			// forward.
			panel_showing_obj.parent = m_TopUiRoot.transform;

			// クラスの持ち主Objをランキング画面に戻す
			m_RankReward.gameObject.transform.parent = TopRightSet.gameObject.transform;

			// 親側に何かつけて来たか確認
			if( Callback != null ) Callback();

			// 画面を出すメソッドを呼んでアニメーション開始
			TopRightSet.PlayForward();
			// Cleared after the forward tween starts, as in the other show paths.
			m_SceneState.IsOnButton = false;
		}
	}

	/// <summary>
	/// ランキング画面から褒賞リストを表示する時に表示される時に通信してから表示
	/// </summary>
	/// <param name="response"></param>
	/// <returns></returns>
	public bool RankToRewardCallback( MessageChampionshipGetAward response )
	{
		Debug.Log( "<color=lime>MessageChampionshipGetAward取得</color>" );

		//フェーズの褒章関連の情報をRewardListData型に入れる
		ChampionshipPhaseAwardData currentRankData = response.CurrentPhaseAward;
		m_initialShowCategory = currentRankData.category;
		m_FinalPhase.FinalPhaseAwards = response.FinalPhaseAwards;
		//フェーズの褒章関連の情報をRewardListData型に入れる
		m_RewardList.InitRewardList( GetPhaseAwardDataToRewardListData( currentRankData ) );

		// この画面のルートを親子関係でカメラに入れる
		var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
		// Child 0 was captured before m_RankReward's object was attached, so the reference is the
		// panel being replaced.
		m_RankReward.gameObject.transform.parent = TopRightSet.gameObject.transform;
		panel_showing_obj.parent = m_TopUiRoot.transform;

		// 親側に何かつけて来たか確認
		if( Callback != null ) Callback();

		// 画面を出すメソッドを呼んでアニメーション開始
		TopRightSet.PlayForward();
		m_SceneState.IsOnButton = false;
		return true;
	}

	/// <summary>
	/// 褒賞リストアニメーション準備
	/// </summary>
	private void DrawRankReward()
	{
		//アニメーションが終わった時の処理
		EventDelegate.Add( TopRightSet.onFinished, () =>
		{
			// この画面のルートを親子関係でカメラから隠す
			var panel_showing_obj = TopRightSet.transform.GetChild( 0 );
			// Child 0 is read before the reparent, so it refers to the panel being replaced.
			m_RankReward.gameObject.transform.parent = TopRightSet.gameObject.transform;
			panel_showing_obj.parent = m_TopUiRoot.transform;

			// 画面を出すメソッドを呼んでアニメーション開始
			TopRightSet.PlayForward();
			m_SceneState.IsOnButton = false;
		}, true );

		//アニメーション始める
		TopRightSet.PlayReverse();
	}

	/// <summary>
	/// 最終フェーズのボタンを作る時の処理
	/// </summary>
	public IEnumerator SetupFinalPhaseButton()
	{
		// Waits until the banner texture coroutine has finished.
		yield return StartCoroutine( SetupTexture( "/2DAssets/Championship", "banner", m_FinalPhaseButton ) );
	}

	private IEnumerator SetupTexture( string _path, string _file, UITexture _target )
	{
		// A new loader component is added for each call and destroyed inside the load callback.
		var loader = gameObject.AddComponent<AssetBundleLoader>();

		// ないならダウンロード
		if( !loader.CheckFile( _path ) )
		{
			// Downloads the bundle when no local copy is found; otherwise LocalLoad reads it
			// directly.
			yield return StartCoroutine( loader.Load( _path, ( bundle ) =>
			{
				// With no bundle, the callback returns before destroying the loader or calling
				// DestroyForceObj.
				if( bundle == null ) return;

				// The asset is looked up as _file plus .png; a missing or non-texture asset leaves
				// the target texture unchanged.
				var tex = bundle.Load( _file + ".png" ) as Texture;
				if( tex )
				{
					_target.mainTexture = tex;
				}

				// Unload(false) frees the bundle but keeps the loaded texture in use.
				bundle.Unload( false );
				Destroy( loader );
				loader = null;

				LoadingManager.Instance.DestroyForceObj();
			} ) );
		}
		// あるならローカルから
		else
		{
			loader.LocalLoad( _path, ( bundle ) =>
			{
				if( bundle == null ) return;

				var tex = bundle.Load( _file + ".png" ) as Texture;
				if( tex )
				{
					_target.mainTexture = tex;
				}

				bundle.Unload( false );
				Destroy( loader );
				loader = null;

				LoadingManager.Instance.DestroyForceObj();
			} );
		}
	}

	/// <summary>
	/// ChampionshipPhaseAwardDataのrankingAwardsをRewardListDataに形にいれる
	/// </summary>
	/// <param name="_data"></param>
	/// <returns></returns>
	private List<RewardListData> GetPhaseAwardDataToRewardListData( ChampionshipPhaseAwardData _data )
	{
		List<RewardListData> _list = new List<RewardListData>();
		// Builds the same rows as ChampionshipFinalPhaseReward: one per ranking award in order,
		// then up to two stats rows.
		foreach( var award in _data.ranking_awards )
		{
			RewardListData to_data = new RewardListData();
			to_data.awards = new List<AwardData>();

			foreach( var data in award.awards )
			{
				// These fields are set inside the loop, so an entry with no awards keeps the
				// defaults Ranking and 0 to 0.
				to_data.list_type = RewardListData.ListType.Ranking;
				to_data.rank_start = award.rank_start;
				to_data.rank_end = award.rank_end;
				to_data.awards.Add( data );
			}
			_list.Add( to_data );
		}

		// A null point skips the stats rows.
		SetStatsAwardData( _list, _data.stats_award.point );


		return _list;
	}

	/// <summary>
	/// チームスタッツから来たデータをいれる
	/// </summary>
	/// <param name="_list"></param>
	/// <param name="_data"></param>
	private void SetStatsAwardData( List<RewardListData> _list, StatsAwardDetailData _data )
	{
		if( _data == null ) return;

		RewardListData to_data = new RewardListData();
		to_data.awards = new List<AwardData>();
		to_data.list_type = RewardListData.ListType.StatsMvp;

		// The MVP row comes first, then the same-player row, each added only when its list is
		// non-empty.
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
		to_data.awards = new List<AwardData>();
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
	#endregion
}
