/*
 * Drives the window where the user picks one of their players to receive an item; it shows the
 * sorted player list, the selected player's detail, the item detail and the use button. Picking a
 * row stores that player. OnClickUseItem checks the item count and the player's level cap, then
 * sends an add-exp or level-up request depending on the item's effect_id. Both success callbacks
 * update the item count and the player in GameStateManager, keep before and after copies of the
 * player, and run the matching animation. The level-up popup opens if the player gained a level;
 * otherwise the close handler runs at once and rechecks whether the item can still be used.
 */
using DataBase;
using Network;
using ItemData = Network.ItemData;
using Popups;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

// 選手を選択するウィンドウクラス。
public class ItemPlayerWindow : MonoBehaviour {
    [SerializeField] CListPoolCreator		m_PlayerListPool;	                        // 選手リスト。
    [SerializeField] UserPlayerBase			mPlayerBase;	                            // 選手リストの詳細。
    [SerializeField] RENLEZA.Item.UseItemDetail  mItemDetail;
    [SerializeField] PlayerLevelUpPopup     mPlayerLevelPouUp;
    [SerializeField] SearchPopupGroup		mSearchWindowObject;	// 選手検索。
    [SerializeField] UILabel                mNotSelectMessageLabel;
    [SerializeField] TweenButtonCustom		mSearchPlayerTweenButton;	// 選手検索Tween用ボタン。
    [SerializeField] TweenButtonCustom      mUseItemTweenButton;
    [SerializeField] UIButton               mUseItemButton;
    
    /// <summary>
    /// Null means no player is chosen; SetSelectPlayer uses this to show the prompt label and to
    /// disable the use button.
    /// </summary>
    private UserPlayerData	mSelectUserPlayerData;              // 選択した選手の情報。
    private ItemData         mSelectItemData;
    private ItemScene 		mItemScene;
    /// <summary>
    /// Reused holders filled with CopyFrom, so the level before and after an item can be compared
    /// and passed to the level-up popup.
    /// </summary>
    private UserPlayerData mBeforeUserPlayerData = new UserPlayerData();
    private UserPlayerData mAfterUserPlayerData = new UserPlayerData();
    
    /// <summary>
    /// 初期化。
    /// </summary>
    /// <param name="itemScene"></param>
    public void Initial ( ItemScene itemScene ) {
        this.mItemScene = itemScene;

        this.CreatePlayerList();
		// The prompt text is set only here, while SetSelectPlayer decides whether the label is
		// visible.
		if( mSelectUserPlayerData == null )
		{
			mNotSelectMessageLabel.text = TextDataManagerBase<TextResources>.Change ( "NOT_SELECT_USE_ITEM_PLAYER" );

		}
        // Closing the level-up popup leads to OnClosePlayerLevelPopUp, which checks again whether
        // the item can still be used.
        mPlayerLevelPouUp.OnClose += OnClosePlayerLevelPopUp;

        this.SetSelectPlayer();
    }

    public void SetUseItem(ItemData itemData)
    {
		this.mSelectItemData = itemData;
        mItemDetail.Setup(this.mSelectItemData);

        // With a player already chosen, this runs the row click handling again so the detail view
        // pairs that player with the new item; the handler takes the row from the pool's selected
        // object, not from the 0 passed here.
        if (mSelectUserPlayerData != null)
        {
            this.OnClickPlayerListItem(0);
        }
    }
    
    private void SetEnableUseItemButton (bool enable)
    {
        mUseItemButton.isEnabled = enable;
    }

    private void SetSelectPlayer()
    {
		bool isValid	= mSelectUserPlayerData != null;

		mNotSelectMessageLabel.gameObject.SetActive( !isValid );
		mPlayerBase.gameObject.SetActive( isValid );
		SetEnableUseItemButton(isValid);
    }

    // 選手リストを作成。
    private void CreatePlayerList () {
        // Rows are built from the default sort of all user players, and the pool wires up each
        // row's buttons.
        UserPlayerData[] sortdPlayerData = PlayerDataUtility.SortAsDefault( Singleton<GameStateManager>.Instance.UserPlayers.Value ).ToArray();

		// ボタンアイテムの対応はCListItemCreatorがやってくれる
		m_PlayerListPool.initTableView( new ArrayList((Array)sortdPlayerData),null,0);
        // A row click goes to OnClickPlayerListItem, and the row's detail button goes to
        // OnClickPlayerDetail.
        m_PlayerListPool.InfiniteItemItemIsClickedEvent += OnClickPlayerListItem;
        m_PlayerListPool.InfiniteItemItemIsButtonPushEvent += OnClickPlayerDetail;
    }
    
