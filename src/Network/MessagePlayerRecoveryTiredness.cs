/*
 * Uses an item to recover a player's tiredness. SendContent posts the championship schedule id,
 * the user player id and the item id. CallbackNetworkContent reads back the updated player and
 * then the updated item stack. The stack is passed to Items.Instance.SetItemData before
 * UserItemStack is set, so the shared item store is updated as part of handling the response.
 */
using DataBase;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	// 選手情報の更新
	public class MessagePlayerRecoveryTiredness : Message
    {
		#region Publics Properties
		
		public int ChampionshipScheduleId
		{
			get;
			set;
		}

		public int UserPlayerId
		{
			get;
			set;
		}
		
		public int ItemId
		{
			get;
			set;
		}


		public UserPlayerData UserPlayer
		{
			get;
			private set;
		}

		public ItemData UserItemStack
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessagePlayerRecoveryTiredness(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.PlayerRecoveryTiredness, callback, callbackError)
        {
            
        }
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = GetUrlWithBaseParam(Command);
			// All three ids must be set before sending; any left unset is sent as 0.
			data = new Dictionary<string, int>();
			data["championship_schedule_id"] = ChampionshipScheduleId;
			data["user_player_id"] = UserPlayerId;
			data["item_id"] = ItemId;
			return true;
        }
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
			if (!success)
			{
				return false;
			}
			
			UserPlayerData user_player;
			if(!JsonHelper.FromJson<UserPlayerData>(data, out user_player, "user_player"))
			{
				return false;
			}
			UserPlayer = user_player;

			ItemData user_item_stack;
			if (!JsonHelper.FromJson<ItemData>(data, out user_item_stack, "user_item_stack"))
			{
				return false;
			}
			// Passed by ref, so SetItemData may change the value that UserItemStack then stores.
			Items.Instance.SetItemData(ref user_item_stack);
			UserItemStack = user_item_stack;

			return true;
		}

		#endregion // Implement Protected Methods

    }
}
