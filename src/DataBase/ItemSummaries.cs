/*
 * Text manager for "item_summaries", whose rows go to TextData.MakeData with the "item_id" column
 * name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class ItemSummaries : TextDataManagerBase<ItemSummaries>
	{
		public ItemSummaries() : base("item_summaries", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("item_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