    private void SendGetExpByItem ()
    {
        // Both requests send the selected player's user_player_id and the item_id; the use button
        // is enabled only while a player is selected.
        new MessageUserItemStackAddExpByItem(this.SuccessUseExpItemCallback)
        {
            UserPlayerId = mSelectUserPlayerData.user_player_id,
            ItemId = mSelectItemData.item_id
        }.Send();
    }

    private void SendLevelUpByItem()
    {
        new MessageUserItemStackLevelUpByItem( this.SuccessUseLevelUpItemCallback )
        {
            UserPlayerId = this.mSelectUserPlayerData.user_player_id,
            ItemId = this.mSelectItemData.item_id
        }.Send ();
    }

    public bool SuccessUseExpItemCallback(Network.Message _message)
    {
        MessageUserItemStackAddExpByItem response = (MessageUserItemStackAddExpByItem)_message;

        //アイテムの数を更新
        var GSM = Singleton<GameStateManager>.Instance;

        // Overwrites the count of the first stack with the returned item_id, then removes every
        // stack whose count is 0, so using the last one removes the item from the list.
        int cnt = GSM.UserItemStacks.Value.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (GSM.UserItemStacks.Value[i].item_id == response.UserItemStack.item_id)
            {
                GSM.UserItemStacks.Value[i].item_id = response.UserItemStack.item_id;
                GSM.UserItemStacks.Value[i].cnt = response.UserItemStack.cnt;
                break;
            }
        }
        GSM.UserItemStacks.Value.RemoveAll(item => item.cnt == 0);

		// These copies must be taken before the loop below updates the GameStateManager player, in
		// case that entry and the selected player are the same object.
		mBeforeUserPlayerData.CopyFrom( mSelectUserPlayerData );
		mAfterUserPlayerData.CopyFrom( response.UserPlayer );

