/*
 * Persists player settings, purchase details and counters in one binary save file. SaveData fills
 * defaults in Clear, rebuilds itself by reflection when deserialized, and checks and upgrades the
 * stored version. AfterSetup then applies the sound, notification and frame-rate settings to the
 * running game. SaveDataManager is a persistent singleton that loads the file in Awake, falls back
 * to fresh initialized data when loading fails, and writes Data back with BinaryFormatter on Save.
 * A SaveData can be saved only once its version equals VERSION, which InitialSetup or a valid load
 * ensures.
 */
using System.IO;
using System.Runtime.Serialization;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Being Serializable and ISerializable, the class is written by BinaryFormatter through
/// GetObjectData and read back through the protected constructor.
/// </summary>
[Serializable]
public class SaveData : ISerializable, IDataAfterSetup
{
    //
    // 保存ファイルバージョン
    //     セーブファイルのバージョン記述
    //
    public static readonly int VERSION = 1;
    /// <summary>
    /// Stays 0 after Clear. Saving requires it to equal VERSION.
    /// </summary>
    public int version;

    //
    // 課金情報
    //

    public string shopProductName;
    public string shopSignature;
    public string shopPackageName;
    //
    public string shopOrderId;
    public string shopProductId;
    public string shopDeveloperPayload;
    public long shopPurchaseTime;
    public int shopPurchaseState;
    public string shopPurchaseToken;

    /// <summary>
    /// BGM有り無し
    /// </summary>
    public bool soundBgmEnable;

    /// <summary>
    /// 効果音有り無し
    /// </summary>
    public bool soundSeEnable;

    /// <summary>
    /// タイトルで作ったかどうか
    /// </summary>
    public bool makeUserData;

    /// <summary>
    /// 最初の起動で kpi 送信したかどうか
    /// </summary>
    public bool firstBootKpiSaved;

    //
    // プッシュ通知設定
    //

    /// <summary>
    /// 通知を有効にするか
    /// </summary>
    public bool notificationEnable;

    /// <summary>
    /// サウンド通知を有効にするか
    /// </summary>
    public bool notificationSoundEnable;

    /// <summary>
    /// Twitterテキスト編集を有効にするか
    /// </summary>
    public bool tweetEnable;

    /// <summary>
    /// Clear sets this to 30, and AfterSetup applies it to Application.targetFrameRate.
    /// </summary>
    public int frameRate;
    public int region;

    /// <summary>
    /// misp連携で取得したaccessToken
    /// </summary>
    public string mispAccessToken;

    /// <summary>
    /// misp連携で取得したidToken
    /// </summary>
    public string mispIdToken;

    /// <summary>
    /// misp連携で取得したデータをサーバに保存したかどうか
    /// </summary>
    public bool mispSaved;

    /// <summary>
    /// 連続訓練数
    /// </summary>
    public int trainingCombo;

    /// <summary>
    /// 優勝戦参加データ数
    /// </summary>
    public int championshipEntryCount;

    /// <summary>
    /// 選手入れ替え回数
    /// </summary>
    public int memberChangeCount;

    /// <summary>
    /// ドラフト回数
    /// </summary>
    public int draftCount;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public SaveData()
    {
        // Every new instance starts from Clear's defaults, which also pushes them to the sound
        // manager, PlayerPrefs and the frame rate.
        Clear();
    }

    /// <summary>
    /// デシリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected SaveData(SerializationInfo info, StreamingContext context)
        : this()
    {
        // Every instance field of the runtime type, public or not, is read back under its own
        // name. Because the default constructor runs first, any field missing from the stream
        // keeps its Clear default.
        var cls = GetType();
        var fieldInfoArray = cls.GetFields(System.Reflection.BindingFlags.Instance |
                                         System.Reflection.BindingFlags.NonPublic |
                                         System.Reflection.BindingFlags.Public);
        foreach (var fieldInfo in fieldInfoArray)
        {
            var type = fieldInfo.FieldType;
            var name = fieldInfo.Name;
            // Fields marked NonSerialized are left at their defaults.
            if (fieldInfo.IsDefined(typeof(NonSerializedAttribute), false))
            {
                continue;
            }
            // Only primitives, strings and arrays are accepted. Any other field type aborts
            // deserialization with an exception.
            if (type.IsPrimitive == false && type != typeof(string) && type.IsArray == false)
            {
                throw new System.Exception(
                    "SaveData wrong field name=[" + name + "] type=" + type);
            }

            object value;
            try
            {
                if (type.IsEnum)
                {
                    value = info.GetInt32(name);
                }
                else
                {
                    value = info.GetValue(name, type);
                }
            }
            catch (SerializationException e)
            {
                // A name absent from the stream, such as a field added after the file was written,
                // is logged and skipped rather than failing the load.
                Debug.LogWarning("SaveData deserialize not found name=[" + name + "] e=" + e);
                continue;
            }
            fieldInfo.SetValue(this, value);
        }

        // The version check runs after all fields are set, and AfterSetup then applies the loaded
        // settings.
        AfterDeserialize(info);
        AfterSetup();
    }

