/*
 * Formats a user ID as plain digits, and counts how many of one item the user holds by summing its
 * entries in GameStateManager's item stacks.
 */
using Network;

/// <summary>
/// ユーザー情報の表示・集計用ヘルパー
/// </summary>
public static class UserDataUtility
{
	/// <summary>
	/// 表示用のユーザーID（フレンド検索で入力する数字そのまま）
	/// </summary>
	public static string GenerateUserIdString(int userId)
	{
		return userId.ToString();
	}

	/// <summary>
	/// 所持しているアイテムの個数（有効期限違いのスタックも合計）
	/// </summary>
	public static int GetUserItemStack(int itemId)
	{
		int count = 0;
		var stacks = GameStateManager.Instance.UserItemStacks.Value;
		// If no item stacks are loaded, the user counts as holding none.
		if (stacks == null)
		{
			return 0;
		}
		foreach (ItemData item in stacks)
		{
			if (item != null && item.item_id == itemId)
			{
				count += item.cnt;
			}
		}
		return count;
	}
}
