/*
 * Fills and animates the scrolling list of draft or gacha results, and forwards taps on entries
 * and on the next button to callbacks from the caller. SetupData stores those callbacks,
 * subscribes OnListClick to the list's button event, and builds the list at once through a
 * coroutine unless IsDrawPopup is set, in which case ListNotAnimation or ListAnimation builds it
 * later. ListAnimation hides the pooled rows and tweens in the first one, and each finished tween
 * calls Nextanimation to bring in the next row until the last. While m_isResetPosition is set,
 * Update keeps re-applying the scroll pivot, and Reset removes the subscription and clears the
 * list.
 */
using System;
using System.Collections;
using System.Collections.Generic ;
using UnityEngine;
using System.Linq ;


public class DraftResultList : MonoBehaviour
{
	[SerializeField]
	[HeaderAttribute("リザルト複数回時用のリスト")]
	private CListPoolCreator ResultList;

	[SerializeField]
	[HeaderAttribute("拡縮アニメーション用")]
	private TweenScale TwScale ;

	[HeaderAttribute("背景の白グラデーション用")]
	[SerializeField]
	private TweenAlpha TwAlpha ;

	private TweenPosition TwPos ;

	[SerializeField]
	[HeaderAttribute("ドラフト結果画面の説明文")]
	private UILabel DraftResultDescription;

	private CallBackListTouch m_callback ;

	public delegate void CallBackListTouch(int in_index); 

	/// <summary>
	/// Set by ListAnimation and cleared by Reset; while it is set, both SetupData overloads return
	/// before touching the callbacks or the list.
	/// </summary>
	private bool m_isRun = false ;

	private int m_selectIndex = 0 ;

	private System.Action m_nextStep ;

	/// <summary>
	/// While true, Update forces the scroll view's content pivot to m_poolListPivot every frame
	/// and, until m_isAnimationFinish is set, also resets its position.
	/// </summary>
	private bool m_isResetPosition = false ;
	
	/// <summary>
	/// Set when the list is built without row animation or when Nextanimation reaches the last row;
	/// it stops Update's per-frame ResetPosition.
	/// </summary>
	private bool m_isAnimationFinish = false ;

	/// <summary>
	/// Makes the list reposition in Nextanimation happen only once per SetupData call.
	/// </summary>
	private bool m_isFristSwap = false ;

	/// <summary>
	/// Player entries built by the array overload of SetupData; Reset clears them and, when called
	/// from OnDestroy, trims the list and sets it to null.
	/// </summary>
	private List<Network.UserPlayerData> m_getUserPlayerList = new List<Network.UserPlayerData>() ;

	private UIWidget.Pivot m_poolListPivot = UIWidget.Pivot.Center ;

	public bool IsDrawPopup
	{
		get;
		set;
	}

	public bool Active
	{
		get{ return gameObject.activeSelf ; }
		set{ gameObject.SetActive(value); }
	}

	//ドラフトしたアイテムのアイテムドロップ前に間に挟むのでブールを調達
	public bool isItemDropWindow { get; set; }
	
	void Update()
	{
		if(m_isResetPosition)
		{
			ResultList.ScrollView.contentPivot = m_poolListPivot ;
			if(!m_isAnimationFinish)
			{
				ResultList.ScrollView.ResetPosition();
			}
		}
	}

	void OnDestroy()
	{
		Reset(true);
	}

	/// <summary>
	/// Returns the component to its pre-setup state so SetupData can run again. Unsubscribing here
	/// keeps OnListClick from being added twice by the next setup. With in_isDestory true, the list
	/// is killed with false and the player list is released.
	/// </summary>
	public void Reset(bool in_isDestory = false)
	{
		m_isRun = false ;
		
		IsDrawPopup = false ;
		
		m_isResetPosition = false ;
		
		m_poolListPivot = UIWidget.Pivot.Center ;

		ResultList.InfiniteItemItemIsButtonPushEvent -= OnListClick ;

		ResultList.kill(!in_isDestory);

		if(m_getUserPlayerList != null)
		{
			m_getUserPlayerList.Clear();

			if(in_isDestory)
			{
				m_getUserPlayerList.TrimExcess();
				m_getUserPlayerList = null;
			}
		}
	}

