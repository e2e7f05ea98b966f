/*
 * Data for one skill activation decision.
 */
using System.Collections.Generic;


namespace GameDecisions
{
	/// <summary>
	/// スキル発動データ
	/// </summary>
	public struct SkillDecisionData
	{
		public GameDecisions.StateTypes.OwnerType owner;
		public int userPlayerId;
		/// <summary>
		/// Copying the struct copies only this list reference, so every copy shares the same list.
		/// </summary>
		public List<int> playerSkills;
		public int matchUpNum;
		public bool isAction;
	}
}
