/*
 * A special login bonus for one date with four fixed reward slots; each numbered trio of
 * player_id, item_id and cnt is one reward, so a fifth reward would need new fields.
 */
using JsonFx.Json;

namespace Network
{
	[JsonSerializable]
	public class SpecialLoginBonusData
	{
		public int		special_login_bonus_id;
		public string	date;
		public int		player_id1;
		public int		item_id1;
		public int		cnt1;
		public int		player_id2;
		public int		item_id2;
		public int		cnt2;
		public int		player_id3;
		public int		item_id3;
		public int		cnt3;
		public int		player_id4;
		public int		item_id4;
		public int		cnt4;

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}
	}
}