	/// <summary>
	/// Sets the description from the DRAFT_RESULT key with the localized gacha or draft name, then
	/// plays the scale tween; _isGacha only chooses which name table in_nameKey is looked up in.
	/// </summary>
	public void Open(string in_nameKey, bool _isGacha = false)
	{
		if(_isGacha) {	//ハキられた場合
			//テキストを弄ってハキ結果だと示す
			DraftResultDescription.text = TextRecouceCheckKey.CheckTextResourcesKey
				( "DRAFT_RESULT"
				, "{0}結果/"
				, DataBase.TextDataManagerBase<DataBase.GachaNames>.Change( in_nameKey ) );
			//NGUI上でのガチャとドラフトの差はこれのみです。
		} else {	//ドラフトされた場合
			//テキストを弄ってドラフト結果だと示す
			DraftResultDescription.text = TextRecouceCheckKey.CheckTextResourcesKey
				( "DRAFT_RESULT"
				, "{0}結果/"
				, DataBase.TextDataManagerBase<DataBase.DraftNames>.Change( in_nameKey ) );
		}

		TwScale.PlayForward();
	}

	/// <summary>
	/// Player ids the database cannot resolve are skipped, so the list can be shorter than
	/// in_getPlayerArray. Each entry keeps the result's level, and its exp is zeroed by
	/// CopyUserPlayerData.
	/// </summary>
	public void SetupData(Network.LeveledPlayerData[] in_getPlayerArray, CallBackListTouch in_callback, System.Action in_nextStep )
	{
		m_isFristSwap = false ;

		// 即時リザルト対策
		if(m_isRun)
		{
			return ;
		}

		m_isAnimationFinish = false ;
		
		m_callback = in_callback ;
		
		m_nextStep = in_nextStep ;
		
		ResultList.InfiniteItemItemIsButtonPushEvent += OnListClick ;

		for(int i=0; i<in_getPlayerArray.Length; i++)
		{
			DataBase.PlayerData tmpPlayerData = DataBase.ManagerBase<DataBase.Players, DataBase.PlayerData>.Get(in_getPlayerArray[i].player_id);
			if(tmpPlayerData != null)
			{
				m_getUserPlayerList.Add( CopyUserPlayerData(tmpPlayerData, in_getPlayerArray[i].level) );
			}
		}
		
		// With a popup pending, nothing is built here; ListNotAnimation or ListAnimation builds
		// the list later from m_getUserPlayerList.
		if( !IsDrawPopup )
		{
			StartCoroutine( CreateResultList() );
		}
	}

	/// <summary>
	/// Gacha overload: the target data goes to the list unchanged, and each row decides in
	/// DraftResultListItem.setUpListData whether to show a player or an item. Nothing is stored in
	/// m_getUserPlayerList.
	/// </summary>
	public void SetupData(List<Network.UserGetTargetData> _getTargetList, CallBackListTouch _callback, System.Action _nextStep)
	{
		m_isFristSwap = false;

		// 即時リザルト対策
		if(m_isRun)
		{
			return;
		}

		m_isAnimationFinish = false;

		m_callback = _callback;

		m_nextStep = _nextStep;

		ResultList.InfiniteItemItemIsButtonPushEvent += OnListClick;

		if(!IsDrawPopup)
		{
			StartCoroutine(CreateResultList(_getTargetList));
		}
	}

	public void ListNotAnimation()
	{
		StartCoroutine( CreateResultList() );
	}

	/// <summary>
	/// Shows the short loading overlay until the list reports IsFinishedRefresh.
	/// m_isAnimationFinish is set first so that Update stops resetting the scroll position.
	/// </summary>
	private IEnumerator CreateResultList()
	{
		LoadingManager.Instance.ShortLoadingDraw(true);
		
		m_isAnimationFinish = true ;
		
		ResultList.initTableView(new System.Collections.ArrayList(m_getUserPlayerList.ToArray()));

		while(!ResultList.IsFinishedRefresh)
		{
			yield return true ;
		}
		
		LoadingManager.Instance.DestroyObj();
	}

