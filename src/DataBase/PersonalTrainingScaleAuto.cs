/*
 * Row type and manager for "personal_training_scale_autos"; each row pairs an unlock level with a
 * scale value.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class PersonalTrainingScaleAutoData : DataBasis
	{
		public readonly int personal_training_scale_auto_id;
		public readonly int unlock_level;
		public readonly int scale;
		
		private PersonalTrainingScaleAutoData(){}
	
		protected PersonalTrainingScaleAutoData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class PersonalTrainingScaleAutos : ManagerBase<PersonalTrainingScaleAutos, PersonalTrainingScaleAutoData>
	{
		/// <summary>
		/// Passes the data name, 1 and the personal_training_scale_auto_id field name to
		/// ManagerBase.
		/// </summary>
		public PersonalTrainingScaleAutos() : base("personal_training_scale_autos", 1, "personal_training_scale_auto_id")
		{
		}
	}
}
