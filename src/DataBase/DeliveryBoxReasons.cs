/*
 * Text manager for "delivery_box_reasons"; each csv row is turned into TextData with the
 * "reason_id" column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class DeliveryBoxReasons : TextDataManagerBase<DeliveryBoxReasons>
	{
		public DeliveryBoxReasons() : base("delivery_box_reasons", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("reason_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