        //プレイヤーの情報を更新
        cnt = GSM.UserPlayers.Value.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (GSM.UserPlayers.Value[i].user_player_id == response.UserPlayer.user_player_id)
            {
                GSM.UserPlayers.Value[i].CopyFrom(response.UserPlayer);
                break;
            }
        }

		// The selected player, detail view and list row are refreshed only when the exp animation
		// ends. A level gain above 0 then opens the popup (level 10 to 12 gives 2); otherwise the
		// close handler runs directly.
		mPlayerBase.StartExpUpAnimation( () =>
		{
	        //データの更新
	        mSelectUserPlayerData.CopyFrom( response.UserPlayer );
	        mPlayerBase.Setup( mSelectUserPlayerData, mSelectItemData );
	        m_PlayerListPool.RefreshSelectItem();

	        //アイテム情報の更新
	        this.SetUseItem( this.mSelectItemData );
	        
			if ( mAfterUserPlayerData.level - mBeforeUserPlayerData.level > 0 )
			{
				mPlayerLevelPouUp.Open( mBeforeUserPlayerData, mAfterUserPlayerData, true );
			}
			else
			{
				OnClosePlayerLevelPopUp( true );
			}
		});

        return true;
    }

    /// <summary>
    /// Same flow as the exp callback, but with the level-up response and animation.
    /// </summary>
    public bool SuccessUseLevelUpItemCallback(Network.Message _message)
    {
        MessageUserItemStackLevelUpByItem response = (MessageUserItemStackLevelUpByItem)_message;

        //アイテムの数を更新
        var GSM = Singleton<GameStateManager>.Instance;

        int cnt = GSM.UserItemStacks.Value.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (GSM.UserItemStacks.Value[i].item_id == response.UserItemStack.item_id)
            {
                GSM.UserItemStacks.Value[i].item_id = response.UserItemStack.item_id;
                GSM.UserItemStacks.Value[i].cnt = response.UserItemStack.cnt;
                break;
            }
        }
        GSM.UserItemStacks.Value.RemoveAll(item => item.cnt == 0);

        mBeforeUserPlayerData.CopyFrom(mSelectUserPlayerData);
        mAfterUserPlayerData.CopyFrom(response.UserPlayer);

        //プレイヤーの情報を更新
        cnt = GSM.UserPlayers.Value.Count;
        for (int i = 0; i < cnt; i++)
        {
            if (GSM.UserPlayers.Value[i].user_player_id == response.UserPlayer.user_player_id)
            {
                GSM.UserPlayers.Value[i].CopyFrom(response.UserPlayer);
                break;
            }
        }

        mPlayerBase.StartLevelUpAnimation(() =>
        {
            //データの更新
            mSelectUserPlayerData.CopyFrom(response.UserPlayer);
            mPlayerBase.Setup(mSelectUserPlayerData, mSelectItemData);
            m_PlayerListPool.RefreshSelectItem();

            //アイテム情報の更新
            this.SetUseItem(this.mSelectItemData);

            if (mAfterUserPlayerData.level - mBeforeUserPlayerData.level > 0)
            {
                mPlayerLevelPouUp.Open(mBeforeUserPlayerData, mAfterUserPlayerData, true);
            }
            else
            {
                OnClosePlayerLevelPopUp(true);
            }
        });
        return true;
    }
    
    /// <summary>
    /// However the popup closes, the item is checked again; the menu callback runs only from the
    /// out-of-stock dialog.
    /// </summary>
    void OnClosePlayerLevelPopUp (bool isPositive)
    {
		CheckAbleUseItem( () => 
		{
        	this.mItemScene.GrandMenuBackCallBack ();		
		});
    }

    
    /// <summary>
    /// 選手リストが完成しているかどうか。
    /// </summary>
    /// <returns></returns>
    public bool IsFinishCreatePlayerList () {
        return this.m_PlayerListPool.IsFinishedRefresh;
    }

    /// <summary>
    /// 選手リストを選択したときのコールバック。
    /// </summary>
    /// <param name="index"></param>
    public void OnClickPlayerListItem ( int index ) {
        // The selected row comes from the pool's selected object. Every pooled row has its
        // highlight cleared and is told the selected id, and then only the selected row is lit.
        List<Transform> items = this.m_PlayerListPool.ItemPool;
        UseItemPlayerListItem listItem = m_PlayerListPool.getSelectObject().GetComponent<UseItemPlayerListItem>();
        for ( int i = 0; i < items.Count; i++ ) {
            if ( items[i] != null ) {
                UseItemPlayerListItem item = items[i].GetComponent<UseItemPlayerListItem>();
                if ( item != null ) {
                    item.changeBackLightActive(false);
                    item.SetSelectUserPlayerId( listItem.UserPlayerID );
                }
            }
        }

        if ( listItem != null ) {
            listItem.changeBackLightActive(true);
        }

        this.mSelectUserPlayerData = listItem.UserPlayerData;
        this.mPlayerBase.Setup( this.mSelectUserPlayerData, this.mSelectItemData );

		SetSelectPlayer();
    }

    /// <summary>
    /// 現在選択している選手の情報を取得。
    /// </summary>
    /// <returns></returns>
    public UserPlayerData GetSelectUserPlayerData () {
        return this.mSelectUserPlayerData;
    }

    /// <summary>
    /// 選手の詳細情報を表示するボタンを押したときのコールバック。
    /// </summary>
    public void OnClickPlayerDetail () {
        // アイテムシーンに飛ぶ
        int userPlayerId = int.Parse( UIButton.current.name.Split('_')[1] );
        // The user player id is the text after the first underscore in the pressed button's name
        // (a name such as Btn_25 gives 25), and it is matched against all user players.
        UserPlayerData[] userAllPlayers = Singleton<GameStateManager>.Instance.UserPlayers.Value.ToArray();
        UserPlayerData userPlayerData = null;
        for ( int i = 0; i < userAllPlayers.Length; i++ ) {
            if ( userAllPlayers[i].user_player_id == userPlayerId ) {
                userPlayerData = userAllPlayers[i];
                break;
            }
        }
        // The master player is looked up by player_id, and the scene's detail coroutine runs on
        // this component.
        this.StartCoroutine ( this.mItemScene.ShowPlayerDetail ( Players.Get( userPlayerData.player_id ), userPlayerData ) );
    }

    /// <summary>
    /// ハードウェアキーのバックを入力されたときのコールバック。
    /// </summary>
    public bool CallBackKey () {
        // isPlayingAnimation中はキャンセルしない
        if ( !this.mPlayerBase.IsFinishAnimation () ) {
            // Returning true uses up the back key: nothing happens while the player animation
            // plays, and an open level-up popup or search window is closed first.
            return true;
        }
        
        // ポップアップが開いていたら閉じる
        if ( this.mPlayerLevelPouUp.IsOpened ) {
            this.mPlayerLevelPouUp.Close ();
            return true;
        }

        // Screen touch is turned off before the search check, so it is off both when the search
        // window closes and when false is returned to let the caller handle back.
        Singleton<GrandMenuManager>.Instance.SetEnableTouchScreen ( false );
        if ( this.mSearchWindowObject.IsOpened ) {
            this.mSearchWindowObject.Close ();
            return true;
        }

        this.mSearchPlayerTweenButton.Reset ();
        this.mUseItemTweenButton.Reset ();
        return false;
    }

    /// <summary>
    /// Returns true when the item cannot be used, after showing a dialog: either the stock is 0 or
    /// less, or the player is already at the rarity's max_level. False means the use may go ahead.
    /// </summary>
    public bool CheckAbleUseItem( System.Action callback = null )
    {
		if ( mSelectItemData.cnt <= 0 )
		{		
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("MESSAGE_CANNOT_USE_THE_ITEM"), () =>
			{
				SimpleDialogManager.Instance.Exit();

                // The callback and the selection view reset run only when a callback was given, as
                // in the popup close handler.
                if (callback != null)
                {
                    callback();
					SetSelectPlayer();
                }
            });
            return true;
		}

		var rarityData	= Rarities.Get( mSelectUserPlayerData.rarity_id );
		// Level取得
		if ( mSelectUserPlayerData.level == rarityData.max_level )
		{
			SimpleDialogManager.Instance.PopUp( DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("MESSAGE_SELECTED_PLAYER_LEVEL_MAX"), () =>
			{
				SimpleDialogManager.Instance.Exit();
				// At max level the selection is cleared, so the use button stays off until another
				// player is picked.
				mSelectUserPlayerData = null;
				SetSelectPlayer();
			});
            return true;
        }

        return false;
    }

    /// <summary>
    /// 選手にアイテムを使用するボタンを押したときのコールバック。
    /// </summary>
    public void OnClickUseItem () {
        // True from CheckAbleUseItem means the use is blocked, so nothing is sent.
        bool ableUse = this.CheckAbleUseItem();
        if (ableUse)
        {
            return;
        }

        //アイテムをこの選手に使えるか判定
        switch ( mSelectItemData.effect_id )
        {
            case (int)ItemEffectId.PlayerExpUp:        //経験値加算
                this.SendGetExpByItem();
            break;

            case (int)ItemEffectId.PlayerLevelUp:        //レベル上限解放
                this.SendLevelUpByItem();
            break;
        }
    }

    /// <summary>
    /// 検索ボタンを押したときのコールバック。
    /// </summary>
    public void OnClickSearchPlayer () {
		// The handler is added on each open and removed in CloseSearchPlayer, so it runs once per
		// search.
		mSearchWindowObject.OnClose		+= CloseSearchPlayer;
        mSearchWindowObject.OpenWithPlayers(Singleton<GameStateManager>.Instance.UserPlayers.Value);
    }

    /// <summary>
    /// 絞込完了時
    /// </summary>
    void	CloseSearchPlayer( bool isPositive )
    {
        if (isPositive)
        {
			// A confirmed search rebuilds the list from TeamUtility._UserPlayerDataArray and
			// clears the selection, so the use button stays off until a row is picked.
			m_PlayerListPool.initTableView( new ArrayList((Array)TeamUtility._UserPlayerDataArray ) ,null,0);
			mSelectUserPlayerData = null;
			SetSelectPlayer();
        }

		mSearchWindowObject.OnClose -= CloseSearchPlayer;
    }
}
