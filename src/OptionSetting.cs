/*
 * Shows and changes the option settings, where each setting has an ON and an OFF button and the
 * lit one of the pair shows the current value. Awake reads SaveDataManager.Data once to light one
 * button of each pair and to fill the region popup. Each click handler then relights its pair and
 * applies the value where the code does so (sound flags, target frame rate, region). It also
 * writes the value into SaveDataManager.Data and calls Save at once. EnableButton and
 * DisableButton do all the lighting, and each expects the button to have children named Light and
 * Label.
 */
using UnityEngine;

/// <summary>
/// オプション設定画面で使用するスクリプト.
/// </summary>
public class OptionSetting : MonoBehaviour
{
    [SerializeField]
    private GameObject bgmOnButton = null;      //BGM再生フラグONボタン

    [SerializeField]
    private GameObject bgmOffButton = null;     //BGM再生フラグOFFボタン

    [SerializeField]
    private GameObject seOnButton = null;       //SE再生フラグONボタン

    [SerializeField]
    private GameObject seOffButton = null;      //SE再生フラグOFFボタン

    [SerializeField]
    private GameObject notificationOnButton = null; //通知更新フラグONボタン

    [SerializeField]
    private GameObject notificationOffButton = null;    //通知更新フラグOFFボタン

    [SerializeField]
    private GameObject notificationSoundOnButton = null; //通知音フラグONボタン

    [SerializeField]
    private GameObject notificationSoundOffButton = null;    //通知音フラグOFFボタン

    [SerializeField]
    private GameObject tweetOnButton = null;    //ツイート投稿可否フラグONボタン

    [SerializeField]
    private GameObject tweetOffButton = null;   //ツイート投稿可否フラグOFFボタン

    [SerializeField]
    private GameObject frameRateHiButton = null;    //フレームレート60Hzボタン

    [SerializeField]
    private GameObject frameRateLowButton = null;   //フレームレート30Hzボタン

    /// <summary>
    /// Popup with one description per DataBase.Region value, in Enum.GetValues order;
    /// OnValueChangeLocalize turns a chosen item's index back into a region, so the item order must
    /// stay the same as the enum order.
    /// </summary>
    [SerializeField]
    private CTPopupList localizeList = null;

