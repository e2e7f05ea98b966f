/*
 * Shows a season-end announcement popup for a championship or quest result, stepping through
 * ranking, next-placement and reward pages. Each PopUp overload fills the shared AnnounceData,
 * sets the starting page and draws the header. OnClickDisp then advances one page per click; after
 * the last page it hides the root and runs the stored callback. Every page change also swaps the
 * navigator image by loading a texture from an asset bundle.
 */
using UnityEngine;
using System;

using DataBase;

//シーズン毎リーグ、大会告知UI
public class AnnouncementWindow : MonoBehaviour
{
	//表示のタイプ
	enum DispType
	{
		Ranking,	// ランキング
		Next,		// 次回
		Reward,		// 報酬
	}

	//ナビタイプ
	enum NaviType
	{
		Normal,			//通常
		Description,	//促し
		Smile,			//微笑
		Think			//考え
	}

	#region Inspector設定項目

	//表示タイプ
	[SerializeField, Header ("--- 現在の表示タイプ ---")]
	private DispType m_Disp;

	[Header ("--- UIRoot ---")]
	public GameObject m_UIRoot        			; //親オブジェクト

	[Header ("--- タイトル ---")]
	public UILabel m_Title       		;		//「◯◯リーグ」or「/◯◯大会」

	[Header ("--- 大会名orリーグ名 ---")]
	public UILabel m_MainName       	;		//「◯◯リーグ」or「/◯◯大会」
	public UILabel m_SubName;					//「×部」or「予選リーグ」

	[Header ("--- ランキング情報 ---")]
	public GameObject m_RankingSet;				// ランキングセット
	public UILabel m_CategoryOrReague;			// カテゴリorリーグ
	public UILabel m_CategoryOrReagueSub;		// カテゴリorリーグ
	public UILabel m_RankingValue;				// 順位テキスト
	public UISprite m_RankingValueSingle;		// 順位スプライト(１桁用)
	public GameObject m_RankingValueDouble;		// 順位スプライト(10位用)
	public UILabel m_RankSubLabel;				//ランク下部ラベル
	public UILabel m_RankBottomLabel;			//ランク一番下ラベル

	[Header ("--- 次回情報 ---")]
	public GameObject m_NextSet;				// 次回情報
	public UILabel m_NextCategoryOrReagueTop;	// 次回カテゴリorリーグ上部
	public UILabel m_NextCategoryOrReagueCenter;// 次回カテゴリorリーグ中央
	public UILabel m_NextCategoryOrReagueBottom;// 次回カテゴリorリーグ下部

	[Header ("--- 褒賞メッセージ ---")]
	public UILabel m_Message;					//褒賞メッセージ

	[SerializeField, Header ("--- クエスト用 ---")]
	private GameObject m_QuestRewardSet;		//クエスト用報酬セット
	[SerializeField]
	private UILabel m_QuestPoints;				//クエスト報酬ポイント
	[SerializeField]
	private UILabel m_QuestDescTop;				//クエスト文章上

	[Header ("--- ナビ ---")]
	public UITexture m_Navi;					//ナビ画像
	
	#endregion

	public Action callback;						//コールバック
	/// <summary>
	/// Indexed by the NaviType value, so the array order must match the enum order: Normal picks
	/// the first entry and Think the fourth.
	/// </summary>
	private readonly string[] m_NaviType		// ナビタイプ
		= new string[] { "navi01_1", "navi02_1", "navi03_1", "navi04_1" };

	private AnnounceData m_Data = new AnnounceData();//レスポンス
	
	//大会用表示
	public void PopUp(Network.ChampionshipPreviousResultData _data , Action _callback = null)
	{
		if (_data == null)
		{
			return;
		}

		m_Data.DataSet(_data);
		m_Disp = DispType.Ranking;

		callback = _callback;

		Draw();
	}

	//クエスト月間結果用表示
	public void PopUp(Network.QuestUserMonthlyResultData _data , Action _callback = null)
	{
		if (_data == null)
		{
			return;
		}
		
		callback = _callback;
		
		// The monthly popup starts on the ranking page with the quest reward set hidden. That set
		// appears only when OnClickDisp reaches the reward page.
		m_RankingSet.SetActive(true);
		m_QuestRewardSet.SetActive(false);
		
		m_Data.DataSet(_data);
		
		m_Disp = DispType.Ranking;
		
		Draw();
		
		// The quest texts are set after Draw. The points line formats the monthly score with the
		// same text key the weekly popup uses.
		m_QuestDescTop.text = TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_MONTHLY_MESSAGE");
		m_QuestPoints.text = TextRecouceCheckKey.CheckTextResourcesKey(
			"QUEST_ANNOUNCEMENT_WEEKLY_GET_POINT", string.Empty
			, _data.league_up_down.score);
	}

