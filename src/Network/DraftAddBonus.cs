/*
 * JsonFx-serializable bonus entry made of player id, item id and count; ToString goes through
 * Utility.ToDefaultString.
 */
using UnityEngine;
using JsonFx.Json;
using Network;

namespace Network
{
	[JsonSerializable]
	public class DraftAddBonus
	{
		public int player_id = 0;
		public int item_id = 0;
		public int cnt = 0;
	
		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
