/*
 * Row type and manager for "personal_training_score_exps". Each row gives a training id, a score
 * range bounded by score_and_over and score_and_less, and the player experience for that range.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class PersonalTrainingScoreExpData : DataBasis
	{
		public readonly int personal_training_score_exp_id;
		public readonly int personal_training_id;
		/// <summary>
		/// Nothing in this file reads these bounds.
		/// </summary>
		public readonly int score_and_over;
		public readonly int score_and_less;
		public readonly int player_exp;
		
		private PersonalTrainingScoreExpData(){}
	
		protected PersonalTrainingScoreExpData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}
	
	public class PersonalTrainingScoreExps : ManagerBase<PersonalTrainingScoreExps, PersonalTrainingScoreExpData>
	{
		public PersonalTrainingScoreExps() : base("personal_training_score_exps", 1, "personal_training_score_exp_id")
		{
		}
	}
}
