/*
 * Slides a PlayerDetail view in over a UIPanel and back out, keeping the two moving in step and
 * raising events around each transition. Open is accepted only while closed and not animating, and
 * Close only while open and not animating. IsAnimating is set before the work starts, so
 * overlapping calls are refused. Opening loads the detail in a coroutine run on the panel, because
 * this class is not a MonoBehaviour, then slides the panel left and the detail in from the right
 * while fading the background accent. Closing reverses the slide and fade, resets the detail and
 * raises Closed when the detail's tween ends; events fire as Opening then Opened, and Closing then
 * Closed.
 */
using System.Collections;
using Network;
using UnityEngine;

/// --------------------------------------------------------------------------------
/// <summary>
///     選手詳細をコントロールするクラスです。</summary>
/// --------------------------------------------------------------------------------
[System.Serializable]
public class PlayerDetailController {

	public event OpeningDelegate Opening;
	public event OpenedDelegate Opened;
	public event ClosingDelegate Closing;
	public event ClosedDelegate Closed;

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     デフォルトの開閉アニメーションにかける時間です。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private const float DefaultAnimationDuration = 0.5f;


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細の開閉アニメーションにかける時間を秒単位で取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	[SerializeField]
	[TooltipAttribute("開閉アニメーションにかける時間（秒単位）")]
	private float m_animationDuration = DefaultAnimationDuration;


