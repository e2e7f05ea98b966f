/*
 * Adds an extension that allows personal training only while the player is below the maximum
 * level.
 */
using Network;

namespace Training
{
	public static class Extension
	{
		/// <summary>
		/// 個人特訓できる？
		/// </summary>
		public static bool CanTraining(this UserPlayerData userPlayer)
		{
			return !PlayerDataUtility.IsLevelMax(userPlayer);
		}
	}
}
