/*
 * Shows one player position as a UISprite icon. Each icon is tagged with a usage and, for
 * sub-positions, an index that PlayerPositionSet uses to pick which slot feeds it. Setup and the
 * Position, InBench and Icon setters store the value and call Refresh, which enables the sprite
 * and picks its sprite name from the icon style. The InTeam, Usage and SubPositionIndex setters
 * only store the value and leave the sprite as it was.
 */
using UnityEngine;

/// <summary>
///     選手のポジションを表すクラスです。
/// </summary>
[RequireComponent( typeof( UISprite ) )]
public class PlayerPositionIndicator : MonoBehaviour {

	/// <summary>
	///     <see cref="PlayerPositionIndicator.Icon"/> で設定できるアイコンの種類。
	/// </summary>
	public enum IconType
	{
		StandardIcon,	//!< サッカーパークで使われいてるアイコン
		HeadingIcon,	//!< ヘディング対策で選ばれたポジションを表示するやつ
	}


	private UISprite		m_sprite;
	[SerializeField]
	private InTeamPosition	m_inTeam;
	[SerializeField]
	private PositionUsage	m_usage;
	[SerializeField]
	private IconType		m_iconType;
	[SerializeField]
	private int				m_subpositionIndex;


	/// ----------------------------------------------------------------------------
	/// <summary>
	///     アイコンを表示している <see cref="UISprite"/> を取得します。
	/// </summary>
	/// ----------------------------------------------------------------------------
	public UISprite Sprite {
		get {
			// Cached on first use; RequireComponent keeps a UISprite on the object.
			if( m_sprite == null ) {
				this.m_sprite = this.GetComponent<UISprite>();
			}

			return m_sprite;
		}
	}

	/// <summary>
	///     <see cref="InTeamPosition"/> の情報を取得／設定します。
	/// </summary>
	/// <value>選手のポジション情報。</value>
	public InTeamPosition InTeam {
		get { return m_inTeam; }
		set { m_inTeam = value; }
	}
	/// <summary>
	///     <see cref="InTeamPosition"/> の情報を取得／設定します。
	/// </summary>
	/// <value>選手のポジション情報。</value>
	public PositionId Position {
		get { return m_inTeam.Id; }
		set {
			m_inTeam.Id = value;
			Refresh();
		}
	}

	/// <summary>
	///     <see cref="InTeamPosition"/> の情報を取得／設定します。
	/// </summary>
	/// <value>選手のポジション情報。</value>
	public bool InBench {
		get { return m_inTeam.InBench; }
		set {
			m_inTeam.InBench = value;
			Refresh();
		}
	}

	/// <summary>
	///     使用用途を取得／設定します。
	/// </summary>
	/// <value>使用用途。</value>
	public PositionUsage Usage {
		get { return m_usage; }
		set { m_usage = value; }
	}

	/// <summary>
	///     <see cref="IconType"/> を取得／設定します。
	/// </summary>
	public IconType Icon {
		get { return m_iconType; }
		set {
			m_iconType = value;
			Refresh();
		}
	}

	/// <summary>
	///     サブポジションのインデックスを取得／設定します。
	/// </summary>
	public int SubPositionIndex {
		get { return m_subpositionIndex; }
		set { m_subpositionIndex = value; }
	}

	/// <summary>
	///     アイコンのセットアップをします。
	/// </summary>
	/// <param name="position">ポジションID。</param>
	public void Setup( PositionId position, bool inBench = false ) {
		// なぜか UserPlaterPlayer に不正な値が入っている場合があったので
		if( ( int )position < 0 || ( int )PositionId.Max <= ( int )position ) {
			// Ids below 0, or at or above PositionId.Max, become None; for example, -1 hides the
			// icon instead of reaching the icon-name lookup.
			position = PositionId.None;
		}

		m_inTeam.Id = position;
		m_inTeam.InBench = inBench;

		Refresh();
	}

	[ContextMenu( "Refresh" )]
	private void Refresh()
	{
		bool isEnabled = ( Position != PositionId.None );
		if( Usage == PositionUsage.InTeamPosition )
		{
			// In-team indicators also stay visible for a bench player with no position: Position
			// None with InBench true still shows the sprite.
			isEnabled |= InBench;
		}
		Sprite.enabled = isEnabled;

		// アイコンの画像を設定。
		string spriteName = string.Empty;
		switch( Icon )
		{
		case IconType.StandardIcon:
			spriteName = PlayerDataUtility.GetPositionIconName( Position ); ///サッカーパークで使われている
			break;
		case IconType.HeadingIcon:
			// Only the heading style passes InBench to the name lookup; the standard style uses
			// the position alone.
			spriteName = PlayerDataUtility.GetPositionIconName2( Position, InBench ); ///ヘディング対策で選ばれたポジション表示
			break;
		}
		// The sprite name is set even when the sprite is disabled, so it is ready if the sprite is
		// enabled later.
		Sprite.spriteName = spriteName;
	}
}
