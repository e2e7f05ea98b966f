/*
 * Nested enums that ItemScene uses for its screen mode and its tab selection.
 */
using UnityEngine;

public partial class ItemScene : MonoBehaviour
{
	public enum ModeState
	{
		ItemTop,		//保持アイテム一覧
		ItemSelect,		//アイテム概要、使用選択
		PlayerList,		//選手一覧
		PlayerDetail,	//選手詳細
	}

	public enum TagState
	{
		Non,
		Tag1,
		Tag2,
		Tag3,
		Tag4,
	}
}
