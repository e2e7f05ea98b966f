/*
 * Row type and manager for "personal_training_scales", linking a training id and an unlock level
 * to a scale value.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class PersonalTrainingScaleData : DataBasis
	{
		public readonly int personal_training_scale_id;
		public readonly int personal_training_id;
		public readonly int unlock_level;
		public readonly int scale;
		
		private PersonalTrainingScaleData(){}
	
		protected PersonalTrainingScaleData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class PersonalTrainingScales : ManagerBase<PersonalTrainingScales, PersonalTrainingScaleData>
	{
		/// <summary>
		/// Passes the data name, 1 and the personal_training_scale_id field name to ManagerBase.
		/// </summary>
		public PersonalTrainingScales() : base("personal_training_scales", 1, "personal_training_scale_id")
		{
		}
	}
}