	private IEnumerator CreateResultList(List<Network.UserGetTargetData> _getTargetList)
	{
		LoadingManager.Instance.ShortLoadingDraw(true);

		m_isAnimationFinish = true;

		ResultList.initTableView(new System.Collections.ArrayList(_getTargetList.ToArray()));

		while(!ResultList.IsFinishedRefresh)
		{
			yield return true;
		}

		LoadingManager.Instance.DestroyObj();
	}

	/// <summary>
	/// Builds the list and starts the row-by-row reveal. Every pooled row is hidden first, and only
	/// the first row is tweened here, to half the panel's view height; Nextanimation drives each
	/// later row. Setting m_isRun makes SetupData ignore further calls until Reset.
	/// </summary>
	public void ListAnimation()
	{
		ResultList.initTableView(new System.Collections.ArrayList(m_getUserPlayerList.ToArray()));

		ResultList.ScrollView.contentPivot = UIWidget.Pivot.Center ;
	

		m_isRun = true ;

		// Compares the entry count with how many cells fit the view; for example, a view 600 high
		// with cells 100 high fits 6, so 5 entries keep the center pivot.
		if(m_getUserPlayerList.Count < ResultList.ScrollView.panel.GetViewSize().y / ResultList.CellHegiht)
		{
			m_poolListPivot = UIWidget.Pivot.Center ;
		}

		List<Transform> tmpList  = ResultList.ItemPool ;

		foreach(Transform tmpPool in tmpList)
		{
			tmpPool.gameObject.SetActive(false) ;
		}

		//ここからInfiniteを再生成するときのギミック
		ResultList.IsScrollBarTouch = false;

		ResultList.ScrollView.enabled = true;

		ResultList.ScrollView.ResetPosition();

		m_isResetPosition = true;

		DraftResultListItem item = ResultList.ItemPool[0].GetComponent<DraftResultListItem>();

		if(item != null)
		{
			float positionY = ResultList.ScrollView.panel.GetViewSize().y / 2.0f;

			item.PlayTween(positionY,Nextanimation);
		}
	}

	/// <summary>
	/// Runs when a row's tween finishes, receiving that row's data index and pool position. At the
	/// last entry, it shows the used pooled rows again and marks the animation finished. Otherwise,
	/// it hides the next slot, positions it and tweens it in, which chains back here. Slots are
	/// reused modulo PoolCount; for example, with 8 pooled rows, entry 9 uses slot 1.
	/// </summary>
	public void Nextanimation(int in_itemIndex,int in_itemNumber)
	{
		m_isResetPosition = false;

		int dataBaseCount = ResultList.ListCount ;
		int PoolCount = ResultList.ItemPool.Count ;

		ResultList.ScrollView.enabled = true;

		UICenterOnChild tmpChildCenter = ResultList.Table.GetComponent<UICenterOnChild>();

		if(in_itemIndex + 1 <= dataBaseCount )
		{
			tmpChildCenter.CenterOn(ResultList.ItemPool[(in_itemIndex+1) % PoolCount].transform);
		}

		if(dataBaseCount - 1 <= in_itemIndex)
		{
			// Only as many slots as there are entries are shown again; for example, 3 entries with
			// 8 pooled rows shows slots 0 to 2.
			int emptyItemCount = PoolCount > dataBaseCount ? dataBaseCount : PoolCount ; 
			
			for(int i = 0;i < emptyItemCount;i++)
			{
				Transform tmpTarnsofm = ResultList.ItemPool[i];
				tmpTarnsofm.gameObject.SetActive(true);
			}

			m_isResetPosition = true ;
			
			m_isAnimationFinish = true ;
		}
		else
		{
			ResultList.ItemPool[(in_itemIndex+1) % PoolCount].gameObject.SetActive(false);
			
			// 初回時アニメーションしないでポジションを戻す
			if(in_itemIndex+1 >= ResultList.ScrollView.panel.GetViewSize().y /ResultList.CellHegiht-1)
			{
				
				// From this row on, the list shifts up one cell per step instead of resetting the
				// scroll view, and the pivot becomes Bottom. For example, a 600-high view with
				// 100-high cells gives a threshold of 5, which is first met when in_itemIndex is
				// 4.
				m_isResetPosition = false;

				m_poolListPivot = UIWidget.Pivot.Bottom ;

				if(!m_isFristSwap)
				{
					ResultList.CallRepositionList();
					
					m_isFristSwap = true ;
				}

				// Raises the list by one cell height, and the clip offset below is lowered by the
				// same amount to match.
				ResultList.transform.localPosition = 
					new Vector3(ResultList.transform.localPosition.x,
					            ResultList.transform.localPosition.y + ResultList.CellHegiht,
					            ResultList.transform.localPosition.z);
				// スクロールビューはプールされたアイテムを一つ隠すためにクリップポジションの位置を調整
				ResultList.ScrollView.panel.clipOffset = 
					new Vector2( 0 , ResultList.ScrollView.panel.clipOffset.y - ResultList.CellHegiht);

				DraftResultListItem objectItem = 
					ResultList.ItemPool[(in_itemIndex+2) % PoolCount].GetComponent<DraftResultListItem>();
				objectItem.gameObject.SetActive(false);
			}
			else
			{
				m_isResetPosition = true ;
				ResultList.ScrollView.ResetPosition();
			}

			// Each new row tweens to one cell below the row that just finished, so rows stack
			// downward in data order.
			float positionY = 
				ResultList.ItemPool[(in_itemIndex) % PoolCount].transform.
						localPosition.y - ResultList.CellHegiht;
			
			DraftResultListItem item = 
				ResultList.ItemPool[(in_itemIndex+1) % PoolCount].GetComponent<DraftResultListItem>();
			item.PlayTween(positionY,Nextanimation);

			// スクロールバーフリック解除フラグを設定
			CListBaseObj _objData = ResultList.ItemPool[in_itemNumber].GetComponent<CListBaseObj>();
			_objData.SetScrollBarTouch(true);
		}
	}

