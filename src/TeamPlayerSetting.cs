/*
 * Builds and tracks the 3D player models shown on a team formation screen, each paired with a
 * floating status object made from a prefab and, on the user side, a trigger box collider and a
 * user-player-id to player-id mapping. CreatePlayer is a coroutine that waits for model data,
 * picks home or away uniforms through SetHomeAndAway, spawns the model and status object,
 * registers them in per-side dictionaries keyed by user player id, and sets an idle animation from
 * stamina. The other public methods look up, show, hide or destroy those entries, treating the
 * first five lineup members as starters and the rest as bench. Awake creates the dictionaries and
 * OnDestroy, through Reset, destroys every object and sets the dictionaries to null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// チーム編成の選手の表示などの設定
/// </summary>
public class TeamPlayerSetting : MonoBehaviour
{
    #region SerializeField
    // キャラクター親Transform
    [SerializeField]
    private Transform SettingParentTransfrom;

	// 選手のデータをまとめているグループ
	[SerializeField]
	private Transform PlayerDataGroup;
	
	// 選手のデータ
	[SerializeField]
	private GameObject PlayerDataPrefab;

    /// <summary>
    /// 上から順にPG,SG,SF,PF,C, ベンチ1,ベンチ２,ベンチ3,ベンチ4,ベンチ5
    /// </summary>
    [Header("上から順にPG,SG,SF,PF,C, ベンチ1,ベンチ２,ベンチ3,ベンチ4,ベンチ5")]
    [SerializeField]
    [Header("ユーザー側選手の回転角度配列")]
    private Vector3[] UserPlayerRotationArray = new Vector3[] {
        // 上から順にPG,SG,SF,PF,C
		new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),

		// 上から順にベンチ1,ベンチ2,ベンチ3,ベンチ4,ベンチ5
		new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
        new Vector3(16f, -146f, 12f),
    };
    /// <summary>
    /// Returns the serialized array itself rather than a copy, so a caller that writes an element
    /// changes the rotation this component holds; index 0 to 4 are the starting positions in the
    /// header order and 5 to 9 the bench slots.
    /// </summary>
    public Vector3[] UserPlayerRotation
    {
        get { return this.UserPlayerRotationArray; }
    }

    /// <summary>
    /// 上から順にPG,SG,SF,PF,C, ベンチ1,ベンチ２,ベンチ3,ベンチ4,ベンチ5
    /// </summary>
    [Header("上から順にPG,SG,SF,PF,C, ベンチ1,ベンチ２,ベンチ3,ベンチ4,ベンチ5")]
    [SerializeField]
    [Header("対戦相手側選手の回転角度配列")]
    private Vector3[] OpponentPlayerRotationArray = new Vector3[] {

        // 上から順にPG,SG,SF,PF,C
		new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),

        // 上から順にベンチ1,ベンチ2,ベンチ3,ベンチ4,ベンチ5
		new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
        new Vector3(16f, 146f, 12f),
    };
    /// <summary>
    /// Same ten-slot layout as the user array; the defaults mirror the user side's Y angle of -146
    /// with +146.
    /// </summary>
    public Vector3[] OpponentPlayerRotation
    {
        get { return this.OpponentPlayerRotationArray; }
    }

    #endregion


    #region Field

    #region public field

	/// <summary>
	/// Callback signature taken by CreatePlayer; it has no arguments and is run once a model has
	/// been built and registered.
	/// </summary>
	public delegate void ModelCreateEnd();

    #endregion

    #region private field

    // キャラクター作成終了時に呼ばれるデリゲートフィールド
    private ModelCreateEnd CallbackModelCreateEnd;
	
	/// <summary>
	/// ユーザープレイヤーIDとゲームオブジェクトディクショナリ
	/// </summary>
	private Dictionary<int, GameObject> m_playerObjectDictionary;

	/// <summary>
	/// ユーザープレイヤーIDと選手データゲームオブジェクトディクショナリ
	/// </summary>
	private Dictionary<int, GameObject> m_playerDataObjectDictionary;

	/// <summary>
	/// ユーザープレイヤーIDとボックスコライダーディクショナリ
	/// </summary>
	private Dictionary<int, BoxCollider> m_playerBoxColliderDictionary;

	// プレイヤーの user player id と player idを紐づいているディクショナリ
	private Dictionary<int, int> m_playerUserPlayerIdKeyPlayerIdValue;

	// 対戦相手プレイヤーIDとゲームオブジェクトディクショナリ
	private Dictionary<int, GameObject> m_enemyObjectDictionary;

	// 対戦相手プレイヤーIDと選手データゲームオブジェクトディクショナリ
	private Dictionary<int, GameObject> m_enemyDataObjectDictionary;

    // ホームユニフォーム判定（敵）

    private bool mIsOppUniformHome = false;

    // ホームユニフォーム判定（自軍）
    private bool mIsOwnUniformHome = true;

    #endregion

    #endregion


    #region UnityMethod

    /// <summary>
    /// All dictionaries are created here because the other methods use them without null checks;
    /// OnDestroy, through Reset, sets them back to null.
    /// </summary>
    void Awake()
    {
        // 各初期化処理
        m_playerObjectDictionary = new Dictionary<int, GameObject>();
        m_playerDataObjectDictionary = new Dictionary<int, GameObject>();
        m_enemyObjectDictionary = new Dictionary<int, GameObject>();
        m_enemyDataObjectDictionary = new Dictionary<int, GameObject>();
        m_playerBoxColliderDictionary = new Dictionary<int, BoxCollider>();
        m_playerUserPlayerIdKeyPlayerIdValue = new Dictionary<int, int>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    #endregion


    #region public method


	/// <summary>
	/// ユーザー選手のUserPlayerIDが所持しているかどうかを返す
	/// </summary>
	/// <returns>所持している場合はtrue</returns>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	public bool IsUserPlayerIndex( int in_userPlayerId )
	{
		// Membership is judged by the user-player-id to player-id map, which CreatePlayer and
		// CreateEmptyPlayerObject fill only for the user side, so an id registered only on the
		// opponent side gives false.
		return m_playerUserPlayerIdKeyPlayerIdValue.ContainsKey( in_userPlayerId );
	}

	/// <summary>
	/// ユーザー選手のUserPlayerIDのデータを消す
	/// </summary>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	public void RemoveUserPlayerFrontDataIndex( int in_userPlayerId )
	{
		// Negative ids are ignored; only the status object is removed, while the model, its
		// collider entry and the id mapping stay registered.
		if ( in_userPlayerId < 0 )
		{
			return;
		}

		if ( m_playerDataObjectDictionary.ContainsKey( in_userPlayerId ) )
		{
			// The material step runs on the status object before it is queued for destruction.
			DestroyPlayerMaterial( m_playerDataObjectDictionary[in_userPlayerId] );
			Destroy( m_playerDataObjectDictionary[in_userPlayerId] );
			m_playerDataObjectDictionary.Remove( in_userPlayerId );
		}
	}

	/// <summary>
	/// オブジェクトデータを消す
	/// </summary>
	/// <param name="in_key">In user player identifier.</param>
	public void RemoveObjData( int in_key )
	{
		// Clears every user-side entry for the key; absent keys are skipped, so a second call for
		// the same key has no further effect.
		if ( m_playerUserPlayerIdKeyPlayerIdValue.ContainsKey( in_key ) )
		{
			m_playerUserPlayerIdKeyPlayerIdValue.Remove( in_key );
		}
		
		if ( m_playerObjectDictionary.ContainsKey( in_key ) )
		{
			// The model's skinned-mesh materials are processed before Destroy, which Unity carries
			// out at the end of the frame.
			DestroyPlayerMaterial( m_playerObjectDictionary[in_key] );
			Destroy( m_playerObjectDictionary[in_key] );
			m_playerObjectDictionary.Remove( in_key );
		}
		
		if ( m_playerDataObjectDictionary.ContainsKey( in_key ) )
		{
			// Unlike the model, the status object is destroyed without the material step.
			Destroy( m_playerDataObjectDictionary[in_key] );
			m_playerDataObjectDictionary.Remove( in_key );
		}
		
		if ( m_playerBoxColliderDictionary.ContainsKey( in_key ) )
		{
			// The collider is a component on the model, so destroying the model removes it; only
			// the dictionary entry needs dropping.
			m_playerBoxColliderDictionary.Remove( in_key );
		}
		
		if ( m_playerUserPlayerIdKeyPlayerIdValue.ContainsKey( in_key ) )
		{
			m_playerUserPlayerIdKeyPlayerIdValue.Remove( in_key );
		}
	}

	/// <summary>
	/// ユーザープレイヤーIndexのデータを削除
	/// </summary>
	/// <param name="in_userPlayerId">削除するユーザー選手のID</param>
	public void RemoveUserPlayerIndex( int in_userPlayerId )
	{
		// Dictionary.Remove returns false for a missing key instead of throwing, so the mapping
		// can be dropped without a ContainsKey check.
		m_playerUserPlayerIdKeyPlayerIdValue.Remove( in_userPlayerId );

		// The remaining steps match RemoveObjData: model with material step, status object, then
		// collider entry.
		if ( m_playerObjectDictionary.ContainsKey( in_userPlayerId ) )
		{
			DestroyPlayerMaterial( m_playerObjectDictionary[in_userPlayerId] );
			Destroy( m_playerObjectDictionary[in_userPlayerId] );
			m_playerObjectDictionary.Remove( in_userPlayerId );
		}
		
		if ( m_playerDataObjectDictionary.ContainsKey( in_userPlayerId ) )
		{
			Destroy( m_playerDataObjectDictionary[in_userPlayerId] );
			m_playerDataObjectDictionary.Remove( in_userPlayerId );
		}
		
		if ( m_playerBoxColliderDictionary.ContainsKey( in_userPlayerId ) )
		{
			m_playerBoxColliderDictionary.Remove( in_userPlayerId );
		}
		
		if ( m_playerUserPlayerIdKeyPlayerIdValue.ContainsKey( in_userPlayerId ) )
		{
			m_playerUserPlayerIdKeyPlayerIdValue.Remove( in_userPlayerId );
		}
	}
	
	/// <summary>
	/// ユーザー側または対戦相手側の選手データを取得
	/// </summary>
	/// <returns>The data object.</returns>
	/// <param name="in_isPlayer">ユーザー側の場合はtrue</param>
	/// <param name="in_index">In index.</param>
	public GameObject GetDataObj( bool in_isPlayer, int in_index )
	{
		// in_index is a user player id key, not a lineup position; a missing key on either side
		// yields null.
		if ( in_isPlayer )
		{
			if ( m_playerDataObjectDictionary.ContainsKey( in_index ) )
			{
				return m_playerDataObjectDictionary[in_index];
			}
		}
		else
		{
			if ( m_enemyDataObjectDictionary.ContainsKey( in_index ) )
			{
				return m_enemyDataObjectDictionary[in_index];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 選手のGameObject取得
	/// </summary>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	/// <param name="in_isUser">If set to <c>true</c> in_ is user.</param>
	public GameObject GetModel( int in_userPlayerId, bool in_isUser = true )
	{
		// Looks up the user or opponent model by user player id and returns null when absent,
		// which the animation methods check before use.
		if ( in_isUser )
		{
			if ( m_playerObjectDictionary.ContainsKey( in_userPlayerId ) )
			{
				return m_playerObjectDictionary[in_userPlayerId];
			}
		}
		else
		{
			if ( m_enemyObjectDictionary.ContainsKey( in_userPlayerId ) )
			{
				return m_enemyObjectDictionary[in_userPlayerId];
			}
		}
		
		return null;
	}

	/// <summary>
	/// ユーザー側の選手のアクティブ状態を個別操作
	/// </summary>
	/// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	public void UserPlayerModdelAcitveControlOnec(bool in_isActive, int in_userPlayerId)
	{
        // Only the model dictionary is checked for the key; the status object and collider are
        // then read by indexer, so the id must also be in those dictionaries, as it is after
        // CreatePlayer or CreateEmptyPlayerObject, or KeyNotFoundException is thrown.
        if (this.m_playerObjectDictionary.Count != 0)
        {
            if (this.m_playerObjectDictionary.ContainsKey(in_userPlayerId))
            {
                m_playerObjectDictionary[in_userPlayerId].SetActive(in_isActive);
                m_playerDataObjectDictionary[in_userPlayerId].SetActive(in_isActive);
                // The collider follows the same flag, so a hidden player cannot be hit by raycasts
                // or triggers through this collider.
                m_playerBoxColliderDictionary[in_userPlayerId].enabled = in_isActive;
               
            }
        }
	}

	/// <summary>
	/// UserPlayerCollider有効、無効
	/// </summary>
	/// <param name="in_isEnable">If set to <c>true</c> in_is enable.</param>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	public void UserPlayerColliderEnableOnec(bool in_isEnable, int in_userPlayerId)
	{

		if( m_playerBoxColliderDictionary.Count != 0 )
		{
			if( m_playerBoxColliderDictionary.ContainsKey( in_userPlayerId ) )
			{
				// Toggles only the collider, leaving the model and status object as they are;
				// unknown ids are ignored.
				m_playerBoxColliderDictionary[in_userPlayerId].enabled = in_isEnable;
			}
		}
	}
	
	/// <summary>
	/// ユーザー側の選手のアクティブ状態を一括操作
	/// </summary>
	/// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
	/// <param name="in_isBenthActive">If set to <c>true</c> in_is benth active.</param>
	public void UserPlayerModelActiveControl(bool in_isActive, bool in_isBenthActive = true )
	{
		// memberList is the lineup in position order; indexes 0 to 4 are starters and take
		// in_isActive, the rest are bench and take in_isBenthActive. For example, with members
		// [11, 12, 13, 14, 15, 21], id 13 sits at index 2 and follows in_isActive while 21 at
		// index 5 follows in_isBenthActive.
		int[] memberList = TeamUtility.GetTeamMemberArray( UserTeamCategory.All );
		
		Dictionary<int, GameObject>.KeyCollection key = m_playerObjectDictionary.Keys;
		int[] keyArray = new int[key.Count];
		
		if( m_playerObjectDictionary.Count != 0 )
		{
			// The keys are copied to a fixed array so the second pass can walk them by index.
			key.CopyTo( keyArray,  0 );
			for ( int i = 0; i < memberList.Length; i++ )
			{
                if (m_playerObjectDictionary.ContainsKey(memberList[i]))
                {
                    m_playerObjectDictionary[memberList[i]].SetActive(i < 5 ? in_isActive : in_isBenthActive);

                }
			}

			for ( int i = 0; i < keyArray.Length; i++ )
			{
				// Keys of zero or below are not matched against the lineup and end with the bench
				// flag, overriding whatever the lineup pass set.
				if( keyArray[i] <= 0 )
				{
					if( m_playerObjectDictionary.ContainsKey( keyArray[i] ) )
					{
						m_playerObjectDictionary[keyArray[i]].SetActive( in_isBenthActive );
					}
				}
			}
		}
		
		key = null;
		keyArray = null;
		
		if( m_playerDataObjectDictionary.Count != 0 )
		{
			key = m_playerDataObjectDictionary.Keys;
			keyArray = new int[key.Count];
			
			key.CopyTo( keyArray,  0 );
			for ( int i = 0; i < memberList.Length; i++ )
			{
				if( m_playerDataObjectDictionary.ContainsKey( memberList[i] ) )
				{
					m_playerDataObjectDictionary[memberList[i]].SetActive( i < 5 ? in_isActive : in_isBenthActive );
				}
			}
			
			for ( int i = 0; i < keyArray.Length; i++ )
			{
				// Here every key is handled: zero or below take the bench flag, and a positive key
				// is searched for in memberList.
				if( keyArray[i] <= 0 )
				{
					if( m_playerDataObjectDictionary.ContainsKey( keyArray[i] ) )
					{
						m_playerDataObjectDictionary[keyArray[i]].SetActive( in_isBenthActive );
					}
				}
				else
				{
					// A positive key missing from memberList keeps index -1, which is below 5, so
					// its status object follows in_isActive like a starter.
					int index = -1;
					
					for ( int j = 0; j < memberList.Length; j++ )
					{
						if( memberList[j] == keyArray[i] )
						{
							index = j;
							break;
						}
					}
					
					m_playerDataObjectDictionary[keyArray[i]].SetActive( index < 5 ? in_isActive : in_isBenthActive );
				}
			}
		}
		
		// Colliders get the same two passes as models, so each collider's enabled state matches
		// its model's active state.
		Dictionary<int, BoxCollider>.KeyCollection colKey = m_playerBoxColliderDictionary.Keys;
		keyArray = null;
		
		if( m_playerBoxColliderDictionary.Count != 0 )
		{
			keyArray = new int[colKey.Count];
			
			colKey.CopyTo( keyArray,  0 );
			for ( int i = 0; i < memberList.Length; i++ )
			{
				if( m_playerBoxColliderDictionary.ContainsKey( memberList[i] ) )
				{
					m_playerBoxColliderDictionary[memberList[i]].enabled = i < 5 ? in_isActive : in_isBenthActive;
				}
			}
			
			for ( int i = 0; i < keyArray.Length; i++ )
			{
				if( keyArray[i] <= 0 )
				{
					if( m_playerBoxColliderDictionary.ContainsKey( keyArray[i] ) )
					{
						m_playerBoxColliderDictionary[keyArray[i]].enabled = in_isBenthActive;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// ユーザー側の選手をリセット
	/// </summary>
	/// <param name="in_isDestroy">If set to <c>true</c> in_is destroy.</param>
	public void UserPlayerModelReset( bool in_isDestroy = false )
	{
		// Keys are copied into an array so the loop indexes a fixed snapshot; the dictionary
		// itself is cleared only after every model is queued for destruction.
		Dictionary<int, GameObject>.KeyCollection key = m_playerObjectDictionary.Keys;
		int[] keyArray = new int[key.Count];


        if (this.m_playerObjectDictionary.Count != 0)
        {
            key.CopyTo(keyArray, 0);
            for (int i = 0; i < m_playerObjectDictionary.Count; i++)
            {
                if (m_playerObjectDictionary.ContainsKey(keyArray[i]))
                {
                    DestroyPlayerMaterial(m_playerObjectDictionary[keyArray[i]]);
                    Destroy(m_playerObjectDictionary[keyArray[i]]);
                }
            }
        }
		
		m_playerObjectDictionary.Clear();
		
		// With in_isDestroy set, each dictionary is cleared and then set to null, after which any
		// method that reads it would throw; OnDestroy passes true through Reset.
		if( in_isDestroy )
		{
			m_playerObjectDictionary = null;
		}
		
		// Collider entries need no Destroy call because the colliders live on the models destroyed
		// above.
		m_playerBoxColliderDictionary.Clear();
		
		if( in_isDestroy )
		{
			m_playerBoxColliderDictionary = null;
		}
		
		key = null;
		keyArray = null;

		if( m_playerDataObjectDictionary.Count != 0 )
		{
			key = m_playerDataObjectDictionary.Keys;
			keyArray = new int[key.Count];
			
			key.CopyTo( keyArray,  0 );
			for ( int i = 0; i < m_playerDataObjectDictionary.Count; i++ )
			{
				if( m_playerDataObjectDictionary.ContainsKey( keyArray[i] ) )
				{
					// Status objects are destroyed without the material step used on models.
					Destroy( m_playerDataObjectDictionary[keyArray[i]] );
				}
			}
		}
		
		m_playerDataObjectDictionary.Clear();
		
		if( in_isDestroy )
		{
			m_playerDataObjectDictionary = null;
		}
		
		// The id mapping is cleared too, so IsUserPlayerIndex returns false for every id
		// afterwards.
		m_playerUserPlayerIdKeyPlayerIdValue.Clear();

		if( in_isDestroy )
		{
			m_playerUserPlayerIdKeyPlayerIdValue = null;
		}
	}

	/// <summary>
	/// 対戦相手側の選手にタグを設定
	/// </summary>
	public void PartnerModelTagSet()
	{
		// Retags every opponent model with OpponentPlayer, replacing the TeamScenePlayer tag
		// CreatePlayer gives it; an empty dictionary leaves nothing to do.
		Dictionary<int, GameObject>.KeyCollection keyColl = m_enemyObjectDictionary.Keys;
		int[] keyArray = new int[keyColl.Count];
		
		if( m_enemyObjectDictionary.Count != 0 )
		{
			keyColl = m_enemyObjectDictionary.Keys;
			keyArray = new int[keyColl.Count];
			
			keyColl.CopyTo( keyArray, 0 );
			
			for( int i = 0; i < m_enemyObjectDictionary.Count; ++i )
			{
				if ( m_enemyObjectDictionary.ContainsKey( keyArray[i] ) )
				{
					m_enemyObjectDictionary[keyArray[i]].tag  = "OpponentPlayer";
				}
			}
		}
	}

	/// <summary>
	/// 対戦相手側の選手のアクティブ状態を一括操作
	/// </summary>
	/// <param name="in_isActive">If set to <c>true</c> in_is active.</param>
	/// <param name="in_isBenthActive">If set to <c>true</c> in_is benth active.</param>
	public void PartnerPlayerModelActiveControl( bool in_isActive, bool in_isBenthActive = true )
	{
		// The opponent lineup comes from the partner team data, in the same starter-then-bench
		// order used on the user side.
		int[] memberList = TeamUtility.GetTeamMemberArray(TeamUtility._PartnerTeamData, UserTeamCategory.All );
		
		Dictionary<int, GameObject>.KeyCollection key = m_enemyObjectDictionary.Keys;
		int[] keyArray = new int[key.Count];
		
		if( m_enemyObjectDictionary.Count != 0 )
		{
			key = m_enemyObjectDictionary.Keys;
			keyArray = new int[key.Count];
			key.CopyTo( keyArray,  0 );
			
			// The loop count is the number of opponent models and i must also stay inside
			// memberList, so only the first Count lineup entries are examined; with 3 models and
			// 10 members, only members 0 to 2 are checked.
			for ( int i = 0; i < m_enemyObjectDictionary.Count; i++ )
			{
				if( i < memberList.Length && m_enemyObjectDictionary.ContainsKey( memberList[i] ) )
				{
					m_enemyObjectDictionary[memberList[i]].SetActive( i < 5 ? in_isActive : in_isBenthActive );
				}
			}
		}
		
		key = null;
		keyArray = null;
		
		if( m_enemyDataObjectDictionary.Count != 0 )
		{
			key = m_enemyDataObjectDictionary.Keys;
			keyArray = new int[key.Count];
			
			key.CopyTo( keyArray,  0 );
			
			for ( int i = 0; i < keyArray.Length; i++ )
			{
				// On this side only negative keys take the bench flag; key 0 goes through the
				// lineup search like any other id.
				if( keyArray[i] < 0 )
				{
					if( m_enemyDataObjectDictionary.ContainsKey( keyArray[i] ) )
					{
						m_enemyDataObjectDictionary[keyArray[i]].SetActive( in_isBenthActive );
					}
				}
				else
				{
					// A key missing from memberList keeps index -1 and, being below 5, follows
					// in_isActive.
					int index = -1;
					
					for ( int j = 0; j < memberList.Length; j++ )
					{
						if( memberList[j] == keyArray[i] )
						{
							index = j;
							break;
						}
					}
					
					m_enemyDataObjectDictionary[keyArray[i]].SetActive( index < 5 ? in_isActive : in_isBenthActive );
				}
				
			}
		}
	}
	
	/// <summary>
	/// 対戦相手側の選手を初期化
	/// </summary>
	/// <param name="in_isDestroy">If set to <c>true</c> in_is destroy.</param>
	public void PartnerPlayerModelReset( bool in_isDestroy = false )
	{
		// Mirrors UserPlayerModelReset for the opponent side, which has no collider or id-mapping
		// dictionaries to clear.
		Dictionary<int, GameObject>.KeyCollection key = m_enemyObjectDictionary.Keys;
		int[] keyArray = new int[key.Count];
		
		if( m_enemyObjectDictionary.Count != 0 )
		{
			keyArray = new int[key.Count];
			key.CopyTo( keyArray,  0 );
			for ( int i = 0; i < m_enemyObjectDictionary.Count; i++ )
			{
				if( m_enemyObjectDictionary.ContainsKey( keyArray[i] ) )
				{
					DestroyPlayerMaterial( m_enemyObjectDictionary[keyArray[i]] );
					Destroy( m_enemyObjectDictionary[keyArray[i]] );
				}
			}
		}
		
		m_enemyObjectDictionary.Clear();
		
		// Once null, later opponent calls such as GetModel with in_isUser false would throw;
		// OnDestroy passes true through Reset.
		if( in_isDestroy )
		{
			m_enemyObjectDictionary = null;
		}
		
		key = null;
		keyArray = null;
		
		if( m_enemyDataObjectDictionary.Count != 0 )
		{
			key = m_enemyDataObjectDictionary.Keys;
			keyArray = new int[key.Count];
			
			key.CopyTo( keyArray,  0 );
			for ( int i = 0; i < m_enemyDataObjectDictionary.Count; i++ )
			{
				if( m_enemyDataObjectDictionary.ContainsKey( keyArray[i] ) )
				{
					Destroy( m_enemyDataObjectDictionary[keyArray[i]] );
				}
			}
		}
		
		m_enemyDataObjectDictionary.Clear();
		
		if( in_isDestroy )
		{
			m_enemyDataObjectDictionary = null;
		}
	}
	
	/// <summary>
	/// 選手をリセット
	/// </summary>
	/// <param name="in_isDestroy">If set to <c>true</c> in_is destroy.</param>
	public void Reset( bool in_isDestroy = false, bool in_isUserOnly = true )
	{
		// The user side is always reset; the opponent side only when in_isUserOnly is false, which
		// OnDestroy passes.
		UserPlayerModelReset( in_isDestroy );
		
		if( false == in_isUserOnly )
		{
			PartnerPlayerModelReset( in_isDestroy );
		}
	}
	
	/// <summary>
	/// プレイヤーモデルのメモリ解放
	/// </summary>
	/// <param name="in_obj">In object.</param>
	private void DestroyPlayerMaterial( GameObject in_obj )
	{
		// Null input returns at once; otherwise only the first SkinnedMeshRenderer found on the
		// object or its children is examined.
		if( in_obj == null )
		{
			return;
		}

		SkinnedMeshRenderer renderer; 
		renderer = in_obj.GetComponentInChildren<SkinnedMeshRenderer>();
		
		if ( renderer != null )
		{
			for ( int i = 0; i < renderer.materials.Length; i++ )
			{
				// IndexOf greater than zero means the marker text appears after the first
				// character of the material name; a name lacking it or starting with it is left
				// alone.
				if( renderer.materials[i].name.IndexOf( "(Instance)(Instance)" ) > 0 )
				{
					renderer.materials[i] = null;
				}
			}
		}
	}
	
	/// <summary>
	/// 引数のuserPlayerIdキーに紐づく選手のアニメーションをバイタルによるアニメーションへ変更
	/// </summary>
	/// <param name="in_userPlayerId">In user player identifier.</param>
	/// <param name="in_isUser">対戦相手の場合はfalse</param>
	public void AnimationChangeOnec( int in_userPlayerId, bool in_isUser = true )
	{
		// The player data is fetched for the given side and its own user_player_id is used to find
		// the model; a hidden model is activated so the animation can play on it.
		Network.UserPlayerData playerData = TeamUtility.GetUserPlayerData( in_userPlayerId, in_isUser );
		DataBase.TirednessData[] tdData = DataBase.Tiredness.AllDataToArray;
		GameObject model = GetModel( playerData.user_player_id, in_isUser );
		
		if( model != null )
		{
            if (false == model.activeSelf)
            {
                model.SetActive(true);
            }

			// The animation is played on the model's first child, so the generated model must have
			// at least one child.
			Transform child = model.transform.GetChild( 0 );
			// The stamina ratio is scaled to a whole percentage by truncation and capped at 100
			// with no lower bound; a ratio of 0.734 becomes 73 and 1.2 becomes 100.
			int sta = ( int )( TeamUtility.GetStaminaComparatively( playerData ) * 100f );
			sta = ( sta > 100 ) ? 100 : sta;
			
			string anim = string.Empty;
			
			// Rows 0, 2 and 4 of the tiredness table give the bands, so it needs at least five
			// rows. If those rows held 100, 60 and 30, a value of 73 gives idle_04, 45 gives
			// idle_05, and 30 or below gives idle_06, as does any value above row 0's threshold.
			if( tdData[0].stamina >= sta 
            && tdData[2].stamina < sta )
			{
				anim = "idle_04";
			}
			else if( tdData[2].stamina >= sta
            && tdData[4].stamina < sta )
			{
				anim = "idle_05";
			}
			else
			{
				anim = "idle_06";
			}
			
			AnimationControll.ChangeAnim( child.gameObject, anim, float.NegativeInfinity, -1, ANI_PLAY_MODE.PLAY );
		}
	}
	
	/// <summary>
	/// 引数のチームに所属してる選手のアニメーションをバイタルによるアニメーションへ変更
	/// </summary>
	/// <param name="in_team">In team.</param>
	/// <param name="in_isStamen">If set to <c>true</c> in_is stamen.</param>
	/// <param name="in_isUser">対戦相手の場合はfalse</param>
	public void AnimationChangeAll( Network.UserTeamData in_team, bool in_isStamen, bool in_isUser = true )
	{
		Network.UserPlayerData[] playerDataArray = TeamUtility.SearchPlayerId( in_team, false, in_isUser );
		DataBase.TirednessData[] tdData = DataBase.Tiredness.AllDataToArray;
		
		// Index 0 to 4 of the searched array are the starters; with in_isStamen true only those
		// five are updated, otherwise entries from 5 to the end, so the array needs at least five
		// entries when starters are chosen.
		int fromIdx = in_isStamen ? 0 : 5;
		int toIdx = in_isStamen ? 5 : playerDataArray.Length;
		
		for ( int i = fromIdx; i < toIdx; ++i )
		{
			GameObject model = GetModel( playerDataArray[i].user_player_id, in_isUser );
			
			if( model != null )
			{
                if (false == model.activeSelf)
                {
                    model.SetActive(true);
                }

                Transform child = model.transform.GetChild( 0 );
				// Same banding as AnimationChangeOnec: the percentage is capped at 100 and
				// compared with rows 0, 2 and 4 of the tiredness table.
				int sta = ( int )( TeamUtility.GetStaminaComparatively( playerDataArray[i] ) * 100f );
                sta = (sta > 100) ? 100 : sta;
                
                string anim = string.Empty;

                if (tdData[0].stamina >= sta && tdData[2].stamina < sta)
                {
                    anim = "idle_04";
                }
                else if (tdData[2].stamina >= sta && tdData[4].stamina < sta)
                {
                    anim = "idle_05";
                }
                else
                {
                    anim = "idle_06";
                }

                AnimationControll.ChangeAnim( child.gameObject, anim, float.NegativeInfinity, -1, ANI_PLAY_MODE.PLAY );
			}
		}
	}
	
	#endregion
	
	
	#region OnDestroyMethod
	
	/// <summary>
	/// オブジェクト破棄時に呼ばれるメソッド
	/// </summary>
	void OnDestroy()
	{
		// Destroys both sides' models and status objects and nulls every dictionary when this
		// component is destroyed.
		Reset( true, false );
	}
	
	bool IsSpecialQuest()
	{
		// The result depends only on SpecialQuestId: any nonzero value gives true, otherwise
		// false, whatever QuestId holds.
		bool isSpecial = false;
		if (Singleton<GameStateManager>.Instance.QuestId != 0)
		{
			isSpecial = false;
		}
		if (Singleton<GameStateManager>.Instance.SpecialQuestId != 0)
		{
			isSpecial = true;
		}
		return isSpecial;
	}

    protected void SetupUniformHomeAndAway()
    {
        // Default 2 means own side home and opponent away, used when no usable match or quest id
        // is set.
        int homeAndAway = 2;

        switch (TeamUtility._MatchType)
        {
            case global::GameDecisions.StateTypes.MatchType.SpecialMatch: // 特訓試合
                if (Singleton<GameStateManager>.Instance.SpecialMatchId > 0)
                {
                    // Special matches read the uniform flag from the special match table row for
                    // the current id.
                    homeAndAway = DataBase.SpecialMatches.Get(Singleton<GameStateManager>.Instance.SpecialMatchId).uniform_home_and_away_flg;
                }
                break;

            default: // クエスト
                // Other match types are treated as quests: a positive special quest id takes the
                // flag from the special quest table, otherwise a positive quest id takes it from
                // the quest table; a negative special quest id keeps the default.
                if (IsSpecialQuest())
                {
                    if (Singleton<GameStateManager>.Instance.SpecialQuestId > 0)
                    {
                        homeAndAway = DataBase.SpecialQuests.Get(Singleton<GameStateManager>.Instance.SpecialQuestId).uniform_home_and_away_flg;
                    }
                }
                else
                {
                    if (Singleton<GameStateManager>.Instance.QuestId > 0)
                    {
                        homeAndAway = DataBase.Quests.Get(Singleton<GameStateManager>.Instance.QuestId).uniform_home_and_away_flg;
                    }
                }
                break;
        }

        // Flags are read as own v opponent: 1 away v home, 2 home v away, 3 both home, 4 both
        // away; any other value leaves the two fields as they were before this call.
        switch (homeAndAway)
        {
            case 1: // アウェイ v ホーム
                mIsOwnUniformHome = false;
                mIsOppUniformHome = true;
                break;
            case 2: // ホーム v アウェイ
                mIsOwnUniformHome = true;
                mIsOppUniformHome = false;
                break;
            case 3: // ホーム v ホーム
                mIsOwnUniformHome = true;
                mIsOppUniformHome = true;
                break;
            case 4: // アウェイ v アウェイ
                mIsOwnUniformHome = false;
                mIsOppUniformHome = false;
                break;
        }
    }

    public void SetHomeAndAway()
    {
        // 基本形はホームv対戦相手アウェイ
        mIsOwnUniformHome = true;
        mIsOppUniformHome = false;

        // Match types without a case keep the home v away baseline set above; quests and special
        // matches defer to table data.
        switch (TeamUtility._MatchType)
        {
            case global::GameDecisions.StateTypes.MatchType.Championship: // チャンピオンシップは無条件でホームvアウェイ
                break;

            case global::GameDecisions.StateTypes.MatchType.FriendlyMatch: // 親善試合は無条件でアウェイvホーム
                mIsOwnUniformHome = false;
                mIsOppUniformHome = true;
                break;

            case global::GameDecisions.StateTypes.MatchType.Quest:
            case global::GameDecisions.StateTypes.MatchType.SpecialMatch:
                SetupUniformHomeAndAway();
                break;
        }
    }
	
	/// <summary>
	/// 選手作成
	/// </summary>
	/// <returns>The player.</returns>
	/// <param name="in_pos">In position.</param>
	/// <param name="in_rot">In rot.</param>
	/// <param name="in_scale">In scale.</param>
	public IEnumerator CreatePlayer( int in_userPlayerId,
									int in_playerId, 
                                    int in_jerseyNumber,
									int in_uniformNumber,
                                    Vector3 in_pos, 
                                    Vector3 in_rot, 
                                    Vector3 in_scale, 
                                    int in_playerMember = 0,
									ModelCreateEnd in_callBack = null )
	{
		// Must be run through StartCoroutine. in_playerMember 0 means the user side and any other
		// value the opponent side; a key that already has a status object on that side ends the
		// coroutine at once without calling in_callBack.
		int key = in_userPlayerId;
		int _value = in_playerId;
		
		if( in_playerMember == 0 )
		{
			if( m_playerDataObjectDictionary.ContainsKey( key ) )
			{
				yield break;
			}
		}
		else
		{
			if( m_enemyDataObjectDictionary.ContainsKey( key ) )
			{
				yield break;
			}
		}

		// デリゲートフィールドにコールバック引数をセット
		CallbackModelCreateEnd = in_callBack;
		
		Debug.Log("<color=lime>in_playerId = " + in_playerId +" : in_uniformNumber = " + in_uniformNumber + "</color>" );
        // Waits for the model data for this player and uniform to be ready before Generate is
        // called.
        yield return StartCoroutine( CT_ModelManager.Instance.CheckModelData( in_playerId, in_uniformNumber ) );

        GameObject obj = null;
        
        bool isHome          = ( in_playerMember == 0 );
        bool isUniformHome   = true;
        
        // The uniform choice is recomputed for every player from the current match state; the user
        // side then takes the own flag and the opponent side the opponent flag.
        SetHomeAndAway();
        if ( isHome ) {
            isUniformHome = mIsOwnUniformHome;
        }
        else {
            isUniformHome = mIsOppUniformHome;
        }
        
		obj             = CT_ModelManager.Generate( in_playerId, in_uniformNumber, in_jerseyNumber, isUniformHome );

		TeamUtility.ChangeLayersChildlen( obj, "Model" );
		obj.tag         = "TeamScenePlayer";
		// Names follow player_{key}_{member}; user player 1203 on the user side becomes
		// player_1203_0.
		obj.name        = "player_" + key.ToString() + "_" + in_playerMember.ToString();

        // The parent is set before the local position so in_pos is read in the setting parent's
        // space.
        obj.transform.parent             = this.SettingParentTransfrom;
        obj.transform.localPosition      = in_pos;
        
		// The trigger box of 1.75 by 1.75 by 1, centred 0.8 up, is in the model's local space, so
		// the in_scale applied below scales it with the model.
		BoxCollider box         = obj.AddComponent<BoxCollider>();
        box.size                = new Vector3( 1.75f, 1.75f, 1f );
        box.center              = new Vector3( 0f, 0.8f, 0f );
        box.isTrigger			= true;
        
        obj.transform.localEulerAngles   = in_rot;
        obj.transform.localScale         = in_scale;

		GameObject go = Instantiate( this.PlayerDataPrefab ) as GameObject;
		go.name       = "state_" + key.ToString();
		
		go.transform.parent         = this.PlayerDataGroup;
		// The status object sits 45 units above the model's local position, the same offset
		// SetStateObjectPosition applies.
		go.transform.localPosition  = new Vector3( obj.transform.localPosition.x, obj.transform.localPosition.y + 45.0f, obj.transform.localPosition.z );
		go.transform.localScale     = new Vector3( 1f, 1f, 1f );
       
 
		
		AnimationChangeOnec( key, ( in_playerMember == 0 ) );
		// While the tutorial is unfinished and the current quarter number is 0, the status object
		// starts hidden.
		if ( Singleton<GameStateManager>.Instance.IsFinishTutorial == false
				&& Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0 ) {
			go.SetActive( false );
		}
		
		// Registration uses Dictionary.Add, which throws on a duplicate key; the guard at the top
		// checks only the status dictionary, so the others must not already hold the key. The
		// opponent side stores no collider or id mapping.
		if( in_playerMember == 0 )
		{
			m_playerDataObjectDictionary.Add( key, go );
			m_playerBoxColliderDictionary.Add( key, box );
			m_playerUserPlayerIdKeyPlayerIdValue.Add( key, _value );
			m_playerObjectDictionary.Add( key, obj );
		}
		else
		{
			m_enemyDataObjectDictionary.Add( key, go );
			m_enemyObjectDictionary.Add( key, obj );
		}
		
		// アニメーションチェンジ
		AnimationChangeOnec( in_userPlayerId, ( in_playerMember == 0 ) );

		// 正常に処理が完了したのでコールバック実行
		if( in_callBack != null )
		{
			// Reached only after both objects are registered and the animation set, so the
			// callback can find them through GetModel and GetDataObj.
			in_callBack();
		}
	}
	
	/// <summary>
	/// 選手に相当するUIを作成（空白）
	/// </summary>
	/// <param name="in_key">In key.</param>
	/// <param name="in_value">In value.</param>
	/// <param name="in_pos">In position.</param>
	public void CreateEmptyPlayerObject( int in_key, int in_value, Vector3 in_pos)
	{
		// Builds a user-side placeholder with no model: an empty object with a larger trigger box
		// and a status object, registered in all four user dictionaries under in_key with in_value
		// as the mapped player id; an existing status entry for the key makes it return.
		if( m_playerDataObjectDictionary.ContainsKey( in_key ) )
		{
			return;
		}
		
		GameObject obj = new GameObject("Empty_"+in_key);

		obj.tag         = "TeamScenePlayer";
		TeamUtility.ChangeLayersChildlen( obj, "Model" );
		obj.transform.parent             = SettingParentTransfrom;
		obj.transform.localPosition      = in_pos;

		BoxCollider box         = obj.AddComponent<BoxCollider>();
		box.size                = new Vector3( 100f, 100f, 50f );
		box.center              = new Vector3( -15f, 50f, 0f );
		box.isTrigger           = true;

		obj.transform.localScale         = new Vector3( 1f, 1f, 1f );

		GameObject go = Instantiate( this.PlayerDataPrefab ) as GameObject;
		go.name       = "state_" + in_key.ToString();

		go.transform.parent         = this.PlayerDataGroup;
		// The placeholder's status object sits 30 units up, unlike the 45-unit offset used for
		// real models and by SetStateObjectPosition.
		go.transform.localPosition  = new Vector3( obj.transform.localPosition.x, obj.transform.localPosition.y + 30.0f, obj.transform.localPosition.z );
		go.transform.localScale     = new Vector3( 1f, 1f, 1f );

		m_playerDataObjectDictionary.Add( in_key, go );
		m_playerBoxColliderDictionary.Add( in_key, box );
		m_playerObjectDictionary.Add( in_key, obj );
		m_playerUserPlayerIdKeyPlayerIdValue.Add( in_key, in_value );
	}
	
	/// <summary>
	/// ステータスウィンドウの位置を変更
	/// </summary>
	public void SetStateObjectPosition( int in_key, Vector3 in_pos )
	{
		// 選手
		if ( m_playerDataObjectDictionary.ContainsKey( in_key ) )
		{
			// Only the user side is moved; in_pos is taken as the model position and the status
			// object goes 45 units above it, matching CreatePlayer.
			m_playerDataObjectDictionary[in_key].transform.localPosition = new Vector3( in_pos.x, in_pos.y + 45.0f, in_pos.z );
		}
	}
	
	#endregion
}
