/*
 * Drives the draft main menu: a paged set of DraftBanners whose buttons and textures are flattened
 * in page order into arrays, where array index plus one is the draft position id.
 * SetupMainMenuButton must run first. It builds those arrays, enables the buttons whose position
 * has a draft with players, loads banner images from an asset bundle and shows the current page.
 * ClickMainMenuGroupButton then maps a pressed button back to its draft, and the page handlers
 * slide banners using the shared page index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataBase;

public class DraftMainMenuGroup : MonoBehaviour
{
	#region 
    [HeaderAttribute("ページ切り替えボタン")]
    [SerializeField]
    GameObject nextButton;

    [SerializeField]
    GameObject prevButton;

    [HeaderAttribute("ページ数表記")]
    [SerializeField]
    UILabel pageText;

    /// <summary>
    /// Index i of both arrays belongs to position id i + 1; SetupMainMenuButton fills them.
    /// </summary>
    UITexture[] DraftMenuTextureArray;
	UIButton[] DraftMenuButtonArray;
	AssetBundleLoader loader;

	#endregion

	#region メソッド

	void OnEnable()
	{
		// Adds the loader only once; later enables reuse it.
		if ( loader == null )
		{
			loader = gameObject.AddComponent<AssetBundleLoader>();
		}
	}

	void OnDestroy()
	{
		Destroy(loader);
		loader = null;
	}

	//! DraftMenuClick
	public void ClickMainMenuGroupButton( List<Network.DraftData> in_draftDataList, ref int io_playDraftIndex, List<int> io_draftViewPlayerList )
	{
		//配列用ID
		int positionID = DraftMenuButtonArray.Select( (n,i) => new{ i, n }).FirstOrDefault( n => n.n == UIButton.current ).i + 1;
		// The position id is the pressed button's array index plus one, found through
		// UIButton.current; e.g. the third button gives 3.
		bool isMatch = false;
		// Without a break, io_playDraftIndex ends 1-based at the last draft with that position id;
		// 0 means nothing playable.
		for ( int idx = 0; idx < in_draftDataList.Count; idx++ )
		{ 
			if ( in_draftDataList[ idx ].position_id == positionID )
			{ 
				io_playDraftIndex = idx + 1;
				isMatch = true;
			}
		}
		if ( !isMatch )
		{ 
			io_playDraftIndex = 0;
			return;
		}

		// A matched draft without players also resets the index to 0 and adds nothing to the view
		// list.
		if ( in_draftDataList[ io_playDraftIndex - 1 ].players == null )
		{ 
			io_playDraftIndex = 0;
			return;
		}
		if ( in_draftDataList[ io_playDraftIndex - 1 ].players.Count == 0 )
		{ 
			io_playDraftIndex = 0;
			return;
		}

		// Appends to the caller's list without clearing it first.
		io_draftViewPlayerList.AddRange( in_draftDataList[ io_playDraftIndex - 1 ].players );
	}

	//! MainMenuGroupSetup
	public IEnumerator SetupMainMenuButton( List<Network.DraftData> in_draftDataList, List<DraftBanners> _bannersList)
    {
		LoadingManager.Instance.ShortLoadingDraw( true );
        List<UIButton> buttons = new List<UIButton>();
        List<UITexture> textures = new List<UITexture>();
        foreach(DraftBanners banners in _bannersList)
        {
            // Concatenating keeps page order, so page 0's banners take the lowest indices.
            buttons = buttons.Concat(banners.Buttons).ToList();
            textures = textures.Concat(banners.Textures).ToList();
        }
        DraftMenuButtonArray = buttons.ToArray();
        DraftMenuTextureArray = textures.ToArray();        
		this.banners = _bannersList.ToArray();

        // Depends on banners being assigned just above, since SetArrow reads its length.
        SetArrow();

        if ( DraftMenuButtonArray == null ) yield break;

		for ( int idx = 0; idx < DraftMenuButtonArray.Length; idx++ )
		{
			// Each button starts disabled and is enabled only when a draft with players has
			// position id idx + 1.
			DraftMenuButtonArray[ idx ].isEnabled = false;
			for ( int dataIdx = 0; dataIdx < in_draftDataList.Count; dataIdx++ )
			{
				if ( in_draftDataList[ dataIdx ].players == null ) continue;
				if ( in_draftDataList[ dataIdx ].players.Count == 0 ) continue;
				if ( idx + 1 == in_draftDataList[ dataIdx ].position_id )
				{ 
					DraftMenuButtonArray[ idx ].isEnabled = true;
					break;
				}
			}
		}

        string assetPath = "2DAssets/Draft";
		// When CheckFile fails, the load runs as a coroutine and is awaited; otherwise LocalLoad
		// is called directly.
		if ( !loader.CheckFile( assetPath ) )
		{
			yield return StartCoroutine(
				loader.Load( assetPath,
					delegate( AssetBundle bundle )
					{
				LoadImage( bundle, in_draftDataList ); 
					} ) );
		}
		else
		{
			loader.LocalLoad( assetPath, delegate( AssetBundle bundle ) { LoadImage( bundle, in_draftDataList ); } );
		}

        foreach(DraftBanners banner in _bannersList)
        {
            banner.Hide();
        }
        // Only the current page stays visible; page keeps its value from any earlier setup.
        banners[page].Show();

        SetPageNumberText();

		LoadingManager.Instance.DestroyForceObj();

	}

	// 画像を読むよ
	private void LoadImage( AssetBundle _bundle, List<Network.DraftData> _draftDatas )
	{
		// OnDestroyとか
		if ( _bundle == null ) return;

		// ドラフトあったら
		for ( int idx = 0; idx < DraftMenuTextureArray.Length; idx++ )
		{ 
			// Enabled slots get their draft's banner image, named by the draft's banner field plus
			// ".png".
			if ( DraftMenuButtonArray[ idx ].isEnabled == false ) continue;
			int positionID = idx + 1;
			Network.DraftData data2 = _draftDatas.FirstOrDefault( n => n.position_id == positionID );
			if ( data2 == null ) continue;

			if ( data2.position_id == positionID )
			{ 
				// バナーをとる
				Texture tex = _bundle.Load( data2.banner + ".png" ) as Texture;
				if ( tex != null )
				{ 
					DraftMenuTextureArray[ idx ].mainTexture = tex;
					tex = null;
				}
			}
		}

		// ドラフトが存在しない
		for ( int idx = 0; idx < DraftMenuTextureArray.Length; idx++ )
		{ 
			if ( DraftMenuButtonArray[ idx ].isEnabled ) continue;
			// Closed banner sizes repeat in groups of five, e.g. idx 6 gives 6 % 5 = 1 and the
			// small image, while idx 5 gives 0 and the large one.
			bool isSmall = idx % 5 == 1 || idx % 5 == 2 || idx % 5 == 4;
			string fileName = isSmall ? "banner_close_S.png" : "banner_close_L.png";
			Texture tex = _bundle.Load( fileName ) as Texture;
			if ( tex != null )
			{ 
				DraftMenuTextureArray[ idx ].mainTexture = tex;
				tex = null;
			}
		}
		// Unload(false) frees the bundle but keeps the textures already loaded from it.
		_bundle.Unload( false );
		LoadingManager.Instance.DestroyForceObj();
    }

    private void SetPageNumberText()
    {
        // Shows a 1-based page, e.g. page 0 of 3 banners reads "1/3".
        pageText.text = string.Format("{0}/{1}", page + 1, banners.Length);
    }

    public void OnNextPage()
    {
        // On the last page the press is ignored and page is clamped.
        if(page >= banners.Length-1)
        {
            page = banners.Length-1;
            return;
        }

        // The post-increment slides the current page out and the next one in with direction -1, so
        // pages move opposite to OnPrevPage.
        banners[page++].SlideOut(-1);
        banners[page].SlideIn(-1);

        SetPageNumberText();
        SetArrow();
    }

    public void OnPrevPage()
    {
        if(page <= 0)
        {
            page = 0;
            return;
        }

        banners[page--].SlideOut();
        banners[page].SlideIn();

        SetPageNumberText();
        SetArrow();
    }

    /// <summary>
    /// 状態によって表示指定するやつを変えたりする処理
    /// </summary>
    public void StepChange( DraftScene.eDraftState  in_eDraftState, List<Network.DraftData> in_draftDataList )
	{
		// The menu is visible only in the DRAFT_MainMenu state and hidden in every other state.
		switch (  in_eDraftState )
		{
			case DraftScene.eDraftState.DRAFT_MainMenu:
				gameObject.SetActive( true );
				break;

			default:
				gameObject.SetActive( false );
				break;
		}
	}

	#endregion
	
	#region 列挙体
	//! ドラフトメニューボタン定義
	public enum DraftMenu
	{ 
		FeeCollection,
		TeamPoint,
		Ticket,
		EventMenu,
		Continuation,
		MAX
	}
	#endregion

    #region バナー送り機能関連

    DraftBanners[] banners;
    int page;
    void SetArrow()
    {
        // The previous arrow is hidden on the first page and the next arrow on the last; with one
        // page both are hidden.
        prevButton.SetActive(page > 0);
        nextButton.SetActive(page < banners.Length-1);
    }
    #endregion
}
