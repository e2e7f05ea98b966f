/*
 * Text manager for "delivery_campaign_names"; each csv row goes to TextData.MakeData with the
 * "delivery_campaign_id" column name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DataBase
{
	public class DeliveryCampaignNames : TextDataManagerBase<DeliveryCampaignNames>
	{
		public DeliveryCampaignNames() : base("delivery_campaign_names", 1)
		{
		}
		
		protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
		{
			TextData.MakeData("delivery_campaign_id", csv, line, columnDic, out idnt, out data);
		}
	}
}
