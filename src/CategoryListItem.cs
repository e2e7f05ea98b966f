/*
 * Builds one category row of a championship list. SetCategoryData sets the bar and header, then
 * turns each nonzero category range into a CategoryTypeData entry. It grows the background and
 * collider to fit those entries, clones a template item for each one under a grid, and then has
 * the grid lay them out.
 */
using UnityEngine;
using System.Collections.Generic;

public class CategoryListItem : MonoBehaviour
{
	// =================================================================
	// serialize variables
	[Header("-----ヘッダー名Label-----")]
	[SerializeField]
	private UILabel m_Header = null;

	[SerializeField]
	[Header("-----カテゴリバー-----")]
	private CategoryBar m_Bar = null;

	[SerializeField]
	[Header("-----BG-----")]
	private UISprite m_Bg = null;

	[SerializeField]
	[Header("-----格納するグリッド-----")]
	private PlayOffUiGrid m_CategoryTypeGrid = null;

	[SerializeField]
	[Header("-----オリジナルアイテム-----")]
	private GameObject m_CategoryTypeOrigin = null;

	[SerializeField]
	private int m_Phase = 0;
	// =================================================================

	public void SetCategoryData(DataBase.ChampionshipCategoryData _data, int _phase)
	{
		// カテゴリ情報が設定されていたらバーの設定
		m_Bar.SetBar(_data);

		// ヘッダー文言設定
		m_Header.text = CategoryUtility.GetName(_data.pre_category);

		// カテゴリ内の区切りリストの取得
		List<CategoryTypeData> types = GetCategoryTypeNum(_data, _phase);
		// With no nonzero ranges, the background and collider keep their prefab sizes, no items
		// are cloned, and the grid is still repositioned.
		if (types.Count >= 1)
		{
			// カテゴリ情報一つ分の高さは30
			int currenthight = m_Bg.height;
			// Each entry adds 30 to the current height, so a height of 100 with three entries
			// becomes 190; the height is added to rather than set.
			m_Bg.height = currenthight + 30 * types.Count;

			BoxCollider col = GetComponent<BoxCollider>();
			col.center = new Vector3(117, 14, 0);
			// The collider takes the background's width and is made 28 taller than the enlarged
			// background, so the touch area follows the new size.
			col.size = new Vector3(m_Bg.width, m_Bg.height + 28, 0);
		}

		// 区切りリストの数だけカテゴリータイプアイテムを作る
		foreach (var type in types)
		{
			GameObject instObj = Instantiate(m_CategoryTypeOrigin) as GameObject;
			// Each clone is parented to the grid with zero position and unit scale, so
			// SetChildPisition alone decides where it sits.
			instObj.transform.parent = m_CategoryTypeGrid.gameObject.transform;
			instObj.transform.localPosition = Vector3.zero;
			instObj.transform.localScale = Vector3.one;

			CategoryTypeInfoItem info = instObj.GetComponent<CategoryTypeInfoItem>();
			info.SetCategoryTypeInfo(type);
		}

		m_CategoryTypeGrid.SetChildPisition();
	}

	/// <summary>
	/// Checks the seven range fields in order and skips any that are zero. Each added entry carries
	/// its own range as value and the previous field's range as preValue; the first entry gets its
	/// own range for both. For example, ranges 10 and 30 followed by zeros give the entries (10,
	/// 10) and (30, 10).
	/// </summary>
	private List<CategoryTypeData> GetCategoryTypeNum(DataBase.ChampionshipCategoryData _data, int _phase)
	{
		List<CategoryTypeData> types = new List<CategoryTypeData>();

		if (_data.category_1_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.TOP, _phase, _data.categories_type, _data.category_1_range, _data.category_1_range);
		}
		if (_data.category_2_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.SECOND, _phase, _data.categories_type, _data.category_2_range, _data.category_1_range);
		}
		if (_data.category_3_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.THIRD, _phase, _data.categories_type, _data.category_3_range, _data.category_2_range);
		}
		if (_data.category_4_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.FOURTH, _phase, _data.categories_type, _data.category_4_range, _data.category_3_range);
		}
		if (_data.category_5_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.FIFTH, _phase, _data.categories_type, _data.category_5_range, _data.category_4_range);
		}
		if (_data.category_6_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.SIXTH, _phase, _data.categories_type, _data.category_6_range, _data.category_5_range);
		}
		if (_data.category_7_range != 0)
		{
			SetCategoryTypeData(types, (int)CategoryInfoType.SEVENTH, _phase, _data.categories_type, _data.category_7_range, _data.category_6_range);
		}

		return types;
	}

	private void SetCategoryTypeData(List<CategoryTypeData> _list, int _num, int _phase, int _type, int _value, int _preValue)
	{
		CategoryTypeData data = new CategoryTypeData();
		m_Phase++;
		data.phase = _phase;
		data.num = _num;
		data.categoryType = _type;
		data.value = _value;
		data.preValue = _preValue;

		_list.Add(data);
	}
}
