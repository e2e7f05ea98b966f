/*
 * Row type and manager for "missions"; each row holds a title, category and subject ids, a count,
 * a reward item with its count, and a url string.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class MissionData : DataBasis
	{
		public readonly int mission_id;
		public readonly string title;
		public readonly int category_id;
		public readonly int subject_id;
		public readonly int cnt;
		public readonly int item_id;
		public readonly int item_cnt;
		public readonly string url;

		private MissionData() { }

		protected MissionData(SerializationInfo info, StreamingContext context)
		{
			// Readonly fields are set only through SerializeHelper.Constructor.
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class Missions : ManagerBase<Missions, MissionData>
	{
		public Missions() : base("missions", 1, "mission_id")
		{
		}
	}
}
