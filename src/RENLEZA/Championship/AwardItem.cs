/*
 * Serializable reward entry that pairs an item id with how many are given.
 */
using System;

namespace RENLEZA.Championship
{
	[Serializable]
	public struct AwardItem {
		public int itemId;
		public int number;
	}
}