    /// <summary>
    /// シリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        // Saving data whose version is not VERSION throws. A new SaveData() has version 0, so
        // InitialSetup must run before it can be saved.
        if (version != VERSION)
        {
            Debug.LogWarning("SaveData wrong save version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X"));
            throw new System.Exception("SaveData fail save data");
        }

        SerializeHelper.GetObjectData(this, info, context);
    }

    /// <summary>
    /// 初期化
    /// </summary>
    private void Clear()
    {
        // trainingCombo, championshipEntryCount, memberChangeCount and draftCount are not assigned
        // here. They keep their current values, which are 0 on a new object.
        this.version = 0;

        //
        // 課金情報
        //
        this.shopProductName = null;
        this.shopSignature = null;
        this.shopPackageName = null;
        //
        this.shopOrderId = null;
        this.shopProductId = null;
        this.shopDeveloperPayload = null;
        this.shopPurchaseTime = 0;
        this.shopPurchaseState = 0;
        this.shopPurchaseToken = null;

        //
        // それ以外
        // 
        this.frameRate = 30;

		//
		// BGM/SE
		//
		this.soundBgmEnable = true;
		this.soundSeEnable  = true;

		this.makeUserData = false;
        this.firstBootKpiSaved = false;

        //
        // 通知
        //
        this.notificationEnable = true;
        this.notificationSoundEnable = true;
		// The notification defaults are written to PlayerPrefs and saved here, and AfterSetup at
		// the end writes them again.
		PlayerPrefs.SetInt("notification",this.notificationEnable?1:0);
		PlayerPrefs.SetInt("notification_sound",this.notificationSoundEnable?1:0);
		PlayerPrefs.Save();

        this.tweetEnable = true;

        this.region = 0;

        //
        // misp情報
        //
        this.mispAccessToken = null;
        this.mispIdToken = null;
        this.mispSaved = false;

        AfterSetup();
    }

    /// <summary>
    /// 初回設定
    /// </summary>
    /// <returns></returns>
    public SaveData InitialSetup()
    {
        // Clear resets and applies the defaults. Only then is version raised to VERSION, which
        // makes the object savable.
        Clear();
        AfterSetup();
        version = VERSION;
        return this;
    }

    private void AfterDeserialize(SerializationInfo info)
    {
        // A version of 0 or below, or one newer than VERSION, discards the loaded values by
        // resetting to the initial defaults. With VERSION 1, that means any version other than 1.
        if (version <= 0 || VERSION < version)
        {
            Debug.LogError("SaveData wrong load version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X"));
            InitialSetup();
        }
        else
        {
            // Older files are upgraded one step at a time: from version v, UpVersion runs for v,
            // then v becomes v + 1, until it reaches VERSION. With VERSION 1, no accepted file
            // enters this loop.
            while (version < VERSION)
            {
                Debug.Log("SaveData load version up from version=0x" + version.ToString("X") + "/0x" + VERSION.ToString("X"));
                UpVersion(info);
                version++;
            }
        }
    }

    private void UpVersion(SerializationInfo info)
    {
        // Every version currently passes through without changes.
        switch (version)
        {
            case 1:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// サウンド反映
    /// </summary>
    public void AfterSetup()
    {
        // Pushes the stored settings to the running game. It runs from Clear, InitialSetup and
        // deserialization, so it may run more than once per object.
        SoundManager.Instance.EnableBgm = soundBgmEnable;
        SoundManager.Instance.EnableSe = soundSeEnable;

        PlayerPrefs.SetInt("notification", this.notificationEnable ? 1 : 0);
        PlayerPrefs.SetInt("notification_sound", this.notificationSoundEnable ? 1 : 0);
        PlayerPrefs.Save();

        Application.targetFrameRate = frameRate;
    }

    public override string ToString()
    {
        return Utility.ToDefaultString(this);
    }
}

/// <summary>
/// セーブデータ管理。mono
/// </summary>
public class SaveDataManager : MonoBehaviour
{
    /// <summary>
    /// SAVE_FILENAMEを設定しておいて。
    /// </summary>
    private static readonly string SAVE_FILENAME = "game.sav";

    private SaveData saveData = null;

    /// <summary>
    /// シングルトン
    /// </summary>
    private static SaveDataManager instance;

    public static SaveDataManager Instance
    {
        get
        {
            return GetInstance();
        }
    }

    public static bool IsExistInstance { get { return instance != null; } }

    public static SaveData Data
    {
        get
        {
            // Reading or writing Data creates the manager on demand.
            return GetInstance().saveData;
        }
        set
        {
            GetInstance().saveData = value;
        }
    }

    public static SaveDataManager GetInstance()
    {
        if (instance == null)
        {
            // AddComponent runs the new component's Awake immediately, which assigns instance and
            // loads the save file, so the value returned below is the new manager.
            var originalGameObject = new GameObject();
            originalGameObject.AddComponent<SaveDataManager>();
            originalGameObject.name = "SaveDataManager";
        }

        return instance;
    }

    // Destroy したら、instance から除く
    public void OnApplicationQuit()
    {
        // Destroying the component triggers OnDestroy, which clears the static reference.
        if (instance != null)
        {
            UnityEngine.Object.Destroy(instance);
        }

    }

    // Script Lifecycle - Instantiation: Awake
    public void Awake()
    {
        // A second manager destroys its whole GameObject, so only the first one survives. The
        // first is kept across scene loads and loads the file immediately.
        if (instance != null)
        {
            UnityEngine.Object.Destroy(this.gameObject);
        }
        else
        {
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
            instance = this;
            Debug.Log("SaveDataManager#Awake");

            Load();
        }
    }

    public void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// セーブ。
    /// </summary>
    public void Save()
    {
        // The delegate serializes the current Data into the stream, and EasySave's boolean result
        // is treated as the success of the write.
        bool result = Utility.EasySave(Utility.GetDocumentPath(), SAVE_FILENAME, true, delegate (Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            SaveData tmp = Data;
            formatter.Serialize(stream, tmp);
            Debug.Log("SaveData save success version=0x" + tmp.version.ToString("X"));
            return true;
        }
        );

        if (!result)
        {
            Debug.LogError("SaveData save fail");
            // On a failed save while a purchase signature is held, each stored purchase field is
            // written to the error log.
            if (Data.shopSignature != null)
            {
                Debug.LogError("SaveData lost receipt=[" + Data.shopProductName + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopSignature + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopPackageName + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopOrderId + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopProductId + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopDeveloperPayload + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopPurchaseTime + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopPurchaseState + "]");
                Debug.LogError("SaveData lost receipt=[" + Data.shopPurchaseToken + "]");
            }
        }
    }

    /// <summary>
    /// ロード
    /// </summary>
    public void Load()
    {
        // セーブデータをロード、できなければ新規作成
        bool result = Utility.EasyLoad(Utility.GetDocumentPath(), SAVE_FILENAME, true, delegate (Stream stream)
        {
            IFormatter formatter = new BinaryFormatter();
            // The cast throws if the stream holds another type. Deserialization runs SaveData's
            // protected constructor, which includes the version checks.
            SaveData tmp = (SaveData)formatter.Deserialize(stream);
            Data = tmp;
            Debug.Log("SaveData load success version=0x" + tmp.version.ToString("X"));
            return true;
        }
        );

        if (!result)
        {
            Debug.LogWarning("SaveData load fail");
            // When loading fails, Data is replaced with fresh initialized data already at VERSION.
            Data = new SaveData().InitialSetup();
        }
    }
}
