/*
 * Keeps six position values for one player (main, in-team and four sub-positions) in an array
 * indexed by PositionIndex. It pushes each value to the child PlayerPositionIndicator components
 * whose usage matches that slot. The nested Cache filters the child indicators once per slot with
 * the PlayerPositionExtension methods and keeps the arrays. Setup copies main and sub positions
 * from PlayerData, SetPositionInTeam fills the in-team slot and bench flag, and both end in
 * Refresh, which also toggles an optional object shown when no sub-position is set. Get and Set
 * initialize on demand so values can be written before Awake, while Refresh does nothing until
 * initialized.
 */
using System;
using UnityEngine;

/// <summary>
///     選手のポジションを複数まとめて扱うためのクラスです。
/// </summary>
public class PlayerPositionSet : MonoBehaviour {

	/// <summary>
	/// Guards Initialize and Uninitialize against repeats; Get and Set call Initialize when it is
	/// false, and Refresh returns early.
	/// </summary>
	private bool m_initialized;


	/// <summary>
	///     選手データを取得します。
	/// </summary>
	public DataBase.PlayerData Player {
		// Null after Setup(null) or SetupToEmpty; otherwise it is the instance last given to
		// Setup.
		get; private set;
	}

	/// <summary>
	///     ポジションのインデックスを表す列挙です。
	/// </summary>
	private enum PositionIndex
	{
		/// <summary>
		/// These values index both m_positionIds and the Cache arrays, so they stay 0 to 5 and
		/// contiguous. Max (6) is the array length, and because SubPosition1 to SubPosition4 are
		/// consecutive, sub indices can be computed by offset.
		/// </summary>
		MainPosition		= 0,
		InTeamPosition		= 1,
		SubPosition1		= 2,
		SubPosition2		= 3,
		SubPosition3		= 4,
		SubPosition4		= 5,
		Max,
	}
	/// <summary>
	/// Initialize replaces this array with a new default-filled one, so any serialized contents are
	/// dropped when the component wakes.
	/// </summary>
	[SerializeField]
	private PositionId[] m_positionIds;

	/// <summary>
	///     <see cref="PlayerPositionIndicator"/> クラスのキャッシュです。
	/// </summary>
	private PlayerPositionIndicator[] m_cachedIndicators;

