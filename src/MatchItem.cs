using UnityEngine;
using DataBase;

/// <summary>
/// One selectable match row in the detail view.
/// </summary>
public class MatchItem : MonoBehaviour
{
	private int match_id;
	/// <summary>
	/// MatchDetailView.
	/// </summary>
	private MatchDetailView view;
	/// <summary>
	/// 選択中のマッチデータ
	/// </summary>
	private SpecialMatchData data;
	/// <summary>
	/// マッチ名
	/// </summary>
	[SerializeField]
	private UILabel matchName;
	/// <summary>
	/// 消費コスト
	/// </summary>
	[SerializeField]
	private UILabel cost;
	/// <summary>
	/// 背景画像
	/// </summary>
	[SerializeField]
	private UISprite background;

	/// <summary>
	/// Setup the specified _data and _bgChange.
	/// </summary>
	/// <param name="_data">Data.</param>
	/// <param name="_bgChange">If set to <c>true</c> background chnage.</param>
	public void Setup(MatchDetailView _view, SpecialMatchData _data, bool _bgChange)
	{
		view = _view;
		data = _data;
		matchName.text = SpecialMatchNames.Change(_data.special_match_id);
		cost.text = TextResources.Change("SPECIAL_MATCH_COST") + data.match_point_cost;
		// Callers alternate this flag to stripe the rows between the two table backgrounds.
		background.spriteName = _bgChange ? "Table_bg01" : "Table_bg02";
	}

	/// <summary>
	/// Ons the select item.
	/// </summary>
	public void OnSelectItem()
	{
		// Setup must have run first, or view and data are null here.
		view.OnSelectMatch(data);
	}
}
