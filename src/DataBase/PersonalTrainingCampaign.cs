/*
 * Row type and manager for "personal_training_campaigns". Each row is a scale value with start and
 * end times kept as unparsed strings.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class PersonalTrainingCampaignData : DataBasis
	{
		public readonly int personal_training_campaign_id;
		public readonly int scale;
		public readonly string start_at;
		public readonly string end_at;
		
		private PersonalTrainingCampaignData(){}
	
		protected PersonalTrainingCampaignData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class PersonalTrainingCampaigns : ManagerBase<PersonalTrainingCampaigns, PersonalTrainingCampaignData>
	{
		/// <summary>
		/// Passes the data name, 1 and the personal_training_campaign_id field name to ManagerBase.
		/// </summary>
		public PersonalTrainingCampaigns() : base("personal_training_campaigns", 1, "personal_training_campaign_id")
		{
		}
	}
}