	/// <summary>
	///     用途ごとの <see cref="PlayerPositionIndicator"/> のキャッシュです。
	/// </summary>
	private Cache m_cache;


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     メインポジションを取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId MainPosition {
		get { return Get( PositionIndex.MainPosition ); }
		set { Set( PositionIndex.MainPosition, value ); }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     チーム内のポジションを取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId PositionInTeam {
		get { return Get( PositionIndex.InTeamPosition ); }
		private set { Set( PositionIndex.InTeamPosition, value ); }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     サブポジション1を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId SubPosition1 {
		get { return Get( PositionIndex.SubPosition1 ); }
		set { Set( PositionIndex.SubPosition1, value ); }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     サブポジション2を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId SubPosition2 {
		get { return Get( PositionIndex.SubPosition2 ); }
		set { Set( PositionIndex.SubPosition2, value ); }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     サブポジション3を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId SubPosition3 {
		get { return Get( PositionIndex.SubPosition3 ); }
		set { Set( PositionIndex.SubPosition3, value ); }
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     サブポジション4を取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PositionId SubPosition4 {
		get { return Get( PositionIndex.SubPosition4 ); }
		set { Set( PositionIndex.SubPosition4, value ); }
	}

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     ベンチプレイヤーであるかを取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool InBench { get; private set; }

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     このオブジェクトで管理している
	///     すべての <see cref="PlayerPositionIndicator"/> を取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public PlayerPositionIndicator[] Indicators
	{
		get {
			if( m_cachedIndicators == null ){
				// Collected once and includes inactive children and this object's own indicators;
				// indicators added afterwards are not picked up.
				m_cachedIndicators = GetComponentsInChildren<PlayerPositionIndicator>( true );
			}

			return m_cachedIndicators;
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Mono の Awake メッセージです。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private void Awake()
	{
		Initialize();
	}

	private void Start()
	{
		// Pushes the current values to the indicators, which are default values if Setup was never
		// called.
		Refresh();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Mono の Destroy メッセージです。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private void OnDestroy() {
		// After this, a Get or Set re-creates the cache and a fresh array.
		Uninitialize();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     このクラスの初期化処理を行います。
	/// </summary>
	/// <returns>
	///     初期化処理が完了した場合は
	///     <value>true</value>を返します。
	///     初期化処理が必要ない場合は
	///     <value>false</value>を返します。
	/// </returns>
	/// ----------------------------------------------------------------------------
	private bool Initialize()
	{
		if ( m_initialized ) {
			return false;
		}

		m_cache = new Cache( this );
		// Sized by PositionIndex.Max so every slot has an entry.
		m_positionIds = new PositionId[ (int)PositionIndex.Max ];

		m_initialized = true;
		return true;
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     このクラスの終了処理を行います。
	/// </summary>
	/// <returns>
	///     終了処理が完了した場合は
	///     <value>true</value>を返します。
	///     終了処理が必要ない場合は
	///     <value>false</value>を返します。
	/// </returns>
	/// ----------------------------------------------------------------------------
	private bool Uninitialize()
	{
		if ( !m_initialized ) {
			return false;
		}

		m_cache = null;
		m_positionIds = null;
		m_initialized = false;
		return true;
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     内部で使用するポジションのインデックスを設定します。
	/// </summary>
	/// <param name="index">
	///     <see cref="PositionIndex"/> に含まれる値。
	/// </param>
	/// <param name="position">
	///     設定するポジションを表す <see cref="PositionId"/> に含まれる値。
	/// </param>
	/// ----------------------------------------------------------------------------
	private void Set( PositionIndex index, PositionId position )
	{
		if ( !m_initialized ) {
			Initialize();
		}

		// Set only stores the value; the public Setup methods call Refresh afterwards to update
		// the icons.
		m_positionIds[ ( int )index ] = position;
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     内部で使用するポジションのインデックスを取得します。
	/// </summary>
	/// <param name="index">
	///     <see cref="PositionIndex"/> に含まれる値。
	/// </param>
	/// <returns>
	///     <paramref name="index"/> に対応する <see cref="PositionId"/> に含まれる値。
	/// </returns>
	/// ----------------------------------------------------------------------------
	private PositionId Get( PositionIndex index )
	{
		if ( !m_initialized ) {
			Initialize();
		}

		return m_positionIds[ ( int )index ];
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     指定したサブポジションのインデックスに対応する
	///     <see cref="PositionId"/> に含まれる値を取得します。
	/// </summary>
	/// <param name="subindex">
	///     サブポジションのインデックス。
	///     インデックスの値は 0 ～ 3 です。
	/// </param>
	/// <returns>
	///     サブポジションのインデックスに対応する
	///     <see cref="PositionId"/> に含まれる値。
	/// </returns>
	/// ----------------------------------------------------------------------------
	public PositionId GetSubPosition( int subindex )
	{
		// subindex 0 maps to SubPosition1 (2) and 3 maps to SubPosition4 (5). A subindex of 4
		// gives index 6, past the six-slot array, and -1 gives InTeamPosition.
		return Get( ( PositionIndex )( PositionIndex.SubPosition1 + subindex ) );
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手情報をもとにセットアップします。
	/// </summary>
	/// <param name="player">
	///     選手情報を格納している <see cref="DataBase.PlayerData"/> クラスのインスタンス。
	/// </param>
	/// ----------------------------------------------------------------------------
	public void Setup( DataBase.PlayerData player )
	{
		if ( player == null ) {
			// A null player clears the displayed positions instead of throwing.
			SetupToEmpty();
			return;
		}

		Player = player;

		// Raw ids are cast without checks; each indicator later turns out-of-range ids into None.
		MainPosition = ( PositionId )player.position_id_main;
		SubPosition1 = ( PositionId )player.position_id_sub1;
		SubPosition2 = ( PositionId )player.position_id_sub2;
		SubPosition3 = ( PositionId )player.position_id_sub3;
		SubPosition4 = ( PositionId )player.position_id_sub4;

		Refresh();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     無効な値でセットアップします。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public void SetupToEmpty()
	{
		Player = null;

		// The chained assignment sets all five player-derived slots to None; the in-team slot and
		// InBench keep their values.
		SubPosition4 = SubPosition3 = SubPosition2 = SubPosition1 = MainPosition = PositionId.None;

		Refresh();
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     ポジション情報を設定します。
	/// 	3DButton用
	/// </summary>
	/// <param name="position">
	///     使用する <see cref="PositionId"/> に含まれる値。
	/// </param>
	/// <param name="inBench">
	///     ベンチプレイヤーののスターティング枠に表示予定か
	/// </param>
	/// ----------------------------------------------------------------------------
	public void SetPositionInTeam( PositionId position, bool inBench = false)
	{
		PositionInTeam = position;
		// InBench is one flag for the whole set, and Refresh passes it to every indicator, not
		// only the in-team ones.
		InBench = inBench;

		Refresh();
	}

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     表示を更新します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public void Refresh()
	{
		if ( !m_initialized ) {
			return;
		}

		bool subExists = false;
		var posList = m_positionIds;

		for( int i = 0; i < ( int )PositionIndex.Max; ++i ) {
			foreach ( var indicator in m_cache.GetIndicators( (PositionIndex)i ) ) {
				indicator.Setup( posList[ i ], InBench );
				// A sub-slot counts only if it holds a non-None value and at least one indicator
				// exists for it. For example, SubPosition2 set to a real id with no matching
				// indicator leaves subExists false.
				subExists |= ( PositionIndex.SubPosition1 <= (PositionIndex)i && posList[ i ] != PositionId.None );
			}
		}

		if( m_noSubPositionsObject != null )
		{
			// Shown exactly when no sub-position with an indicator is set.
			m_noSubPositionsObject.SetActive( !subExists );
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     サブポジションが無い時にアクティブにするオブジェクトを設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	[SerializeField]
	[TooltipAttribute("サブポジションが無い時にアクティブにするオブジェクトを指定します。")]
	private GameObject m_noSubPositionsObject = null;


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     キャッシュを行うためのクラスです。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private class Cache
	{
		/// ----------------------------------------------------------------------------
		/// <summary>
		///     ポジションを管理している親オブジェクトを取得します。
		/// </summary>
		/// ----------------------------------------------------------------------------
		public PlayerPositionSet PositionSet { get; private set; }


		/// <summary>
		/// One array per PositionIndex slot, null until that slot is first requested.
		/// </summary>
		private PlayerPositionIndicator[][] m_positions;


		/// ----------------------------------------------------------------------------
		/// <summary>
		///     <see cref="PlayerPositionSet.Cache"/> クラスの
		///     インスタンスを初期化します。
		/// </summary>
		/// <param name="parent">
		///     親オブジェクトを表す <see cref="PlayerPositionSet"/> クラスのインスタンス。
		/// </param>
		/// ----------------------------------------------------------------------------
		public Cache( PlayerPositionSet parent )
		{
			if ( parent == null ) {
				throw new ArgumentNullException( "parent" );
			}

			PositionSet = parent;
			m_positions = new PlayerPositionIndicator[ ( int )PositionIndex.Max ][];
		}


		/// ----------------------------------------------------------------------------
		/// <summary>
		///     指定したインデックスに対応する
		///     <see cref="PlayerPositionIndicator"/> クラスのインスタンスの
		///     配列を取得します。
		/// </summary>
		/// <param name="index">
		///     <see cref="PositionIndex"/> に含まれる値。
		/// </param>
		/// <returns>
		///     監視対象のポジションを表す
		///     <see cref="PlayerPositionIndicator"/> クラスのインスタンスの
		///     配列。
		/// </returns>
		/// ----------------------------------------------------------------------------
		public PlayerPositionIndicator[] GetIndicators( PositionIndex index )
		{
			int i = ( int ) index;

			// ToArray never returns null, so an empty result is cached too and each slot is
			// filtered at most once.
			if ( m_positions[ i ] == null ) {
				if( index == PositionIndex.MainPosition )
				{
					m_positions[ i ] = PositionSet.Indicators.ExtractByMainPosition();
				}
				else if( index == PositionIndex.InTeamPosition )
				{
					m_positions[ i ] = PositionSet.Indicators.ExtractByInTeamPosition();
				}
				else if ( PositionIndex.SubPosition1 <= index && index <= PositionIndex.SubPosition4 ) {
					// Converts the slot to the indicator's 0-based sub index: SubPosition3 (4)
					// minus 2 selects indicators whose SubPositionIndex is 2.
					m_positions[ i ] = PositionSet.Indicators.ExtractBySubPosition( i - ( int )PositionIndex.SubPosition1 );
				}
			}

			// Returns null for an index outside the three handled ranges; Refresh only passes 0 to
			// 5, all of which are handled.
			return m_positions[ i ];
		}


		/// ----------------------------------------------------------------------------
		/// <summary>
		///     キャッシュを消去します。
		/// </summary>
		/// ----------------------------------------------------------------------------
		public void Clear()
		{
			// Emptying the slots makes the next GetIndicators filter again, but still from the
			// Indicators array cached on the parent.
			for ( int i = 0; i < m_positions.Length; ++i ) {
				m_positions[ i ] = null;
			}
		}
	}
}
