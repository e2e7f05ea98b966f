/*
 * Builds a stadium backdrop in stages. Initial runs three asset-bundle loads one after another:
 * the team's court and logo textures, a scroll texture chosen by ID, and a court-shadow texture.
 * It then parents itself under the given object with an identity local transform, caches the goal
 * Animator and three scroll CMateriaAnimation components, and shows either the team's own screen
 * or the generic screen objects. Each loader creates a temporary GameObject with an
 * AssetBundleLoader, applies textures inside the load callback, unloads the bundle while keeping
 * the loaded assets, and then destroys the helper. The public methods afterwards swap textures,
 * toggle objects and set scroll speeds. The speed methods need Initial to have finished, because
 * they use the cached animation components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ドラフトスタジアム生成クラス
/// </summary>
public class DraftStadium : MonoBehaviour 
{
	/// <summary>
	/// The {0:00} and {0:000} formats zero-pad the number, so 3 becomes bg_03 and court_003.png.
	/// </summary>
	private const string TEXTURES_PATH = "3DAssets/Court/bg_{0:00}";
	private const string TEXTURE_COURT_NAME = "court_{0:000}.png";
	private const string TEXTURE_LOGO_NAME = "logo_{0:000}.png";

	[SerializeField] private GameObject	mCourtObject;	// コート
	[SerializeField] private GameObject	mGoalObject;	// ゴール
	[SerializeField] private GameObject	mOriginScreenObject;	// 独自の画面
	[SerializeField] private GameObject	mScrollTopObject;		// 天井
	[SerializeField] private GameObject	mScrollGroundObject;	// 地面(選手が走る場所)
	[SerializeField] private GameObject	mScrollStandObject;		// 観客席
	/// <summary>
	/// Filled lazily in Initial; null before it runs, so ChangeScrollMoveSpeed and
	/// ChangeScrollMoveSpeedForChampionsWin cannot be used earlier.
	/// </summary>
	private CMateriaAnimation mScrollTopAnimation;
	private CMateriaAnimation mScrollGroundAnimation;
	private CMateriaAnimation mScrollStandAnimation;

	/// <summary>
	/// Generic screen objects that are shown when the team's own screen is not used.
	/// </summary>
	[SerializeField] private GameObject[]	mScreenObjects;	// 電光掲示板
	[SerializeField] private GameObject	mCourtShadow;		// コートシャドウ
	private Animator mGoalAnimator;

	/// <summary>
	/// The three loads are awaited in sequence, so the textures are already applied when the
	/// stadium is reparented and shown. isChampionsWin only selects which shadow texture is loaded.
	/// </summary>
	public IEnumerator Initial(GameObject parent, bool isUseOriginScreen, Scroll.TEXTURE_ID textureId, int originTeamId, bool isChampionsWin = false)
	{
		// 読み込み
		yield return StartCoroutine(LoadAssetBundle(originTeamId));
		
		// スクロールテクスチャを読み込む
		yield return StartCoroutine(LoadScrollTexture(textureId));
		
		// 影テクスチャを読み込む
		yield return StartCoroutine(LoadShadowTexture(isChampionsWin));
		
		// 親を設定する
		this.gameObject.transform.parent = parent.transform;

		// 座標を初期化
		this.gameObject.transform.localScale = Vector3.one;
		// Position, rotation and scale are reset after reparenting so the stadium sits exactly at
		// the parent's origin in the parent's space.
		this.gameObject.transform.localPosition = Vector3.zero;
		this.gameObject.transform.localRotation = Quaternion.identity;
		
		// ゴールのアニメータ
		if(mGoalAnimator == null) {
			// Fetched only when not yet cached; GetGoalAnimator uses the same lazy lookup, so
			// either may run first.
			mGoalAnimator = mGoalObject.GetComponent<Animator>();
		}
		
		// スクロールアニメーション
		if(mScrollTopAnimation == null) {
			mScrollTopAnimation = mScrollTopObject.GetComponent<CMateriaAnimation>();
		}
		if(mScrollGroundAnimation == null) {
			mScrollGroundAnimation = mScrollGroundObject.GetComponent<CMateriaAnimation>();
		}
		if(mScrollStandAnimation == null) {
			mScrollStandAnimation = mScrollStandObject.GetComponent<CMateriaAnimation>();
		}
		
		// 画面表示物を入れ替え
		SetActiveScreenObjects(!isUseOriginScreen);
		// Exactly one of the two screen setups is visible: the team screen when isUseOriginScreen
		// is true, otherwise every generic screen object.
		mOriginScreenObject.SetActive(isUseOriginScreen);
	}

	/// <summary>
	/// スクリーン表示オブジェクトをアクティブ変更する
	/// </summary>
	/// <param name="active">true / false</param>
	private void SetActiveScreenObjects(bool active)
	{
		for(int i = 0; i < mScreenObjects.Length; i++) {
			mScreenObjects[i].SetActive(active);
		}
	}

	/// <summary>
	/// 指定したスクリーンオブジェクトにテクスチャを設定する
	/// </summary>
	/// <param name="index">設定するスクリーンオブジェクトのインデックス</param>
	/// <param name="texture">テクスチャ</param>
	public void SetScreenTextureByIndex(int index, Texture texture)
	{
		// Also activates the chosen object, which SetScreenTexture does not. An index outside the
		// array throws.
		mScreenObjects[index].SetActive(true);
		mScreenObjects[index].renderer.material.mainTexture = texture;
	}
	
	/// <summary>
	/// 全てのスクリーンオブジェクトにテクスチャを設定する
	/// </summary>
	/// <param name="texture">テクスチャ</param>
	public void SetScreenTexture(Texture texture)
	{
		for(int i = 0; i < mScreenObjects.Length; i++) {
			// Changes textures only; the active state set by Initial is kept.
			mScreenObjects[i].renderer.material.mainTexture = texture;
		}
	}
	
	/// <summary>
	/// スクロールの移動速度を変更する
	/// </summary>
	/// <param name="speed">移動速度</param>
	public void ChangeScrollMoveSpeed(float speed)
	{
		// All three scroll layers get the same speed so they move together.
		mScrollTopAnimation.ChangeXSpeed(speed);
		mScrollGroundAnimation.ChangeXSpeed(speed);
		mScrollStandAnimation.ChangeXSpeed(speed);
	}
	
	/// <summary>
	/// 地面のスクロールの移動速度変更する チャンピオンズ時用
	/// </summary>
	/// <param name="speed">移動速度</param>
	public void ChangeScrollMoveSpeedForChampionsWin(float speed)
	{
		// Changes only the ground layer, so it can move at a different speed from the ceiling and
		// stands.
		mScrollGroundAnimation.ChangeXSpeed(speed);
	}

	/// <summary>
	/// コートシャドウを表示するか
	/// </summary>
	/// <param name="active">true / false</param>
	public void SetActiveCourtShadow(bool active)
	{
		mCourtShadow.SetActive(active);
	}

	/// <summary>
	/// スクロールテクスチャを変更する
	/// </summary>
	/// <param name="tex">テクスチャ</param>
	public void ChangeScrollTexture(Texture tex)
	{
		// Reading renderer.material gives each renderer its own material instance, so other
		// objects sharing the original material are not changed.
		mScrollTopObject.renderer.material.mainTexture = tex;
		mScrollGroundObject.renderer.material.mainTexture = tex;
		mScrollStandObject.renderer.material.mainTexture = tex;

        // Offsets are reset to zero so the new texture starts from its origin instead of the
        // previous scroll position.
        mScrollTopObject.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
        mScrollGroundObject.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
        mScrollStandObject.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
    }

    /// <summary>
    /// コートシャドウテクスチャを変更する
    /// </summary>
    /// <param name="tex">テクスチャ</param>
    public void ChangeCourtShadowTexture(Texture tex)
	{
		mCourtShadow.renderer.material.mainTexture = tex;
        mScrollTopObject.renderer.material.mainTextureOffset = new Vector2(0.0f, 0.0f);
	}
	
	/// <summary>
	/// ゴールオブジェクトを取得する
	/// </summary>
	/// <returns>ゴールオブジェクト</returns>
	public GameObject GetGoalObject()
	{
		return mGoalObject;
	}
	
	/// <summary>
	/// ゴールのアニメータを取得する
	/// </summary>
	/// <returns>アニメータ</returns>
	public Animator GetGoalAnimator()
	{
		if(mGoalAnimator == null) {
			mGoalAnimator = mGoalObject.GetComponent<Animator>();
		}
		return mGoalAnimator;
	}

	/// <summary>
	/// アセットの読み込み
	/// </summary>
	/// <param name="originTeamId"></param>
	/// <returns></returns>
	private IEnumerator LoadAssetBundle(int originTeamId)
	{
		GameObject assetLoader = new GameObject();
		AssetBundleLoader loader = assetLoader.AddComponent<AssetBundleLoader>();
		// The folder comes from the team's data row; the same row is looked up again for the court
		// and logo file names.
		string path = "3DAssets/Court/" + DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(originTeamId).court_folder;
		yield return StartCoroutine(loader.Load(path
		                                        , (bundle) =>
		{
			// The file name is the row's court_id with ".png" appended; logo_id is used the same
			// way for the team screen.
			Texture texCourt = bundle.Load(DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(originTeamId).court_id + ".png") as Texture2D;
			mCourtObject.renderer.material.mainTexture = texCourt;
			Texture texLogo = bundle.Load(DataBase.ManagerBase<DataBase.OriginalTeams, DataBase.OriginalTeamData>.Get(originTeamId).logo_id + ".png") as Texture2D;
			mOriginScreenObject.renderer.material.mainTexture = texLogo;
			Resources.UnloadUnusedAssets();
			// Passing false frees the bundle but keeps the textures already loaded from it on the
			// materials.
			bundle.Unload(false);
		}));
		
		// The helper object is removed only after the load coroutine has finished and the callback
		// has applied the textures.
		DestroyImmediate(assetLoader);
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// 背景テクスチャの読み込み
	/// </summary>
	/// <param name="textureId">テクスチャID</param>
	/// <returns></returns>
	private IEnumerator LoadScrollTexture(Scroll.TEXTURE_ID textureId)
	{
		GameObject assetLoader = new GameObject();
		AssetBundleLoader loader = assetLoader.AddComponent<AssetBundleLoader>();
		string path = "2DAssets/Stadium/Scroll";
		yield return StartCoroutine(loader.Load(path
		                                        , (bundle) =>
		                                        {
			// D2 pads the enum's integer value to two digits, so an ID of 3 loads
			// "bg_scroll_03.png".
			Texture tex = bundle.Load(string.Format("bg_scroll_{0:D2}.png", (int)textureId)) as Texture2D;
			ChangeScrollTexture(tex);
		Resources.UnloadUnusedAssets();
		bundle.Unload(false);
		}));
		
		DestroyImmediate(assetLoader);
		Resources.UnloadUnusedAssets();
		// Yields once more, so this coroutine finishes one frame after the texture is applied.
		yield return true;
	}
	
	/// <summary>
	/// 影テクスチャの読み込み
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadShadowTexture(bool isChampionsWin)
	{
		GameObject assetLoader = new GameObject();
		AssetBundleLoader loader = assetLoader.AddComponent<AssetBundleLoader>();
		string path = "2DAssets/Stadium/Shadow";
		yield return StartCoroutine(loader.Load(path
		                                        , (bundle) =>
		                                        {
			string fileName = "draft_shadow.png";
			// The Champions winner shadow replaces the default draft shadow only when the flag is
			// true.
			if(isChampionsWin) {
				fileName = "champions_winner_shadow.png";
			}
			Texture tex = bundle.Load(fileName) as Texture2D;
			ChangeCourtShadowTexture(tex);
		Resources.UnloadUnusedAssets();
		bundle.Unload(false);
		}));
		
		DestroyImmediate(assetLoader);
		Resources.UnloadUnusedAssets();
	}
}
