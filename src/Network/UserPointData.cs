/*
 * Snapshot of the user's match and training points with their recovery times; Clone builds a new
 * instance and CopyFrom fills it. Unlike in UserData, these point fields are read from and written
 * to JSON.
 */
using System;
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class UserPointData : ICloneable
	{
		public int match_point;
		public int match_point_recovers_at;
		public int training_point;
		public int training_point_recovers_at;

		public object Clone()
		{
			var clone = new UserPointData();
			clone.CopyFrom(this);
			return clone;
		}

		/// <summary>
		/// Copies all four fields; src must not be null.
		/// </summary>
		public void CopyFrom(UserPointData src)
		{
			this.match_point = src.match_point;
			this.match_point_recovers_at = src.match_point_recovers_at;
			this.training_point = src.training_point;
			this.training_point_recovers_at = src.training_point_recovers_at;
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
