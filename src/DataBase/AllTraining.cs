/*
 * Defines the row type for "all_trainings" and its manager. The readonly fields are filled only
 * through the serialization constructor, which passes the stream to SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class AllTrainingData : DataBasis
	{
		public readonly int all_training_id;
		public readonly int level;
		public readonly int training_point;
		public readonly int team_point;
		public readonly int min_exp;
		public readonly int max_exp;

		private AllTrainingData(){}
		
		protected AllTrainingData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class AllTrainings : ManagerBase<AllTrainings, AllTrainingData>
	{
		/// <summary>
		/// Passes the data name, 1 and the name of the all_training_id field to ManagerBase.
		/// </summary>
		public AllTrainings() : base("all_trainings", 1, "all_training_id")
		{
		}
	}
}
