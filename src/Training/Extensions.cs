/*
 * Helpers for the training screens: converting gained exp into a duration, ordering the user's
 * players in the default sort, and picking out items that raise training points.
 */
using System.Linq;
using System.Collections.Generic;
using Network;

namespace Training
{

	public static class Extensions
	{
		public static float CalcDurationFromAcquireExp(int acquireExp)
		{
			// Duration is linear at 0.02 per exp point, so 250 exp gives 5.0.
			return acquireExp * 0.02f;
		}

		/// <summary>
		/// ユーザーの育成選手リストを取得する
		/// </summary>
		/// <returns>育成選手リスト</returns>
		public static List<UserPlayerData> GetTrainingPlayers(this IEnumerable<UserPlayerData> userPlayers)
		{
			IEnumerable<UserPlayerData> result = userPlayers;
			result = PlayerDataUtility.SortAsDefault(result, false);
			return result.ToList();
		}

		public static List<ItemData> GetIncreaseTrainingPointItems(this IEnumerable<ItemData> items)
		{
			// Keeps only items whose effect id matches IncreaseTrainingPoint.
			return ItemUtility.Extract(items, (ItemData n) => n.effect_id == (int)ItemEffectId.IncreaseTrainingPoint).ToList();
		}
	}

}