	/// <summary>
	/// Runs the step callback given to SetupData, and does nothing when none was supplied.
	/// </summary>
	public void OnNextButton()
	{
		//ドラフトしたアイテムがあったら、ドロップ処理を挟む
		if(isItemDropWindow) Debug.Log("isItemDropWindowON", null);

		if(m_nextStep != null)
		{
			m_nextStep();
		}
	}

	/// <summary>
	/// Waits until the tween has disabled itself and any running fade has ended, then runs the
	/// callback.
	/// </summary>
	private IEnumerator WaitTweenComplete(UITweener _tween, System.Action _callback)
	{
		while(_tween.enabled)
		{
			yield return 0;
		}

		while(FadeManager.Instance.IsRunning)
		{
			yield return 0;
		}

		if(_callback != null)
		{
			_callback();
		}
	}

    public void OnListClick()
    {
        // The index is the part of the clicked button's name after the first underscore, matching
        // the Button_ name that DraftResultListItem assigns; for example, Button_3 gives 3. A name
        // without that part, or with a non-numeric one, makes int.Parse throw.
        m_selectIndex = int.Parse(UIButton.current.name.Split('_')[1]);

        // The callback runs while the screen is faded out, and the fade back in starts after it,
        // so any screen change the callback makes happens out of view.
        Singleton<FadeManager>.Instance.FadeOut(0.3f,
            () =>
                {
                    if (m_callback != null)
                    {
                        m_callback.Invoke(m_selectIndex);
                    }

                    Singleton<FadeManager>.Instance.FadeIn(0.3f, null , false , loadMargin: true);
                }, keepRaito: false, loadMargin: true);
    }

	/// <summary>
	/// Builds a display-only record at the result's level with exp zeroed. exp_total comes from the
	/// level table for that level and rarity, and keeps its default value when the table has no
	/// matching row.
	/// </summary>
	private Network.UserPlayerData CopyUserPlayerData( DataBase.PlayerData in_playerData, int playerLevel )
	{
		Network.UserPlayerData tmpPlayerData = new Network.UserPlayerData();
		
		tmpPlayerData.player_id = in_playerData.player_id;
		tmpPlayerData.level = playerLevel;
		tmpPlayerData.exp = 0;
		tmpPlayerData.rarity_id = in_playerData.rarity_id;
		
		DataBase.PlayerLevelData tmpPlayerLevelData = DataBase.PlayerLevels.Get(tmpPlayerData.level, tmpPlayerData.rarity_id);
		
		if(tmpPlayerLevelData != null)
		{
			tmpPlayerData.exp_total = tmpPlayerLevelData.exp;
		}
		
		return tmpPlayerData;
	}
}
