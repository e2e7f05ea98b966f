/*
 * Controls the swap-confirmation popup. SetPlayer fills the before and after PopUpMembarItem
 * panels and enables or disables the OK button according to PlayerCheck. Reset hands back the
 * models both panels borrowed. The OK and Cancel buttons are only exposed through properties.
 * While the tutorial is unfinished, Cancel is disabled and the match tutorial is shown before the
 * panels are filled.
 */
using UnityEngine;

// ポップアップ窓を開くクラス(TeamSceneのTestOrderをタッチしたときにのみ表示させる)
public class PopUpGroupAccess : MonoBehaviour 
{
	[Header("変更される選手の表示用")]
    [SerializeField]
	PopUpMembarItem beforeItem;			// 変更前の選手表示用
	public PopUpMembarItem BeforeItem
	{
		get
		{
			return beforeItem;
		}
	}

    [SerializeField]
	[Header("変更する選手の表示用")]
    PopUpMembarItem afterItem;			// 変更後の選手表示用
	public PopUpMembarItem AfterItem
	{
		get
		{
			return afterItem;
		}
	}

	[Header("OKボタン用")]
    [SerializeField]
	UIButton ButtonOk;					// Okボタン
	public UIButton Ok_Button
	{
		get
		{
			return ButtonOk;
		}
	}

    [SerializeField]
	[Header("Cancelボタン用")]
    UIButton ButtonCancel;				// Cancelボタン
	public UIButton Cancel_Button
	{
		get
		{
			return ButtonCancel;
		}
	}

	// スタート時は何もしていない
    void Start()
    {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
        
	}

	// 表示か非表示かを判断
	public bool IsCheckActive()
	{
		return gameObject.activeSelf;
	}

	// 非表示にする際リセットをかけて初期化
	public void Reset()
	{
		beforeItem.Reset();
		afterItem.Reset();
	}

    // 入れ替え元の選手データのセット
	private void SetBeforePlayer( int in_userPlayerId, GameObject io_PlayerObject, bool in_isNull )
    {
		if( beforeItem != null && beforeItem.gameObject.activeSelf == false )
		{
        	beforeItem.gameObject.SetActive( true );
		}
        beforeItem.SetupData( in_userPlayerId ,io_PlayerObject, true, in_isNull );
    }

    // 入れ替え先の選手データのセット
	private void SetAfterPlayer( int in_userPlayerId, GameObject io_PlayerObject )
    {
		if( afterItem.gameObject.activeSelf == false )
		{
        	afterItem.gameObject.SetActive( true );
		}
        afterItem.SetupData( in_userPlayerId, io_PlayerObject ,false, false );
    }

    // 呼び出し用
	public void SetPlayer( int in_beforeUserPlayerId, GameObject io_beforePlayerObj,
	                             int in_afterUserPlayerId, GameObject io_afterPlayerObj )
	{
	    if( Singleton<GameStateManager>.Instance.IsFinishTutorial == false )
	    {
	        ButtonCancel.isEnabled = false;
	        Singleton<TutorialManager>.Instance.ShowMatchTutorial();
	    }
        // When the check passes, both panels show their players and OK is enabled with a white
        // label. Otherwise the before panel is cleared to its blank state and OK is disabled with
        // a gray label.
        if( PlayerCheck( in_beforeUserPlayerId, in_afterUserPlayerId ) == true )
        {
        	SetBeforePlayer( in_beforeUserPlayerId, io_beforePlayerObj, false );
        	SetAfterPlayer( in_afterUserPlayerId, io_afterPlayerObj );
        	UILabel label = Ok_Button.GetComponentInChildren<UILabel>();
        	label.color = Color.white;
        	Ok_Button.isEnabled = true;
        }
        else
        {
        	SetBeforePlayer( 0, null, true );        
        	SetAfterPlayer( in_afterUserPlayerId, io_afterPlayerObj );
        	UILabel label = Ok_Button.GetComponentInChildren<UILabel>();
        	label.color = Color.gray;
        	Ok_Button.isEnabled = false;
        }
	}

    // チームに同一の選手がいないかチェック
	private bool PlayerCheck( int in_beforeUserPlayerId, int in_afterUserPlayerId )
    {
		// Replacing an existing player is always allowed. When the before id resolves to no player
		// (an empty slot), the incoming player must not already be in the list from
		// SearchPlayerId(true). For example, dropping a player who is already listed there onto an
		// empty slot returns false.
		Network.UserPlayerData[] searchPlayerArray = TeamUtility.SearchPlayerId( true );
		Network.UserPlayerData beforePlayerData = TeamUtility.GetUserPlayerData( in_beforeUserPlayerId );

		if( beforePlayerData != null )
		{
			return true;
		}

		Network.UserPlayerData afterPlayerData = TeamUtility.GetUserPlayerData( in_afterUserPlayerId );

		for( int i = 0; i < searchPlayerArray.Length; ++i )
		{
			if( searchPlayerArray[i].user_player_id == afterPlayerData.user_player_id )
			{
				return false;
			}
		}

		return true;
    }
}
