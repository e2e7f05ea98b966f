using DataBase;

namespace Shop
{
	/// <summary>
	/// ショップで購入できるかどうかの判定
	/// </summary>
	public static class ShopUtility
	{
		/// <summary>
		/// CTポイントの所持上限（表示できる 9 桁まで）
		/// </summary>
		private const int MAX_POSSESSION_CT_POINT = 999999999;

		/// <summary>
		/// 保持CTポイントがまだ上限に達していないか
		/// </summary>
		public static bool CheckPossessionCTPoint()
		{
			return GameStateManager.Instance.IapPoint < MAX_POSSESSION_CT_POINT;
		}

		/// <summary>
		/// アイテムを num 個増やしても所持上限（ゲーム内定数 MAX_ITEM_COUNT）以内か
		/// </summary>
		public static bool CheckPossessionNum(int num)
		{
			int count = 0;
			var stacks = GameStateManager.Instance.UserItemStacks.Value;
			if (stacks != null)
			{
				foreach (Network.ItemData item in stacks)
				{
					if (item != null)
					{
						count += item.cnt;
					}
				}
			}
			return count + num <= GameConstants.Get("MAX_ITEM_COUNT").intValue;
		}

		/// <summary>
		/// CTポイント残高で price を払えるか
		/// </summary>
		public static bool CheckNeedCTPoint(int price, int userIapPoint)
		{
			return userIapPoint >= price;
		}

		/// <summary>
		/// チームポイントで price を払えるか
		/// </summary>
		public static bool CheckNeedTeamPoint(int price)
		{
			return GameStateManager.Instance.User.Value.team_point >= price;
		}
	}
}
