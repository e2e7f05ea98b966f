/*
 * Base for list rows that show one UserPlayerData through the PlayerWindow on the same GameObject.
 * Start, OnDestroy and Update forward to the CListBaseObj init, kill and visibility check, and the
 * visibility check runs only on frames where moveCheck reports true. Subclasses call SetUserPlayer
 * to store the player, fill the window and mark where that player sits in the user's first team.
 */
using UnityEngine;

[RequireComponent( typeof( PlayerWindow ) )]
public abstract class AbstractPlayerListItem : CListBaseObj
{
	/// --------------------------------------------------------------------------------
	/// <summary>
	///     項目のデータとして扱う <see cref="Network.UserPlayerData"/> クラスの
	///     インスタンスを取得します。
	/// </summary>
	/// --------------------------------------------------------------------------------
	public Network.UserPlayerData UserPlayer { get; private set; }

	
	/// --------------------------------------------------------------------------------
	/// <summary>
	///     選手枠を取得します。
	/// </summary>
	/// --------------------------------------------------------------------------------
	public PlayerWindow PlayerWindow
	{
		get
		{
			// Fetched once and cached; RequireComponent keeps a PlayerWindow on this object for
			// the lookup to find.
			if( m_playerWindow == null ){
				m_playerWindow = GetComponent<PlayerWindow>();
			}
			return m_playerWindow;
		}
	}



	/// --------------------------------------------------------------------------------
	/// <summary>
	///     項目の背景を表すスプライトを取得／設定します。
	/// </summary>
	/// --------------------------------------------------------------------------------
	[HeaderAttribute( "★ PlayerListItem Basic" )]
	[TooltipAttribute( "【必須】項目の背景を表すスプライトを指定します。" )]
	[SerializeField]
	private UISprite m_backgroundSprite;



	/// --------------------------------------------------------------------------------
	/// <summary>
	///     このオブジェクトで使用している <see cref="PlayerWindow"/> です。
	/// </summary>
	/// --------------------------------------------------------------------------------
	private PlayerWindow m_playerWindow;



	protected virtual void Start()
	{
		init();		
	}

	protected virtual void OnDestroy()
	{
		kill();
	}

	protected virtual void Update()
	{
		if( moveCheck() ) {
			checkVisibilty();
		}
	}

	protected override void init()
	{
		base.init();
	}

	protected override void kill()
	{
		base.kill();
	}

	protected override void checkVisibilty()
	{
		base.checkVisibilty();
	}



	protected void SetUserPlayer( Network.UserPlayerData userPlayer )
	{
		// Throws before anything is stored, so a null leaves the previous player and window
		// contents in place.
		if( userPlayer == null ) {
			throw new System.ArgumentNullException( "userPlayer" );
		}
		
		UserPlayer = userPlayer;

		this.PlayerWindow.Setup( UserPlayer );

		// 先発背番号の表示
		var myTeam = GameStateManager.Instance.UserTeams.Value[0];
		// Position and bench membership are both checked against UserTeams.Value[0] only, the
		// first of the user's teams.
		PositionId positionInTeam = PlayerDataUtility.GetTeamPosition( UserPlayer, myTeam );
		bool inBench = TeamUtility.IsInTeam( UserPlayer, myTeam, UserTeamCategory.BenchMember );
		this.PlayerWindow.SetInTeamPosition( positionInTeam, inBench );
	}

	public void SetBackgroundAlternately( int listItemIndex )
	{
		// index % 2 + 1 alternates between 1 and 2, formatted to two digits: index 0 gives
		// "Table_bg01" and index 3 gives "Table_bg02". A negative odd index gives -1 + 1 = 0,
		// which is "Table_bg00".
		m_backgroundSprite.spriteName = string.Format( "Table_bg{0:D2}", listItemIndex % 2 + 1 );
	}
}
