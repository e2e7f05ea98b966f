/*
 * Fetches the greetings list with a request that has no parameters of its own and parses the
 * 'greetings' array into GreetingData objects held in Greetings. Any element that is not a JSON
 * object, or that fails deserialization, fails the whole response, and Greetings is then left as
 * it was.
 */
using DataBase;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	public class MessageGreetingGetList : Message
	{
		
		#region Publics Properties

		public List<GreetingData> Greetings
		{
			get;
			private set;
		}
		#endregion	// Publics Properties

		#region Constructor/Destructor
		
		public MessageGreetingGetList(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.GreetingGetList, callback, callbackError)
		{
			
		}
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}
			
			List<GreetingData> greetings;
			// Greetings is replaced only on a fully parsed response.
			if(!GetGreetingList(data, "greetings", out greetings))
			{
				return false;
			}
			Greetings = greetings;

			return true;
		}
		
		/// <summary>
		/// Returns false with a null list when the key cannot be read as a list or any element is
		/// bad; an empty array gives an empty list. Each element's created_at is converted into
		/// created_at_time before the element is added.
		/// </summary>
		private bool GetGreetingList(IDictionary data, String key, out List<GreetingData> greetings)
		{
			List<object> json_list;
			if (!GetData(data, key, out json_list))
			{
				greetings = null;
				return false;
			}
			
			List<GreetingData> workList = new List<GreetingData>();
			foreach (object listElem in json_list)
			{
				IDictionary listObject = listElem as IDictionary;
				if (listObject == null)
				{
					UnityEngine.Debug.LogWarning("wrong GreetingData");
					greetings = null;
					return false;
				}

				GreetingData work_data;
				if (!JsonHelper.FromJson<GreetingData>(listObject, out work_data))
				{
					greetings = null;
					return false;
				}

				work_data.created_at_time = Utility.ToDateTime(work_data.created_at);
				workList.Add(work_data);
				UnityEngine.Debug.Log("MessageGreetingGetList " + key + "=" + work_data);
			}
			
			greetings = workList;
			
			return true;
		}
		
		#endregion // Implement Protected Methods
		
	}
}
