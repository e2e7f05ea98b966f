/*
 * Fills one row of a pooled player list from a Network.UserPlayerData. It shows the name found
 * through the master player's same_player_id, the level, the main-position icon, and a background
 * that alternates by row index. Pressing the row reports its index through callBack. The lifecycle
 * overrides only forward to CListBaseObj, and Update runs the visibility check when moveCheck
 * reports movement.
 */
using RENLEZA;
using UnityEngine;
using DataBase;

/// <summary>
/// リストデータをセットする為にリストアイテムに設定するクラス.
/// </summary>
public class PlayerListInfo : CListBaseObj 
{
	#region ::Public members::
	
	//レベルを表示するためのテキスト
	public UILabel  m_LvLabel;
	
	//コールバックの用意
	//押された時のコールバック設定
	public delegate void ButtonCallBack(int _index);
	
	/// <summary>
	/// If this is left null, presses are ignored.
	/// </summary>
	public ButtonCallBack callBack;

	#endregion
	
	#region ::Private members::
	public UISprite	m_PositionSprite = null;
	public UISprite m_BgSprite;
	#endregion ::Private members::
	
	#region ::Protected members::
	//初期化.
	protected override void init()
	{
		base.init();
	}
	
	#endregion ::Protected members::
	
	#region ::MonoBehaviour members::

	private void Start()
	{
		//初期化.
		init();
	}

	//アップデート.
	private void Update()
	{
		//範囲外制御のチェック.
		if( moveCheck() )
		{
			// The visibility check runs only on frames where moveCheck reports movement.
			checkVisibilty();
		}
	}
	
	
	//範囲外制御のチェック.
	protected override void checkVisibilty()
	{
		base.checkVisibilty();
	}

	//削除.
	protected override void kill()
	{
		base.kill();
	}

	//オブジェクト消滅時処理.
	private void OnDestroy()
	{
		//削除.
		kill();
	}
	#endregion ::MonoBehaviour members::
	
	
	#region ::Public members::
	
	// 可視性(ビジビリティ)チェック
	public override bool verifyVisibility()
	{
		return base.verifyVisibility();
	}
	
	//移動チェック.
	protected override bool moveCheck()
	{
		return base.moveCheck();
	}
	
	//リストデータをセットする
	public override void setUpListData( object in_listOneData ) 
	{
		// Null data leaves the row as it was.
		if( in_listOneData == null)
		{
			return;
		}

		var playerData = in_listOneData as Network.UserPlayerData;

		// Looks up master data by player_id for the name and position.
		var playerBaseData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get( playerData.player_id );

		m_baseLabel.text = DataBase.PlayerNames.ChangeFromSamePlayerId( playerBaseData.same_player_id );
		m_LvLabel.text = "Lv." + playerData.level.ToString();

		m_PositionSprite.spriteName = PlayerDataUtility.GetPositionIconName( playerBaseData.position_id_main );

		//偶数、奇数番号でないほうに色をつける
		if( itemDataIndex % 2 == 0 )    //偶数
		{
			// Even indices get Table_bg01 and odd ones Table_bg02 (rows 0 and 2 use bg01, 1 and 3
			// use bg02). The button's normal sprite is set too, so its normal state shows the same
			// stripe.
			m_BgSprite.spriteName = "Table_bg01";
			( m_BgSprite.gameObject.GetComponent<UIButton>() ).normalSprite = "Table_bg01";
		}
		else
		{
			m_BgSprite.spriteName = "Table_bg02";
			( m_BgSprite.gameObject.GetComponent<UIButton>() ).normalSprite = "Table_bg02";
		}
	}


	//押されたときの処理.
	public void OnListButton() 
	{
		if( callBack != null )
		{
			// Passes the row's itemDataIndex.
			callBack( itemDataIndex );
		}
	}
	
	#endregion ::Public members::
}
