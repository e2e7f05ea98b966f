/*
 * Fills one range row with a colour, a "phase / category" caption and either a placing range or a
 * percentage, adding one to the entry's num to get the category number that CategoryUtility
 * expects.
 */
using UnityEngine;
using DataBase;

public class CategoryTypeInfoItem : MonoBehaviour
{
	[SerializeField]
	private UISprite m_Color = null;

	[SerializeField]
	private UILabel m_PhaseCategory = null;

	[SerializeField]
	private UILabel m_Range = null;

	public void SetCategoryTypeInfo(CategoryTypeData _data)
	{
		// カテゴリ色設定
		m_Color.color = CategoryUtility.GetCategoryColor(_data.num + 1);

		// フェイズ名 / カテゴリ名
		m_PhaseCategory.text = CategoryUtility.GetPhaseName(_data.phase) + " / " + CategoryUtility.GetName(_data.num + 1);

		if (_data.categoryType == 1)
		{
			// 順位指定
			string range = _data.value.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
			// For placings, a nonzero num shows "preValue~value" plus the place word, so an entry
			// with bounds 10 and 30 reads 10~30.
			if (_data.num != 0)
			{
				range = _data.preValue.ToString() + "~" + _data.value.ToString() + TextDataManagerBase<TextResources>.Change("COMMON_PLACE");
			}
			m_Range.text = range;
		}
		else
		{
			// 割合指定
			m_Range.text = _data.value.ToString() + "%";
		}
	}
}
