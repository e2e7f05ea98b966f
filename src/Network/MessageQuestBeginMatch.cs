/*
 * Starts a quest match. SendContent posts QuestId and SpecialQuestId, and CallbackNetworkContent
 * reads the user record and then the transaction_id string. If the user parses but the transaction
 * id does not, User has already been replaced while TransactionId keeps its old value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageQuestBeginMatch : Message
	{
		#region Publics Properties
		public int QuestId
		{
			get;
			set;
		}

		public int SpecialQuestId
		{
			get;
			set;
		}

		public UserData User
		{
			get;
			private set;
		}

		public string TransactionId
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageQuestBeginMatch(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.QuestBeginMatch, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Both ids are always sent; an unset SpecialQuestId goes out as 0.
			data = new Dictionary<string, int>();
			data["quest_id"] = QuestId;
			data["special_quest_id"] = SpecialQuestId;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			UserData user;
			if (!JsonHelper.FromJson<UserData>(data, out user, "user"))
			{
				return false;
			}
			User = user;
			
			string transaction_id;
			if (!GetData(data, "transaction_id", out transaction_id))
			{
				return false;
			}
			TransactionId = transaction_id;
			// Logs the transaction id of each successfully started match.
			Debug.Log("MessageQuestBeginMatch TransactionId=" + TransactionId);
			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
