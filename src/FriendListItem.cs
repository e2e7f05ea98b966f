using System;
using DataBase;
using Network;
using UnityEngine;

/// <summary>
/// One row of the friend scene's list (friends, requests, search results): team logo, nickname,
/// level and last login. A tap opens that user's owner detail in the scene.
/// </summary>
public class FriendListItem : MonoBehaviour
{
	[SerializeField]
	[Header("---ニックネーム")]
	private UILabel NameLabel;

	[SerializeField]
	[Header("---レベル")]
	private UILabel LevelLabel;

	[SerializeField]
	[Header("---最終ログイン")]
	private UILabel LoginLabel;

	[SerializeField]
	[Header("---チームロゴ")]
	private UISprite Logo;

	[SerializeField]
	[Header("---リスト背景")]
	private UISprite Background;

	private FriendScene m_scene;

	private FriendData m_data;

	public FriendData Data
	{
		get { return m_data; }
	}

	public void Setup(FriendScene in_scene, FriendData in_data, int in_index)
	{
		m_scene = in_scene;
		m_data = in_data;

		NameLabel.text = in_data.nickname;
		LevelLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_TEAM_LEVEL") + in_data.level;
		LoginLabel.text = TextDataManagerBase<TextResources>.Change("COMMON_LAST_LOGIN") + GetDrawDateTime(in_data.logged_in_at_time);
		Logo.spriteName = ManagerBase<OriginalTeams, OriginalTeamData>.Get(in_data.original_team_id).team_logo_id;
		// Rows alternate Table_bg01 and Table_bg02, as in the other lists.
		Background.spriteName = string.Format("Table_bg{0:D2}", (in_index % 2) + 1);
	}

	private void OnClick()
	{
		if (m_scene != null && m_data != null)
		{
			m_scene.OnClickListItem(m_data.user_id);
		}
	}

	/// <summary>
	/// 最終ログインからの経過 : 日 / 時間 / 1時間未満
	/// </summary>
	private string GetDrawDateTime(DateTime in_dateTime)
	{
		TimeSpan timeSpan = DateTime.Now - in_dateTime.ToLocalTime();

		if (timeSpan.Days > 0)
		{
			return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_DAY", "{0}日前/", timeSpan.Days);
		}
		if (timeSpan.Hours > 0)
		{
			return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_HOURS", "{0}時間前/", timeSpan.Hours);
		}
		return TextRecouceCheckKey.CheckTextResourcesKey("FRIENDLYMATCH_LASTLOGIN_MINUTE", "１時間未満前/");
	}
}
