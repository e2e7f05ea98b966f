/*
 * Row type and manager for "personal_training_autos"; each row holds a training point cost and min
 * and max bounds for player and user experience.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class PersonalTrainingAutoData : DataBasis
	{
		public readonly int personal_training_auto_id;
		public readonly int training_point_cost;
		/// <summary>
		/// Bounds come in min and max pairs; nothing here checks that min is not above max.
		/// </summary>
		public readonly int min_player_exp;
		public readonly int max_player_exp;
		public readonly int min_user_exp;
		public readonly int max_user_exp;
		
		private PersonalTrainingAutoData(){}
	
		protected PersonalTrainingAutoData(SerializationInfo info, StreamingContext context)
		{
			// Readonly fields are filled only through SerializeHelper.Constructor.
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class PersonalTrainingAutos : ManagerBase<PersonalTrainingAutos, PersonalTrainingAutoData>
	{
		public PersonalTrainingAutos() : base("personal_training_autos", 1, "personal_training_auto_id")
		{
		}
	}
}
