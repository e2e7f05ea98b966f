using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class GreetingMessages : TextDataManagerBase<GreetingMessages>
	{
		public GreetingMessages() : base("greeting_messages", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			// Texts are keyed by the "message_id" column.
			TextData.MakeData("message_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
