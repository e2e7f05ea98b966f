using UnityEngine;
using JsonFx.Json;
#if UNITY_EDITOR
using UnityEditor;
#endif
using AnimationOrTween;
using Network;
using DataBase;

/// <summary>
/// ローディング画面管理クラス
/// </summary>
public class LoadingManager : MonoBehaviour 
{

	#region [SerializeField]でインスペクタでの設定

	[SerializeField]
	UILabel LogLabel;			// ローディング用デバッグLOG

	[SerializeField]
	TitleLoading TitleLoading;
	[SerializeField]
	ShortLoading ShortLoading;
	[SerializeField]
	SceneChangeLoading SceneChangeLoading;
	[SerializeField]
	UIRootScale LoadingRootScale;

	[Header("※リリース時にフラグをfalseにするのを忘れない事")]
	[SerializeField, Header("ローディング中にログを確認する為のフラグ")]
	bool isLogDraw = true;

	#endregion; //

	#region プロパティ(取得用)
	public static LoadingManager Instance { get { IsDrawing = true; return GetInstance(); } }

	public static bool IsDrawing { get; private set; }
	#endregion; //プロパティ


	#region 各クラス(メンバー)の宣言
	const string PREFAB_PATH = "Dialog/LoadingManager";
	private static LoadingManager instance;
	public static bool mIgnoreDestroy = false;

	// ログ出力用の文字列
	private string message = string.Empty;
	#endregion; //

	#region Unity関数

	void Awake()
	{
		// 多重起動防止用のチェック
		if (instance != null)
		{
			Debug.Log("破棄");
			Destroy(this.gameObject);
			return;
		}
		DontDestroyOnLoad (this.gameObject);
		instance = this;
		LogLabel.text = string.Empty;

	}

	/// <summary>
	/// スタート
	/// </summary>
	void Start()
	{
		LoadingRootScale.Setup();
	}
	#endregion; // Unity関数

	#region 関数

    public static LoadingManager GetInstance()
    {
        if(instance == null)
        {
            var obj = Resources.Load(PREFAB_PATH);
            Instantiate(obj);
            Debug.Log("生成");
            obj = null;
            Resources.UnloadUnusedAssets();
        }
        return instance;
    }

	/// <summary>
	/// ローディング画像の表示開始
	/// </summary>
	public void LoadingDraw()
	{
		Debug.Log("Loading...");
	}

	public void LoadingDraw(bool isIgnoreDestroy)
	{
		mIgnoreDestroy = isIgnoreDestroy;
	}


	/// <summary>
	/// タイトルで使用するローディング画像の表示開始
	/// </summary>
	public void TitleDataLoadDraw()
	{
		ShortLoading.gameObject.SetActive(true);
		SceneChangeLoading.gameObject.SetActive(false);
		TitleLoading.gameObject.SetActive (true);
		TitleLoading.LoadBundle ();
	}


    /// <summary>
    /// タイトルで使用するローディング画像の表示開始 & 新ローディング演出が再生せずにDestroyしない
    /// </summary>
    public void TitleDataLoadDraw(bool isIgnoreDestroy)
    {
        mIgnoreDestroy = isIgnoreDestroy;
        ShortLoading.gameObject.SetActive(true);
        SceneChangeLoading.gameObject.SetActive(false);
        TitleLoading.gameObject.SetActive(true);
        TitleLoading.LoadBundle();
    }

	/// <summary>
	/// 短いローディング
	/// </summary>
	public void ShortLoadingDraw(bool isBoxColliderEnable)
	{
		TitleLoading.gameObject.SetActive (false);
		SceneChangeLoading.gameObject.SetActive(false);
		ShortLoading.gameObject.SetActive (true);
		ShortLoading.DisabledAreaEnable = false;
		ShortLoading.DisabledAreaNonSpriteEnable = isBoxColliderEnable;
	}

    /// <summary>
    /// 短いローディング
    /// </summary>
    public void ShortLoadingDraw(bool isBoxColliderEnable, bool isIgnoreDestroy)
    {
        mIgnoreDestroy = isIgnoreDestroy;
        TitleLoading.gameObject.SetActive(false);
        SceneChangeLoading.gameObject.SetActive(false);
        ShortLoading.gameObject.SetActive(true);
        ShortLoading.DisabledAreaEnable = false;
        ShortLoading.DisabledAreaNonSpriteEnable = isBoxColliderEnable;
    }

	/// <summary>
	/// シーン移動ローディング
	/// </summary>
	public void SceneChangeLoadingDraw()
	{
		TitleLoading.gameObject.SetActive (false);
		ShortLoading.gameObject.SetActive(false);
		SceneChangeLoading.gameObject.SetActive(true);
		SceneChangeLoading.Setup ();
	}

    /// <summary>
    /// シーン移動ローディング
    /// </summary>
    public void SceneChangeLoadingDraw(bool isIgnoreDestroy)
    {
        mIgnoreDestroy = isIgnoreDestroy;
        TitleLoading.gameObject.SetActive(false);
        ShortLoading.gameObject.SetActive(false);
        SceneChangeLoading.gameObject.SetActive(true);
        SceneChangeLoading.Setup();
    }

	/// <summary>
	/// ローディング終了
	/// </summary>
	public void DestroyObj()
	{
		if (mIgnoreDestroy)
		{
			if (!Singleton<GameStateManager>.Instance.IsInGame)
			{
				return;
			}
		}

		if (instance != null)
		{
			IsDrawing = false;
			mIgnoreDestroy = false;
			Debug.Log("破棄");
			Destroy (this.gameObject);
		}
	}

	public void DestroyForceObj()
	{
		mIgnoreDestroy = false;
		DestroyObj();
	}

	#endregion; // 関数
}
