/*
 * Serializable reward entry that holds only a player id.
 */
using System;

namespace RENLEZA.Championship
{
	[Serializable]
	public struct AwardPlayer {
		public int playerId;
	}
}