	//クエスト週間結果用表示
	public void PopUp(Network.QuestUserWeeklyResultData _data , int _league_id, Action _callback = null)
	{
		if (_data == null)
		{
			return;
		}
		
		callback = _callback;
		
		m_Data.DataSet(_data, _league_id);
		
		// Weekly results start directly on the reward page, so the first OnClickDisp closes the
		// window.
		m_Disp = DispType.Reward;

		//説明文章を挿入
		m_RankingSet.SetActive(false);
		m_QuestDescTop.text = TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_WEEKLY_MESSAGE");
		m_QuestPoints.text = TextRecouceCheckKey.CheckTextResourcesKey(
			"QUEST_ANNOUNCEMENT_WEEKLY_GET_POINT", string.Empty
			, _data.score);

		// Draw(false) sets only the header and leaves the ranking page inactive. SetRewardInfo
		// then shows the quest reward set.
		Draw(false);
		
		SetRewardInfo();
	}
	
	/// <summary>
	/// Draw
	/// </summary>
	/// <param name="setRanking">ランクを表示するかどうか</param>
	private void Draw(bool setRanking = true)
	{
		if (m_Data == null)
		{
			return;
		}
		
		m_UIRoot.SetActive(true);
		m_Title.text = m_Data.title;
		m_MainName.text = m_Data.mainName;
		m_SubName.text = m_Data.subName;

		// Quest headers have no sub name, so the main name is moved to a fixed position and the
		// sub label is hidden.
		if (m_Data.announceType == AnnounceType.Quest)
		{
			m_MainName.transform.localPosition = new Vector3 (0f,90f,0f);
			m_SubName.gameObject.SetActive(false);
		}

		//リザルト以外の表示の場合はランクに触れない。
		if(!setRanking) return;

		// ランキング挿入
		SetRankingInfo();
	}

	//ボタンで表示切替
	public void OnClickDisp()
	{
		// Page order is Ranking, then Next only when a next category or league is set, then Reward
		// only when the reward flag is set. Reaching the end from any page hides the root and runs
		// the callback. Example: with next league 0 and itemId 1, the clicks go Ranking, Reward,
		// close.
		switch (m_Disp)
		{
			case DispType.Ranking:
				if (m_Data.nextCategoryOrReague != 0)
				{
					m_Disp = DispType.Next;
					SetNextInfo();
				}
				else if (m_Data.itemId != 0)
				{
					m_Disp = DispType.Reward;
					SetRewardInfo();
				}
				else
				{
					m_UIRoot.SetActive(false);
					if (callback != null)
					{
						callback();
					}
				}
				break;
			
			case DispType.Next:
				if (m_Data.itemId != 0)
				{
					m_Disp = DispType.Reward;
					SetRewardInfo();
				}
				else
				{
					m_UIRoot.SetActive(false);
					if (callback != null)
					{
						callback();
					}
				}
				break;
			
			case DispType.Reward:
				m_UIRoot.SetActive(false);
				if (callback != null)
				{
					callback();
				}
				break;
		}
	}

	//ランキング告知挿入
	private void SetRankingInfo()
	{
		m_RankingSet.SetActive(true);
		//ナビを通常にセット
		ChangeNavi(NaviType.Normal);

		//カテゴリorリーグによる表示切替
		if (m_Data.announceType == AnnounceType.Championship)
		{
			m_CategoryOrReague.text = CategoryUtility.GetName(m_Data.nowCategoryOrReague);
			m_CategoryOrReague.color = CategoryUtility.GetCategoryColor(m_Data.nowCategoryOrReague);
		}
		else
		{
			m_CategoryOrReague.text = CategoryUtility.GetReagueName(m_Data.nowCategoryOrReague);
		}

		//順位切替(圏外・1桁・10位・２桁以上)
		m_RankingValue.gameObject.SetActive(false);
		m_RankingValueSingle.gameObject.SetActive(false);
		m_RankingValueDouble.SetActive(false);
		m_RankSubLabel.gameObject.SetActive(true);
		// Every rank display is hidden first, so only the one chosen here stays visible. Rank 0 or
		// below shows the out-of-rank text without the sub label. Ranks 1 to 9 use a digit sprite,
		// so rank 7 selects "number_count_7". Exactly 10 uses a dedicated object. Ranks 11 and
		// above are shown as plain label text.
		if (m_Data.rank <= 0)
		{
			m_RankingValue.gameObject.SetActive(true);
			m_RankingValue.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_RANK_ORDER_RANK_OUTSIDE");
			m_RankSubLabel.gameObject.SetActive(false);
		}
		else if (m_Data.rank < 10)
		{
			m_RankingValueSingle.gameObject.SetActive(true);
			m_RankingValueSingle.spriteName = "number_count_" + m_Data.rank;
		}
		else if (m_Data.rank == 10)
		{
			m_RankingValueDouble.SetActive(true);
		}
		else
		{
			m_RankingValue.gameObject.SetActive(true);
			m_RankingValue.text = m_Data.rank.ToString();
		}
	}
	
