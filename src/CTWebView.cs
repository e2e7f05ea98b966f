/*
 * Keeps one persistent embedded web view behind a lazily created singleton. GetInstance
 * instantiates a prefab whose Awake registers it, builds the native WebViewObject and hides it.
 * Callers then call LoadUrl and Show: Show fits the view inside a collider's screen rectangle and
 * stores a callback that Close runs. Pages send messages back through Init's handler, which can
 * close the view, start an authorization request or switch the game scene. Close destroys the
 * native object, so the next LoadUrl or Show builds a new one through Init.
 */
using UnityEngine;
using System.Collections;

public class CTWebView : MonoBehaviour
{
	private string url;

	private WebViewObject webViewObject;
	[SerializeField] private BoxCollider viewRect;
	[SerializeField] private GameObject closeButton;
	[SerializeField] private Camera viewCamera;

	/* 戻るボタンの名称を変更したい場合は Inspector から有効なローカライズキーを設定する
	 */
	[SerializeField] private CTLocalize buttonLabel;

	private const string MANAGER_PREFAB = "Common/CTWebView";

	/// <summary>
	/// Visibility is read from the close button, which SetVisibility switches together with the web
	/// view.
	/// </summary>
	public bool Visible { get { return closeButton.activeSelf; } }

	private static CTWebView instance = null;

	public static CTWebView Instance {
		get {
			return GetInstance();
		}
	}
	/// <summary>
	/// Unity runs Awake during Instantiate, so instance is already set when this returns, and any
	/// later copy destroys itself in its own Awake.
	/// </summary>
	public static CTWebView GetInstance() {
		if (instance == null) {
			var prefab = Resources.Load(MANAGER_PREFAB);

			Instantiate(prefab);
		}
		return instance;
	}


	public void Awake() {
		if (instance != null) {
			Destroy(gameObject);
			return;
		}

		// web資料の「戻る」ボタンを非表示にする機能は新たに入ったほうの方が都合が良いと考え、新たに用意した。
		// 機能を使用したい場合は、URL末尾に「?back=no」という文字列を付け足してください。(&back=no の場合もあるかも）
		this.url = "dummy?back=no";

		instance = this;
		Instance.Init();
		DontDestroyOnLoad(gameObject);
		gameObject.name = "CTWebView";

		// Hide WebView when startup
		this.closeButton.gameObject.SetActive(false);
		this.viewRect.enabled = false;
	}

	private void Update()
	{
		// implement backbutton-event on Android
		if (Visible && Input.GetKeyUp(KeyCode.Escape)) {
			this.OnBackButton();
		}
	}

	private void Init()
	{
		// Unity's bool check on a component reports false once it has been destroyed, so after
		// Close this builds a fresh web view.
		if (webViewObject) {
			return;
		}

		webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
		// "Close" closes the view, and "PreOpenCampaignByMISP" closes it and asks for
		// authorization. Any other message is compared with the labels of GameScene values, in the
		// order Enum.GetValues returns them, stopping at MenuKind. A match switches to that scene
		// and closes the view after the next fixed update.
		webViewObject.Init(new System.Action<string>((string recv)=>{
            Debug.Log(recv);

			switch (recv)
			{
				case "Close":
					Close();
					break;
				case "PreOpenCampaignByMISP":
					Close();
					Network.MISP.AuthorizationRequest(Network.MISP.StateGacha);
					break;
				default:
				{
					GameScene[] list = System.Enum.GetValues(typeof(GameScene)) as GameScene[];
					for (int i = 0; i < list.Length; i++) {
						if (list[i] == GameScene.MenuKind) {
							break;
						}

						string label = list[i].GetLabel();
						if (label == recv) {
							Singleton<GameStateManager>.Instance.GotoScene(list[i], force : true);
							StartCoroutine(CloseFixedUpdate());
							break;
						}
					}
					break;
				}
			}
        }));

		webViewObject.LoadURL(this.url);
		this.webViewObject.transform.parent = transform;
	}
	public void OnBackButton() {
		// Sends "Close" when the page URL contains back=no after its first character, or when
		// history has fewer than two entries. Otherwise it goes back one page.
		webViewObject.EvaluateJS("if((location.href.lastIndexOf('back=no') > 0) || (history.length < 2)) { Unity.call('Close'); } else { history.back(); }");
    }
    public void OnForwardButton() {
        webViewObject.EvaluateJS("history.forward();");
    }
    IEnumerator CloseFixedUpdate() {
		// 一瞬 WebView を消してからエラー画面が残らないようにウェイト。
		// WebViewUpdate と minigameUpdate の Update 更新の兼ね合いで
		// FixedUpdate は 3回来るので、一瞬消えて見えなくなる
		yield return new WaitForFixedUpdate();
		Close();
	}

	public void LoadUrl(string _url) {
		Init();

		// bugfix: 6007 Webページに「戻る」ボタンを無効化
		// web資料の「戻る」ボタンを非表示にする機能は新たに入ったほうの方が都合が良いと考え、新たに用意した。
		// 機能を使用したい場合は、URL末尾に「?back=no」という文字列を付け足してください。(&back=no の場合もあるかも）
		if (_url != null) {
			this.url = _url;
		}
		if (!string.IsNullOrEmpty(this.url)) {
			// Appends back=no with the matching separator, e.g. "page" becomes "page?back=no" and
			// "page?id=3" becomes "page?id=3&back=no".
			this.url += this.url.LastIndexOf("?") > 0 ? "&" : "?";
			this.url += "back=no";
		}

		webViewObject.LoadURL(this.url);
	}

	public void SetVisibility(bool _active) {
		this.closeButton.SetActive(_active);
		this.webViewObject.SetVisibility(_active);
	}

    IEnumerator ExecuteNextFrame(System.Action _callback) {
		yield return 0;
		_callback.Invoke();
	}

	public void Close()
	{
		this.SetVisibility(false);
		Destroy(this.webViewObject.gameObject);

		// 閉じられたあとに処理したい場合デリゲートを指定
		if (this.callback != null) {
			this.callback();
		}
	}
	
	private System.Action callback = null;

	public void Show(System.Action _callback = null) {
		this.Init();

		buttonLabel.ChangeText();

		// カメラが見ている領域にWebViewを留まらせる。
		this.viewRect.enabled = true;
		Vector3 minScreenPosition = this.viewCamera.WorldToScreenPoint(this.viewRect.bounds.center - this.viewRect.bounds.extents);
		Vector3 maxScreenPosition = this.viewCamera.WorldToScreenPoint(this.viewRect.bounds.center + this.viewRect.bounds.extents);
		// Margins are left, top, right, bottom in pixels, and screen y grows upward, so top is
		// Screen.height minus the box's top. On a 1000×800 screen, a box from (100,50) to
		// (900,750) gives 100, 50, 100, 50.
		this.webViewObject.SetMargins((int)minScreenPosition.x, (int)(Screen.height - maxScreenPosition.y), (int)(Screen.width - maxScreenPosition.x), (int)minScreenPosition.y);
		this.viewRect.enabled = false;

		this.callback = _callback;

        SetVisibility(true);
    }
}
