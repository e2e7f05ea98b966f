/*
 * Runs the Other menu screen: it slides the UI in once the game state has started, and its buttons
 * open a pre-filled inquiry mail, load informational pages in the web view, or create the
 * password-entry prefab. Awake fades out instantly and registers a back action that returns to
 * GameStateManager.PrevScene. It also resets the back-key status to None, which OnClickMispButton
 * later sets to Be.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// その他シーン
/// </summary>
public class OtherScene : MonoBehaviour
{
    #region serialized data fields

    [SerializeField]
    private GameObject otherUI;     // そのほかの画面UI

    [Header("--- 香港版：データ引き継ぎ機能")]
    [SerializeField]
    private GameObject m_inputPwPrefab = null;  //パスワード入力画面のプレファブ

    #endregion

    private void Awake()
    {
        Singleton<FadeManager>.Instance.FadeOut(0f, () => { });
        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            DebugManager.GetInstance();
            Singleton<GrandMenuManager>.Instance.BackCallback = () => Singleton<GameStateManager>.Instance.GotoScene(Singleton<GameStateManager>.Instance.PrevScene);
            StartCoroutine(ResetPosition());
        });

        Singleton<GameStateManager>.Instance.isHK_BackKeyStatus = GameStateManager.HK_BackKeyStatus.None;
    }

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
		
	}

    /// <summary>
    /// Waits one frame, snaps otherUI to the tween's start position and rewinds the tween, then
    /// waits another frame. It then fades in over 0.5 seconds and plays the slide forward only once
    /// the fade has finished.
    /// </summary>
    private IEnumerator ResetPosition()
    {
        yield return 0;

        TweenPosition pos = otherUI.GetComponent<TweenPosition>();

        otherUI.transform.position = pos.from;

        pos.ResetToBeginning();

        yield return 0;

        Singleton<FadeManager>.Instance.FadeIn(0.5f, () => otherUI.GetComponent<TweenPosition>().PlayForward());
    }

    /// <summary>
    /// Mailボタンを押された.
    /// </summary>
    public void OnClickMailButton()
    {
        // These values fill placeholders {0} to {4} of the localized INQUIRIES_MAIL_KINSHIP text
        // in this order: user id, nickname, OS string, device model, revision number.
        int userId = NetworkManager.Instance.UserId;
        string user_nickname = Singleton<GameStateManager>.Instance.User.Value.nickname;
        string mail_device_os = SystemInfo.operatingSystem;
        string mail_device = SystemInfo.deviceModel;
        string mail_app_version = Network.NetworkDefine.RevisionNumber;

        // メール送信先アドレス
        string to = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("INQUIRIES_MAIL_ADDRESS");
        // メール件名
        string subject = DataBase.TextDataManagerBase<DataBase.TextResources>.Change("INQUIRIES_MAIL_SUBJECT");
        // メール本文
        string body = string.Format(DataBase.TextDataManagerBase<DataBase.TextResources>.Change("INQUIRIES_MAIL_KINSHIP"),
                                    userId, user_nickname, mail_device_os, mail_device, mail_app_version);

        Debug.Log(body);

        // Subject and body are percent-encoded so that spaces, line breaks, & or ? inside them
        // stay within their mailto fields; the address is used as it is.
        subject = System.Uri.EscapeDataString(subject);
        body = System.Uri.EscapeDataString(body);

        // The platform hands the mailto URL to a mail client; nothing is sent from here.
        Application.OpenURL("mailto:" + to + "?subject=" + subject + "&body=" + body);
    }

    /// <summary>
    /// クレジットボタンを押された.
    /// </summary>
    public void OnClickCreditsButton()
    {
        // Each page button loads its URL first and then shows the web view.
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlCredits);
        CTWebView.Instance.Show(null);
    }

    /// <summary>
    /// Copyrightボタンを押された
    /// </summary>
	public void OnClickCopyRightButton()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlCopyright);
        CTWebView.Instance.Show(null);
	}

    /// <summary>
    /// Termsボタンを押された
    /// </summary>
	public void OnClickTermsButton()
	{
		CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlTerms);
        CTWebView.Instance.Show(null);
	}

    /// <summary>
    /// プライバシーポリシーボタンを押された
    /// </summary>
    public void OnClickPolicyButton()
    {
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlPolicy);
        CTWebView.Instance.Show(null);
    }

    ///////////////////////////////
    /// 香港版：データ引き継ぎ機能
    //////////////////////////////
    /// <summary>
    /// データ引き継ぎボタン(MISPボタン)が押された
    /// </summary>
    public void OnClickMispButton()
    {
        Instantiate(m_inputPwPrefab); //パスワード入力画面を呼ぶ　

        //押した際に起動画面（VALS・対応端末）に戻らないようにするフラグ
        Singleton<GameStateManager>.Instance.isHK_BackKeyStatus = GameStateManager.HK_BackKeyStatus.Be;
    }

    /// <summary>
    /// ASCT（使い方）ボタンを押された
    /// </summary>
    public void OnClickAsctButton()
    {
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlAsct);
        CTWebView.Instance.Show(null);
    }

    /// <summary>
    /// FMS（お問い合わせ）ボタンを押された
    /// </summary>
    public void OnClickFmsButton()
    {
        CTWebView.Instance.LoadUrl(Network.NetworkDefine.UrlFms);
        CTWebView.Instance.Show(null);
    }
}