    void Awake()
    {
        // Each pair is lit from its saved flag, so exactly one button of the pair looks active;
        // Awake does not push the flag to SoundManager, the click handlers do.
        if (SaveDataManager.Data.soundBgmEnable == true) {
            EnableButton(bgmOnButton);  //BGMONボタンを灯す
            DisableButton(bgmOffButton);    //BGMOFFボタンの灯りを消す
        } else {
            DisableButton(bgmOnButton); //BGMONボタンの灯りを消す
            EnableButton(bgmOffButton); //BGMOFFボタンを灯す
        }

        if (SaveDataManager.Data.soundSeEnable == true) {
            EnableButton(seOnButton);   //SEONボタンを灯す
            DisableButton(seOffButton); //SEOFFボタンの灯りを消す
        } else {
            DisableButton(seOnButton);  //SEONボタンの灯りを消す
            EnableButton(seOffButton);  //SEOFFボタンを灯す
        }

        if (SaveDataManager.Data.notificationEnable == true) {
            EnableButton(notificationOnButton);
            DisableButton(notificationOffButton);
        } else {
            DisableButton(notificationOnButton);
            EnableButton(notificationOffButton);
        }

        if (SaveDataManager.Data.notificationSoundEnable == true) {
            EnableButton(notificationSoundOnButton);
            DisableButton(notificationSoundOffButton);
        } else {
            DisableButton(notificationSoundOnButton);
            EnableButton(notificationSoundOffButton);
        }

        if (SaveDataManager.Data.tweetEnable == true) {
            EnableButton(tweetOnButton);    //Tweet投稿ONボタンを灯す
            DisableButton(tweetOffButton);  //Tweet投稿OFFボタンの灯りを消す
        } else {
            DisableButton(tweetOnButton);   //Tweet投稿ONボタンの灯りを消す
            EnableButton(tweetOffButton);   //Tweet投稿OFFボタンを灯す
        }

        // Any saved rate above 30 lights the 60Hz button (60 or 45 count as high), while 30, 0 or
        // a negative value light the 30Hz button; Awake does not set Application.targetFrameRate
        // itself.
        if (SaveDataManager.Data.frameRate > 30) {
            EnableButton(frameRateHiButton);    //60Hzボタンを灯す
            DisableButton(frameRateLowButton);  //30Hzボタンの灯りを消す
        } else {
            DisableButton(frameRateHiButton);   //60Hzボタンの灯りを消す
            EnableButton(frameRateLowButton);   //30Hzボタンを灯す
        }


        // ロケ
        localizeList.items.Clear();
        // The items are rebuilt on every Awake, one description per enum member in the order
        // Enum.GetValues returns, which is sorted by the members' numeric values.
        foreach (DataBase.Region region in System.Enum.GetValues(typeof(DataBase.Region))) {
            localizeList.items.Add(region.GetDescription());
        }

        // The saved region is an int, and IsDefined rejects numbers with no matching member, so a
        // saved 99 with no member of that value shows the first item. Any exception while
        // selecting, such as one from GetDescription, also falls back to the first item. Only the
        // popup's shown value is set here.
        try {
            if (System.Enum.IsDefined(typeof(DataBase.Region), SaveDataManager.Data.region)) {
                localizeList.value = ((DataBase.Region)SaveDataManager.Data.region).GetDescription();
            } else {
                localizeList.value = localizeList.items[0];
            }
        } catch {
            localizeList.value = localizeList.items[0];
        }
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
    /// ボタンの灯りを点ける
    /// </summary>
    /// <param name="button"></param>
    void EnableButton(GameObject button)
    {
        // Unassigned buttons are skipped, so a pair with one missing button still lights the
        // other.
        if (button == null) {
            return;
        }

        // FindChild looks for a direct child named Light (and below, Label); if either is missing
        // it returns null and the following member access throws. The lit state shows Light and
        // draws the label at alpha 0.8.
        GameObject lightObject = button.transform.FindChild("Light").gameObject;
        lightObject.SetActive(true);

        UILabel label = button.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        label.color = new Color(1.0f, 1.0f, 1.0f, 0.8f);
    }

    /// <summary>
    /// ボタンの灯りを消す
    /// </summary>
    /// <param name="button"></param>
    void DisableButton(GameObject button)
    {
        // Mirror of EnableButton: it hides Light and dims the label to alpha 0.2, and a null
        // button is ignored.
        if (button == null) {
            return;
        }

        GameObject lightObject = button.transform.FindChild("Light").gameObject;
        lightObject.SetActive(false);

        UILabel label = button.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        label.color = new Color(1.0f, 1.0f, 1.0f, 0.2f);
    }

    /// <summary>
    /// BGM再生ONボタンをクリックされたら.
    /// </summary>
    public void OnClickBgmEnabled()
    {
        EnableButton(bgmOnButton);  //BGMONボタンを灯す
        DisableButton(bgmOffButton);    //BGMOFFボタンの灯りを消す
        // The SoundManager flag takes effect right away, while the save-data flag is what Awake
        // reads the next time the screen opens.
        SoundManager.Instance.EnableBgm = true; //サウンドマネージャのBGM再生フラグをONにする
        SaveDataManager.Data.soundBgmEnable = true; //セーブデータのBGM再生フラグをONにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// BGM再生OFFボタンをクリックされたら.
    /// </summary>
    public void OnClickBgmDisabled()
    {
        EnableButton(bgmOffButton); //BGMOFFボタンを灯す
        DisableButton(bgmOnButton); //BGMONボタンの灯りを消す
        SoundManager.Instance.EnableBgm = false;    //サウンドマネージャのBGM再生フラグをOFFにする
        SaveDataManager.Data.soundBgmEnable = false;    //セーブデータのBGM再生フラグをOFFにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// SE再生ONボタンをクリックされたら.
    /// </summary>
    public void OnClickSeEnabled()
    {
        EnableButton(seOnButton);   //SEONボタンを灯す
        DisableButton(seOffButton); //SEOFFボタンの灯りを消す
        SoundManager.Instance.EnableSe = true;  //サウンドマネージャのSE再生フラグをONにする
        SaveDataManager.Data.soundSeEnable = true;  //セーブデータのSE再生フラグをONにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// SE再生OFFボタンをクリックされたら.
    /// </summary>
    public void OnClickSeDisabled()
    {
        EnableButton(seOffButton);  //SEOFFボタンを灯す
        DisableButton(seOnButton);  //SEONボタンの灯りを消す
        SoundManager.Instance.EnableSe = false; //サウンドマネージャのSE再生フラグをOFFにする
        SaveDataManager.Data.soundSeEnable = false; //セーブデータのSE再生フラグをOFFにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// 通知更新ONが押されたら
    /// </summary>
    public void OnClickNotificationEnabled()
    {
        EnableButton(notificationOnButton);  //通知更新ONボタンを灯す
        DisableButton(notificationOffButton);    //通知更新OFFボタンの灯りを消す
        SaveDataManager.Data.notificationEnable = true; //セーブデータの通知更新フラグをONにする
        SaveDataManager.Instance.Save();    //セーブする

        // The flag is also stored under the PlayerPrefs key notification, 1 for on and 0 in the
        // disable handler, and PlayerPrefs.Save writes it out immediately.
        PlayerPrefs.SetInt("notification", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 通知更新OFFが押されたら
    /// </summary>
    public void OnClickNotificationDisabled()
    {
        EnableButton(notificationOffButton); //通知更新OFFボタンを灯す
        DisableButton(notificationOnButton); //通知更新ONボタンの灯りを消す
        SaveDataManager.Data.notificationEnable = false;    //セーブデータの通知更新フラグをOFFにする
        SaveDataManager.Instance.Save();    //セーブする

        PlayerPrefs.SetInt("notification", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 通知音ONが押されたら
    /// </summary>
    public void OnClickNotificationSoundEnabled()
    {
        EnableButton(notificationSoundOnButton);  //通知音ONボタンを灯す
        DisableButton(notificationSoundOffButton);    //通知音OFFボタンの灯りを消す
        SaveDataManager.Data.notificationSoundEnable = true; //セーブデータの通知音フラグをONにする
        SaveDataManager.Instance.Save();    //セーブする

        // Same pattern as the notification flag, under the key notification_sound.
        PlayerPrefs.SetInt("notification_sound", 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 通知音OFFが押されたら
    /// </summary>
    public void OnClickNotificationSoundDisabled()
    {
        EnableButton(notificationSoundOffButton); //通知音OFFボタンを灯す
        DisableButton(notificationSoundOnButton); //通知音ONボタンの灯りを消す
        SaveDataManager.Data.notificationSoundEnable = false;    //セーブデータの通知音フラグをOFFにする
        SaveDataManager.Instance.Save();    //セーブする

        PlayerPrefs.SetInt("notification_sound", 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Tweet投稿ONボタンを灯す.
    /// </summary>
    public void OnClickTweetEnabled()
    {
        EnableButton(tweetOnButton);    //ツイート投稿ONボタンを灯す
        DisableButton(tweetOffButton);  //ツイート投稿OFFボタンの灯りを消す
        // The posting flag is only saved; no other component is told here.
        SaveDataManager.Data.tweetEnable = true;    //セーブデータのツイート投稿可否フラグをONにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// Tweet投稿OFFボタンを灯す.
    /// </summary>
    public void OnClickTweetDisabled()
    {
        EnableButton(tweetOffButton);   //ツイート投稿OFFボタンを灯す
        DisableButton(tweetOnButton);   //ツイート投稿ONボタンの灯りを消す
        SaveDataManager.Data.tweetEnable = false;   //セーブデータのツイート投稿可否フラグをOFFにする
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// 60FPSボタンを押された.
    /// </summary>
    public void OnClickHiFps()
    {
        EnableButton(frameRateHiButton);    //60Hzボタンを灯す
        DisableButton(frameRateLowButton);  //30Hzボタンの灯りを消す
        // A saved 60 passes Awake's greater-than-30 test, and targetFrameRate applies the rate at
        // once.
        SaveDataManager.Data.frameRate = 60;
        Application.targetFrameRate = 60;
        SaveDataManager.Instance.Save();    //セーブする
    }

    /// <summary>
    /// 30FPSボタンを押された.
    /// </summary>
    public void OnClickLowFps()
    {
        EnableButton(frameRateLowButton);   //30Hzボタンを灯す
        DisableButton(frameRateHiButton);   //60Hzボタンの灯りを消す
        // A saved 30 fails Awake's greater-than-30 test, so the 30Hz button is lit on the next
        // visit.
        SaveDataManager.Data.frameRate = 30;
        Application.targetFrameRate = 30;   //30Fpsにする
        SaveDataManager.Instance.Save();    //セーブする
    }

	public void OnValueChangeLocalize()
    {
        string str = CTPopupList.current.value;
        Debug.Log(str);
        // The chosen text's position among the items maps to the enum value at the same position,
        // so picking the third item gives index 2 and the third value from Enum.GetValues. Text
        // not in the items gives IndexOf -1, GetValue(-1) throws IndexOutOfRangeException, and
        // nothing after it runs.
        MasterDataManager.Region = (DataBase.Region)System.Enum.GetValues(typeof(DataBase.Region)).GetValue(localizeList.items.IndexOf(str));
        // Stored as an int so that Awake can restore it with IsDefined and a cast.
        SaveDataManager.Data.region = (int)MasterDataManager.Region;
        SaveDataManager.Instance.Save();
        // ロケ変更したのでリロード
        Singleton<GrandMenuManager>.Instance.SetTopInfo();
    }
}
