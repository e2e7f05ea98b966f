/*
 * Row type and manager for "foul_troubles"; each row gives a foul count and one integer per play
 * category plus stamina.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;

namespace DataBase
{
	[Serializable]
	public class FoulTroubleData : DataBasis
	{
		public readonly int foul_trouble_id;
		public readonly int foul_num;
		/// <summary>
		/// One value per play category, read as it stands; nothing in this file uses them.
		/// </summary>
		public readonly int inside_shoot;
		public readonly int outside_shoot;
		public readonly int dribble;
		public readonly int pass;
		public readonly int rebound;
		public readonly int block;
		public readonly int steal;
		public readonly int passcut;
		public readonly int stamina;
		
		private FoulTroubleData(){}

		protected FoulTroubleData(SerializationInfo info, StreamingContext context)
		{
			// Readonly fields are filled only through SerializeHelper.Constructor.
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class FoulTroubles : ManagerBase<FoulTroubles, FoulTroubleData>
	{
		public FoulTroubles() : base("foul_troubles", 1, "foul_trouble_id")
		{
		}
	}
}
