/*
 * Fills one group tile in the special match list. Setup stores the group data and checks its
 * runtime type to run either the raid variant or the special-match variant. Each variant sets the
 * name, the time-left labels, the sprites and the limit-area colour. Both variants also store the
 * scene, which OnSelectGroup later uses to record the selection and open the detail view, so a
 * setup variant must run before selection.
 */
using UnityEngine;
using System;
using Network;
using DataBase;

public class MatchGroup : MonoBehaviour
{
	/// <summary>
	/// グループ名
	/// </summary>
	[SerializeField]
	private UILabel nameLabel;
	/// <summary>
	/// 期間
	/// </summary>
	[SerializeField]
	private UILabel matchLimitLabel;
	/// <summary>
	/// 期間(ガチャ)
	/// </summary>
	[SerializeField]
	private UILabel gachaLimitLabel;	
	[SerializeField]
	private UILabel raidBossLabel;
	/// <summary>
	/// 背景画像
	/// </summary>
	[SerializeField]
	private UISprite background;
	/// <summary>
	/// 背景血画像
	/// </summary>
	[SerializeField]
	private UISprite logo;
	[SerializeField]
	private UISprite limitArea;

	/// <summary>
	/// マッチング任意個別データ.
	/// </summary>
	public MatchGroupData GroupData { get; set; }
	/// <summary>
	/// シーン.
	/// </summary>
	private SpecialMatchScene scene;
	/// <summary>
	/// Setup the specified GachaGroup.
	/// </summary>
	/// <param name="_scene">Scene.</param>
	/// <param name="_group">Group.</param>
	/// <param name="_gacha1">Gacha1.</param>
	/// <param name="_gacha2">Gacha2.</param>
	public void Setup(SpecialMatchScene _scene, MatchGroupData _group, GachaData _gacha1, GachaData _gacha2)
	{
		// Stored before the type check, so a group of neither type still becomes GroupData, though
		// no label or sprite is set for it.
		GroupData = _group;

		// Raid is tested first, so a group that passes both checks takes the raid path.
		if (_group is RaidGroupData)
		{
			SetupRaid(_scene, (RaidGroupData)_group, _gacha1, _gacha2);
		}
		else if (_group is SpecialMatchGroupData)
		{
			SetupSpecialMatch(_scene, (SpecialMatchGroupData)_group, _gacha1, _gacha2);
		}
	}

	/// <summary>
	/// 共闘設定.
	/// </summary>
	/// <param name="_scene"></param>
	/// <param name="_group"></param>
	/// <param name="_gacha1"></param>
	/// <param name="_gacha2"></param>
	private void SetupSpecialMatch(SpecialMatchScene _scene, SpecialMatchGroupData _group, GachaData _gacha1, GachaData _gacha2)
	{
		scene = _scene;

		nameLabel.text = SpecialMatchGroupNames.Change(_group.group_id);

		// Remaining time is measured against local now at the moment of setup. A group that has
		// already ended gives a negative span here.
		TimeSpan time = _group.end_at_time - DateTime.Now;
		matchLimitLabel.text = MatchUtility.GetTimeCount(time);
		background.spriteName = "Box04_bg";
		logo.spriteName = "bg2";
		limitArea.color = new Color32(47, 47, 47, 255);
		raidBossLabel.gameObject.SetActive(false);

		// The first gacha wins when both exist. With neither, the gacha label is blanked and the
		// gacha time is skipped.
		var gacha = _gacha1 ?? _gacha2;
		if (gacha == null)
		{
			gachaLimitLabel.text = string.Empty;
			return;
		}

		time = gacha.end_at_time - DateTime.Now;
		gachaLimitLabel.text = MatchUtility.GetTimeCount(time);
	}

	/// <summary>
	/// レイド戦設定.
	/// </summary>
	/// <param name="_scene"></param>
	/// <param name="_group"></param>
	/// <param name="_gacha1"></param>
	/// <param name="_gacha2"></param>
	public void SetupRaid(SpecialMatchScene _scene, RaidGroupData _group, GachaData _gacha1, GachaData _gacha2)
	{
		scene = _scene;
		
		nameLabel.text = RaidGroupNames.Change(_group.group_id);
		
		TimeSpan time = _group.end_at_time - DateTime.Now;
		matchLimitLabel.text = MatchUtility.GetTimeCount(time);
		background.spriteName = "Box03_bg";
		logo.spriteName = "bg1";
		limitArea.color = new Color32(84, 0, 0, 255);
		raidBossLabel.gameObject.SetActive(true);

		var gacha = _gacha1 ?? _gacha2;
		if (gacha == null)
		{
			gachaLimitLabel.text = string.Empty;
			return;
		}

		time = gacha.end_at_time - DateTime.Now;
		gachaLimitLabel.text = MatchUtility.GetTimeCount(time);
	}
	
	/// <summary>
	/// OnSelectGroup.
	/// </summary>
	public void OnSelectGroup()
	{
		if (GroupData != null)
		{
			// A null GroupData leaves the scene's previous selection in place, yet the detail view
			// still opens.
			scene.SelectGroup = GroupData;
		}
		scene.NextView<MatchDetailView>();
	}
}