	private PlayerDetail	m_playerDetail;
	private SceneBackground	m_background	= null;
	/// <summary>
	/// Holds the accent sprite's alpha taken when opening, so closing can fade back up to it; it is
	/// set to 0 once the closing fade ends.
	/// </summary>
	private float			m_accentAlpha	= 0;



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     <see cref="PlayerDetailController"/> クラスの
	///     インスタンスを初期化します。
	/// </summary>
	/// <param name="parentPanel">
	///     内部で使用する <see cref="UIPanel"/> 。
	/// </param>
	/// ----------------------------------------------------------------------------
	public PlayerDetailController( UIPanel parentPanel )
	{
		Panel = parentPanel;
		IsOpened = false;
		
		// Searched under the panel's parent, so the detail is found in the parent's subtree rather
		// than only inside the panel.
		m_playerDetail = Utility.GetComponentInChildren<PlayerDetail>( Panel.transform.parent, true );

		if ( m_playerDetail == null ) {
			Debug.LogWarning( "<color=yellow>PlayerDetail not found.</color>" );
			// With no detail found the controller stays usable but inert: Open and Close return
			// false from their first check.
			return;
		}
		// Puts the found detail into its reset state before first use.
		m_playerDetail.Reset();
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開いているかを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool IsOpened { get; private set; }


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     開閉アニメーション中であるかどうかを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool IsAnimating { get; private set; }


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     使用している <see cref="UIPanel"/> を取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public UIPanel Panel { get; private set; }


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     シーンの背景オブジェクトを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public SceneBackground Backgronud {
		get {
			// Looked up lazily. A null result is not cached, so the search repeats on every access
			// until a SceneBackground is found.
			if ( m_background == null ) {
				m_background = Panel.transform.parent.GetComponentInChildren<SceneBackground>();
			}

			return m_background;
		}
	}
	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細オブジェクトを取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	private PlayerDetail PlayerDetail {
		get { return m_playerDetail; }
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細の開閉アニメーションにかける時間を秒単位で取得／設定します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public float AnimationDuration {
		// Serialized with a 0.5 second default; both directions of the slide and the accent fade
		// use this one value.
		get { return m_animationDuration; }
		set {
			m_animationDuration = value;
		}
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Opening イベントを発生させます。
	/// </summary>
	/// <remarks>
	///     継承先で Opening イベントを発生させるには、このメソッドを呼び出します。
	/// </remarks>
	/// ----------------------------------------------------------------------------
	protected virtual void OnOpening( UserPlayerData userPlayer )
	{
		// Raised before loading starts, while IsOpened is still false; subscribers get the player
		// about to be shown.
		if ( Opening != null ) {
			Opening( this, userPlayer );
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Opened イベントを発生させます。
	/// </summary>
	/// <remarks>
	///     継承先で Opened イベントを発生させるには、このメソッドを呼び出します。
	/// </remarks>
	/// ----------------------------------------------------------------------------
	protected virtual void OnOpened( UserPlayerData userPlayer )
	{
		if ( Opened != null ) {
			Opened( this, userPlayer );
		}	
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Closing イベントを発生させます。
	/// </summary>
	/// <remarks>
	///     継承先で Closing イベントを発生させるには、このメソッドを呼び出します。
	/// </remarks>
	/// ----------------------------------------------------------------------------
	protected virtual void OnClosing()
	{
		if ( Closing != null ) {
			Closing( this );
		}
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     Closed イベントを発生させます。
	/// </summary>
	/// <remarks>
	///     継承先で Closed イベントを発生させるには、このメソッドを呼び出します。
	/// </remarks>
	/// ----------------------------------------------------------------------------
	protected virtual void OnClosed()
	{
		if ( Closed != null ) {
			Closed( this );
		}
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開きます。
	/// </summary>
	/// <param name="userPlayer">
	///     詳細を表示する <see cref="UserPlayerData"/> クラスのインスタンス。
	/// </param>
	/// ----------------------------------------------------------------------------
	[System.Obsolete( "use Open(UserPlayerData,int) instead" )]
	public bool Open( UserPlayerData userPlayer ) {

		if ( PlayerDetail == null ) {
			return false;
		}

		// Refuses while already open or mid-transition, returning false so callers can tell
		// nothing started.
		if ( IsOpened || IsAnimating ) {
			return false;
		}

		OnOpening( userPlayer );

		PlayerDetail.NewIconActive = false;
		// Set before the coroutine starts so a second Open in the same frame fails the check
		// above.
		IsAnimating = true;
		// The lambda runs after the slide time has elapsed; it sets IsOpened before clearing
		// IsAnimating, then raises Opened.
		Panel.StartCoroutine( OpenCoroutine( userPlayer, () => {
			IsOpened = true;
			IsAnimating = false;
			OnOpened( userPlayer );
		} ) );

		return true;

	}

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開きます。
	/// </summary>
	/// <param name="userPlayer">
	///     詳細を表示する <see cref="UserPlayerData"/> クラスのインスタンス。
	/// </param>
	/// ----------------------------------------------------------------------------
	public bool Open( UserPlayerData userPlayer, int uniformTeamId ) {

		if ( PlayerDetail == null ) {
			return false;
		}

		if ( IsOpened || IsAnimating ) {
			return false;
		}

		OnOpening( userPlayer );

		PlayerDetail.NewIconActive = false;
		IsAnimating = true;
		// Same flow as the other overload, but the uniform team id is forwarded so the detail can
		// compare it with the player's original team.
		Panel.StartCoroutine( OpenCoroutine( userPlayer, uniformTeamId, () => {
			IsOpened = true;
			IsAnimating = false;
			OnOpened( userPlayer );
		} ) );

		return true;

	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を閉じます。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public bool Close()
	{
		if ( PlayerDetail == null ) {
			return false;
		}

		// Close needs an opened, idle controller; calling it while the open animation runs returns
		// false.
		if ( !IsOpened || IsAnimating ) {
			return false;
		}
		
		OnClosing();

		IsAnimating = true;
		// Completion is driven by the detail's slide-out tween; only then is the detail reset, the
		// flags cleared and Closed raised.
		this.RunDisappearAnimation( m_animationDuration, () => {
			this.PlayerDetail.Reset();
			this.IsOpened = false;
			this.IsAnimating = false;
			OnClosed();
		} );

		return true;
	}



	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開くためのアニメーションをコルーチンで行います。
	/// </summary>
	/// <param name="userPlayer">
	///     詳細を表示する <see cref="UserPlayerData"/> クラスのインスタンス。
	/// </param>
	/// <param name="callback">
	///     アニメーションが完了した時に呼ばれるコールバック関数。
	///     不要な場合は <c>null</c> を指定してください。
	/// </param>
	/// ----------------------------------------------------------------------------
	[System.Obsolete( "use OpenCoroutine(UserPlayerData,int,System.Action) instead" )]
	private IEnumerator OpenCoroutine( UserPlayerData userPlayer, System.Action callback )
	{
		// Shows the loading indicator while Init runs and removes it before the slide starts.
		LoadingManager.Instance.ShortLoadingDraw( true );
		PlayerDetail.gameObject.SetActive( true );
		// Yielding on the nested coroutine waits for PlayerDetail.Init to finish, so the slide
		// never starts on a half-built detail. This overload passes true, true and 0 as the
		// trailing arguments.
		yield return Panel.StartCoroutine(
			PlayerDetail.Init(
				(int) Panel.width,
				DataBase.Players.Get( userPlayer.player_id ),
				userPlayer,
				true,
				true,
				0)
			);
		LoadingManager.Instance.DestroyObj();

		RunAppearAnimation( AnimationDuration );

		// The callback is timed by waiting the same duration as the tweens, not by a tween
		// completion callback.
		yield return new WaitForSeconds( AnimationDuration );

		if ( callback != null ) {
			callback();
		}

	}

	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開くためのアニメーションをコルーチンで行います。
	/// </summary>
	/// <param name="userPlayer">
	///     詳細を表示する <see cref="UserPlayerData"/> クラスのインスタンス。
	/// </param>
	/// <param name="callback">
	///     アニメーションが完了した時に呼ばれるコールバック関数。
	///     不要な場合は <c>null</c> を指定してください。
	/// </param>
	/// ----------------------------------------------------------------------------
	private IEnumerator OpenCoroutine( UserPlayerData userPlayer, int uniformTeamId, System.Action callback )
	{
		LoadingManager.Instance.ShortLoadingDraw( true );
		PlayerDetail.gameObject.SetActive( true );

		var player = DataBase.Players.Get( userPlayer.player_id );
		// True only when the master player exists and its original team equals uniformTeamId. For
		// example, original_team_id 5 with uniformTeamId 5 gives true, while uniformTeamId 3 or a
		// missing player gives false.
		bool isOriginalTeam = player != null && player.original_team_id == uniformTeamId;

		yield return Panel.StartCoroutine(
			PlayerDetail.Init(
				(int) Panel.width,
				player,
				userPlayer,
				isOriginalTeam,
				true,
				uniformTeamId)
			);
		LoadingManager.Instance.DestroyObj();

		// Starts the slide and returns at once; the wait below holds the callback until the slide
		// time has passed.
		RunAppearAnimation( AnimationDuration );

		yield return new WaitForSeconds( AnimationDuration );

		if ( callback != null ) {
			callback();
		}

	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を開くためのアニメーションを実行します。
	/// </summary>
	/// <param name="duration">
	///     アニメーションにかける時間（秒単位）。
	/// </param>
	/// ----------------------------------------------------------------------------
	private void RunAppearAnimation( float duration ) {

		if ( PlayerDetail == null ) {
			return;
		}

		// Panel width is read at animation time. For example, a width of 720 moves the panel from
		// x 0 to -720 and the detail from x 720 to 0.
		float panelWidth = Panel.width;

		SceneBackground background = Backgronud;
		if ( background != null ) {
			var accent = background.AccentSprite;
			// The alpha is saved before the fade even though the fade itself starts from 1;
			// closing restores this saved value.
			m_accentAlpha = accent.alpha;

			background.AccentSprite.FadeTo( 1, 0, m_animationDuration, UITweener.Method.Linear, () => {
				// The accent is deactivated once faded out; closing reactivates it before fading
				// it back.
				accent.gameObject.SetActive( false );
			} );
		}

		Panel.MoveTo( Vector3.zero, Vector3.left * panelWidth, m_animationDuration, UITweener.Method.EaseOut, () => {
		} );

		// Only x changes during the slide; the detail keeps its current local y.
		float playerDetailY = PlayerDetail.transform.localPosition.y;
		Vector3 from = new Vector3( panelWidth,  playerDetailY, 0 );
		Vector3 to = new Vector3( 0, playerDetailY, 0 );
		// Activated here as well as in OpenCoroutine so the tween runs on an active object.
		PlayerDetail.gameObject.SetActive( true );
		PlayerDetail.MoveTo( from, to, m_animationDuration, UITweener.Method.EaseOut );

	}


		/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠を閉じるためのアニメーションを実行します。
	/// </summary>
	/// <param name="duration">
	///     アニメーションにかける時間（秒単位）。
	/// </param>
	/// <param name="callback">
	///     アニメーションが完了した時に呼ばれるコールバック関数。
	///     不要な場合は <c>null</c> を指定してください。
	/// </param>
	/// ----------------------------------------------------------------------------
	private void RunDisappearAnimation( float duration, System.Action callback = null ) {

		if ( PlayerDetail == null ) {
			return;
		}

		float panelWidth = Panel.width;

		SceneBackground background = Backgronud;
		if ( background != null ) {
			var accent = background.AccentSprite;
			// Reactivated before fading up from 0 to the alpha saved when opening.
			accent.gameObject.SetActive( true );
			background.AccentSprite.FadeTo( 0, m_accentAlpha, m_animationDuration, UITweener.Method.Linear, () => {
				m_accentAlpha = 0;
			} );
		}

		// Reverses the open slide: the panel returns from -width to 0 while the detail moves from
		// 0 to +width.
		Panel.MoveTo( Vector3.left * panelWidth, Vector3.zero, m_animationDuration, UITweener.Method.EaseOut, () => {
		} );

		float playerDetailY = PlayerDetail.transform.localPosition.y;
		Vector3 from = new Vector3( 0, playerDetailY, 0 );
		Vector3 to = new Vector3( panelWidth,  playerDetailY, 0 );
		PlayerDetail.MoveTo( from, to, m_animationDuration, UITweener.Method.EaseOut, () => {
			// The detail is deactivated when its tween ends and before the callback, so Close's
			// Reset runs on an inactive object.
			PlayerDetail.gameObject.SetActive( false );

			if ( callback != null ) {
				callback();
			}
		} );
	}


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠が開かれる時に呼び出されるメソッドの型を表します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public delegate void OpeningDelegate( PlayerDetailController sender, UserPlayerData userPlayer );


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠が開かれた時に呼び出されるメソッドの型を表します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public delegate void OpenedDelegate( PlayerDetailController sender, UserPlayerData userPlayer );


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠が閉じられる時に呼び出されるメソッドの型を表します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public delegate void ClosingDelegate( PlayerDetailController sender );


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     選手詳細枠が閉じられた時に呼び出されるメソッドの型を表します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public delegate void ClosedDelegate( PlayerDetailController sender );

}
