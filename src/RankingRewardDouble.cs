/*
 * Fills one reward row that includes a player reward: a heading from the rank range or stats type,
 * the item slots, and a player face and name. RewardList instantiates it for rows with a non-zero
 * player_id and calls SetRewad once.
 */
using UnityEngine;
using DataBase;

public class RankingRewardDouble : MonoBehaviour
{
	#region SerializeField
	[SerializeField, Header( "--- ヘッダー ---" )]
	private UILabel m_Heading;

	#region プレイヤー褒賞関連
	[SerializeField, Header( "--- プレイヤー褒賞関連 ---")]
	private UITexture m_PlayerBackIcon;
	[SerializeField]
	private UITexture m_PlayerTex;
	[SerializeField]
	private UILabel m_PlayerName;
	#endregion

	#region アイテム褒賞関連
	[Header("--- アイテム褒賞関連 ---")]
	public GameObject[] m_Items;
	public UITexture[] m_ItemsSprite;
	public UILabel[] m_ItemValue;
	#endregion
	#endregion

	#region メソッド

	#region PlayerReward
	/// <summary>
	/// ListをInstantiateする時にデータを入れるメソッド
	/// </summary>
	/// <param name="_data"></param>
	public void SetRewad( RewardListData _data )
	{
		// player
		#region player
		ItemUtility.UpdateItemIcon( m_PlayerBackIcon, "item_icon00_player" );

		// Zero means no player; the last award with a non-zero player_id wins.
		int playerId = 0;
		#endregion


		// item
		#region item
		int cnt = 0;
		#endregion



		// A Ranking range of 4 to 10 reads 4~10 plus the place suffix, and rank_end 0 makes the
		// range open-ended, e.g. 11 plus the suffix, then ~.
		if( _data.rank_start != _data.rank_end )
		{
			string strOption = string.Empty;
			string str = string.Empty;
			switch( _data.list_type )
			{
				case RewardListData.ListType.Ranking:
					strOption = TextDataManagerBase<TextResources>.Change( "COMMON_PLACE" );
					break;
				case RewardListData.ListType.Point:
					strOption = TextDataManagerBase<TextResources>.Change( "COMMON_POINTS_ENGLISH" );
					break;
			}

			if( _data.rank_end != 0 )
			{
				str = _data.rank_start + "~" + _data.rank_end + strOption;
			}
			else
			{
				str = _data.rank_start + strOption + "~";
			}
			m_Heading.text = str;
		}
		else
		{
			// With equal bounds, Ranking and Point rows, which precede StatsMvp in the enum, get
			// the single-rank text. Stats rows built with rank 0 to 0 get their fixed labels from
			// the switch instead.
			if( _data.list_type < RewardListData.ListType.StatsMvp )
			{
				m_Heading.text = string.Format( TextDataManagerBase<TextResources>.Change( "NX_CHAMPIONSHIP_AWARD_RANK" ), _data.rank_start );
			}

			switch( _data.list_type )
			{
				case RewardListData.ListType.StatsMvp:
					m_Heading.text = TextDataManagerBase<TextResources>.Change( "CHAMPIONSHIP_AWARD_STATS_MVP" );
					break;
				case RewardListData.ListType.StatsPlayer:
					m_Heading.text = TextDataManagerBase<TextResources>.Change( "CHAMPIONSHIP_AWARD_STATS_SAME" );
					break;
			}
		}

		// All slots are hidden first, so the row shows only this data's items.
		for( int i = 0; i < m_Items.Length; i++ )
		{
			m_Items[i].SetActive( false );
		}

		foreach( var awaerd in _data.awards )
		{
			// 報酬プレイヤーがあるか確認
			if( awaerd.player_id != 0 )
			{
				playerId = awaerd.player_id;
			}

			if( awaerd.item_id != 0 )
			{
				// Item awards fill slots from 0 in order, so cnt also counts the items shown.
				m_Items[cnt].SetActive( true );
				Debug.Log( "itemID = " + awaerd.item_id );
				ItemUtility.UpdateItemIcon( m_ItemsSprite[cnt], ManagerBase<Items, ItemData>.Get( awaerd.item_id ).icon );

				m_ItemValue[cnt].text = "×" + awaerd.cnt.ToString();
				cnt++;
			}
		}

		if( playerId != 0 )
		{
			Debug.Log( "playerId = " + playerId );
			// The face is fetched at 256 by 256 using the user's original team id.
			m_PlayerTex.mainTexture = TextureManager.GetFaceTexture(
				playerId,
				GameStateManager.Instance.User.Value.original_team_id,
				true,
				false,
				false,
				true,
				256,
				256,
				null,
				TextureManager.TextureType.Face );

			var playerData = ManagerBase<Players, PlayerData>.Get( playerId );

			// The name, the rarity colour string, a star and the rarity text are joined into one
			// label.
			m_PlayerName.text =
				PlayerNames.ChangeFromSamePlayerId( playerData.same_player_id ) +
				PlayerDataUtility.GetPlayerRarityColorString( playerId ) + " ★" +
				ManagerBase<Rarities, RarityData>.Get( playerData.rarity_id ).rarity;
		}
	}
	#endregion

	#endregion
}
