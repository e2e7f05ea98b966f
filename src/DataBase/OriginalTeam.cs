/*
 * Row type and manager for "original_teams". Each row holds conference, ordering and uniform ids
 * plus several string resource ids, all filled during deserialization by
 * SerializeHelper.Constructor.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;

namespace DataBase
{
	[Serializable]
	public class OriginalTeamData : DataBasis
	{
		public readonly int original_team_id;
		public readonly int conference_id;
		public readonly int same_original_team_id;
		public readonly int sequence;
		public readonly string name;
		public readonly string season;
		public readonly int home_uniform_id;
		public readonly int road_uniform_id;
		public readonly string court_folder;
		/// <summary>
		/// These ids are strings, not ints, and are kept exactly as stored.
		/// </summary>
		public readonly string court_id;
		public readonly string logo_id;
		public readonly string tr_id;
		public readonly string team_logo_id;
		public readonly string body_id;
		
		private OriginalTeamData()
		{
		}
	
		protected OriginalTeamData(SerializationInfo info, StreamingContext context)
		{
			SerializeHelper.Constructor(this, info, context);
		}
	}

	public class OriginalTeams : ManagerBase<OriginalTeams, OriginalTeamData>
	{
		/// <summary>
		/// Passes the data name, 1 and the original_team_id field name to ManagerBase.
		/// </summary>
		public OriginalTeams() : base("original_teams", 1, "original_team_id")
		{
		}
	}
}