	//次回表示
	private void SetNextInfo()
	{
		m_RankingSet.SetActive(false);
		m_NextSet.SetActive(true);
		//ナビを微笑みにセット
		ChangeNavi(NaviType.Smile);

		//カテゴリorリーグによる表示切替
		if (m_Data.announceType == AnnounceType.Championship)
		{
			// For championships the top line formats the next phase number into its text key, and
			// the center shows the next category name.
			m_NextCategoryOrReagueTop.text = TextRecouceCheckKey.CheckTextResourcesKey(
				"CHAMPIONSHIP_ANNOUNCEMENT_NEXT_CATEGORY", "",m_Data.nextPhase);
			m_NextCategoryOrReagueCenter.text = CategoryUtility.GetName(m_Data.nextCategoryOrReague,false);
		}
		else
		{
			m_NextCategoryOrReagueTop.text = TextDataManagerBase<TextResources>.Change("QUEST_ANNOUNCEMENT_NEXT_LEAGUE_MESSAGE");
			m_NextCategoryOrReagueCenter.text = CategoryUtility.GetReagueName(m_Data.nextCategoryOrReague,false);
		}
		// The center label color is the same for every announcement, taken from category index 3.
		m_NextCategoryOrReagueCenter.color = CategoryUtility.GetCategoryColor(3);
	}

	//報酬表示
	private void SetRewardInfo()
	{
		m_RankingSet.SetActive(false);
		m_NextSet.SetActive(false);

		ChangeNavi(NaviType.Description);

		// Championships show a reward message label. Quests show the quest reward set, whose texts
		// the PopUp overloads filled beforehand.
		if (m_Data.announceType == AnnounceType.Championship)
		{
			m_Message.gameObject.SetActive(true);
			m_Message.text = TextDataManagerBase<TextResources>.Change("CHAMPIONSHIP_ANNOUNCEMENT_REWARD_MESSAGE");
		}
		else
		{
			m_QuestRewardSet.SetActive(true);
		}
	}
	//ナビ差し替え

	private void ChangeNavi (NaviType _type)
	{
		string path = "2DAssets/Navi";
		// A new loader component is added on every call and destroyed in its own load callback, so
		// several navi changes in a row each own a separate loader.
		AssetBundleLoader loader = this.gameObject.AddComponent<AssetBundleLoader>();

		// A bundle already stored locally is loaded directly; otherwise the loader's download
		// coroutine runs on this window.
		if( loader.CheckFile(path) )
			loader.LocalLoad( path , bundle => 
			               {
								Texture texture = bundle.Load(m_NaviType[(int)_type] + ".png") as Texture;
								Transform trans = m_Navi.transform;
								// MakePixelPerfect resizes the widget to the texture, and
								// restoring the saved scale afterwards keeps the transform's scale
								// unchanged. Unload(false) frees the bundle while keeping the
								// loaded texture.
								Vector3 localScale = trans.localScale;
				
								m_Navi.mainTexture = texture;
								m_Navi.MakePixelPerfect();
				
								trans.localScale = localScale;
				
								bundle.Unload(false);
								GameObject.Destroy(loader);
			               });
		else
			StartCoroutine(loader.Load(path, bundle => {
				Texture texture = bundle.Load(m_NaviType[(int)_type] + ".png") as Texture;
				Transform trans = m_Navi.transform;
				Vector3 scale = trans.localScale;
				
				m_Navi.mainTexture = texture;
				m_Navi.MakePixelPerfect();
				
				trans.localScale = scale;
				
				bundle.Unload(false);
				GameObject.Destroy(loader);
			}));
	}
}
