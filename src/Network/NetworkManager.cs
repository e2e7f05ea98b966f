/*
 * Runs the client's server traffic through one persistent object. GetInstance creates it on
 * demand, and Awake keeps only the first copy and loads the saved user ID and data file paths.
 * Start fetches the app info through CheckAppVer unless the API server URL is already known. Send
 * and SendDelay each start a Process coroutine, which posts the request, downloads the zip named
 * in master or operation data replies, records the server clock gap and passes the text to the
 * callback. StopAllProcesses bumps a counter that delayed sends compare after waiting, so stale
 * ones are dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Network;

/// <summary>
/// サーバー通信の管理
/// Keeps the device's user id across runs, fetches the app info, and runs each request as a
/// coroutine through WWW, handing the response text to the message's callback.
/// </summary>
public class NetworkManager : MonoBehaviour
{
	/// <summary>
	/// 通信結果の通知. idnt is the sending message; text is the response body.
	/// </summary>
	public delegate bool Callback( object idnt, bool success, string text );

	/// <summary>
	/// File names under Utility.GetPrivatePath. Each file holds one value written by BinaryWriter
	/// and read back by LoadInt or LoadString.
	/// </summary>
	private const string USER_ID_SAVE_FILE = "user_id.sav";
	private const string MASTER_DATA_PATH_SAVE_FILE = "master_data_path.sav";
	private const string OPERATION_DATA_PATH_SAVE_FILE = "operation_data_path.sav";

	/// <summary>SendDelay の送信待ち(秒)</summary>
	private const float SEND_DELAY_TIME = 1.0f;

	private static NetworkManager instance;

	public static NetworkManager Instance
	{
		get
		{
			return GetInstance();
		}
	}

	public static NetworkManager GetInstance()
	{
		if (instance == null)
		{
			// AddComponent runs Awake at once on the new active object, and Awake assigns
			// instance, so the return below gives the new component.
			GameObject obj = new GameObject();
			obj.AddComponent<NetworkManager>();
			obj.name = "NetworkManager";
		}
		return instance;
	}

	/// <summary>ユーザーID (アカウントが無い端末では負)</summary>
	public int UserId { get; private set; }

	/// <summary>ログインで受け取ったセッションID</summary>
	public string SessionId { get; set; }

	/// <summary>通信中の数</summary>
	public int ProcessCount { get; private set; }

	/// <summary>サーバー時刻のずれを監視中か</summary>
	public bool IsSererTimeCheck { get; private set; }

	/// <summary>監視開始時の端末時刻とサーバー時刻の差</summary>
	public TimeSpan GetServerTimeGap { get; private set; }

	/// <summary>マスターデータ(zip)の保存先</summary>
	public string MasterDataPath { get; private set; }

	/// <summary>運営データ(zip)の保存先</summary>
	public string OperationDataPath { get; private set; }

	private string uiid;

	/// <summary>端末固有ID</summary>
	public string Uiid
	{
		get
		{
			// Fetched once and cached; an empty or null result is fetched again on the next read.
			if (string.IsNullOrEmpty(uiid))
			{
				uiid = UiidUtility.Get();
			}
			return uiid;
		}
	}

	/// <summary>
	/// Set while CheckAppVer runs, so a second call waits instead of sending another request, and
	/// Start does not begin one.
	/// </summary>
	private bool isCheckingAppVer = false;

	/// <summary>StopAllProcesses のたびに進み、それ以前の遅延送信を止める</summary>
	private int stopCount = 0;

	public void Awake()
	{
		// A later copy destroys its whole object, so only the first manager survives scene loads.
		if (instance != null)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
		instance = this;

		int userId;
		// Without a readable save file the ID is -1, the negative value of a device with no
		// account yet.
		UserId = LoadInt(USER_ID_SAVE_FILE, out userId) ? userId : -1;
		string path;
		// Saved paths win over these defaults, which point into the temporary cache folder that
		// Process also downloads into.
		MasterDataPath = LoadString(MASTER_DATA_PATH_SAVE_FILE, out path) ? path : Path.Combine(Application.temporaryCachePath, "master_data.zip");
		OperationDataPath = LoadString(OPERATION_DATA_PATH_SAVE_FILE, out path) ? path : Path.Combine(Application.temporaryCachePath, "operation_data.zip");
		Debug.Log("NetworkManager#Awake UserId=" + UserId);
	}

	/// <summary>
	/// Fetches the app info when nothing has asked for it yet.
	/// </summary>
	public void Start()
	{
		if (NetworkDefine.UrlApiServer == null && isCheckingAppVer == false)
		{
			StartCoroutine(CheckAppVer());
		}
	}

	public void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	#region ユーザーID

	public bool SaveUserId( int userId )
	{
		// The in-memory ID changes only when the file write succeeds, so it matches what the next
		// launch loads.
		bool result = Utility.EasySave(Utility.GetPrivatePath(), USER_ID_SAVE_FILE, true, (stream) => {
			BinaryWriter writer = new BinaryWriter(stream);
			writer.Write(userId);
			writer.Flush();
			return true;
		});
		if (result)
		{
			UserId = userId;
		}
		Debug.Log("NetworkManager#SaveUserId userId=" + userId + " result=" + result);
		return result;
	}

	public void DeleteUserId()
	{
		Utility.EasyDeleteFile(Utility.GetPrivatePath(), USER_ID_SAVE_FILE);
		// With the file gone, the next Awake also falls back to -1.
		UserId = -1;
	}

	/// <summary>
	/// デバッグ用: この起動の間だけ別のユーザーIDで通信する
	/// </summary>
	public void ChangeUserId( int userId )
	{
		// Nothing is written, so the next launch uses the saved ID again.
		UserId = userId;
	}

	#endregion

	#region データ保存先

	public void SaveMasterDataPath( string path )
	{
		MasterDataPath = path;
		// Saved so the next Awake restores this path instead of the default.
		SaveString(MASTER_DATA_PATH_SAVE_FILE, path);
	}

	public void SaveOperationDataPath( string path )
	{
		OperationDataPath = path;
		SaveString(OPERATION_DATA_PATH_SAVE_FILE, path);
	}

	#endregion

	/// <summary>
	/// 通信に使う端末キー
	/// </summary>
	public string getKeyNetwork()
	{
		return Uiid;
	}

	public void EndSession()
	{
		SessionId = null;
	}

	public void EndServerTimeCheck()
	{
		IsSererTimeCheck = false;
		GetServerTimeGap = TimeSpan.Zero;
	}

	/// <summary>
	/// 送信待ちの遅延送信を取りやめる. Requests already on the wire still finish.
	/// </summary>
	public void StopAllProcesses()
	{
		// Example: a SendDelay started when stopCount is 3 waits one second. If this call makes it
		// 4 meanwhile, the request is dropped without calling its callback. Sends made with Send,
		// or already past their wait, do not check.
		stopCount++;
	}

	/// <summary>
	/// アプリ情報を取得して NetworkDefine に公開する
	/// GET GAME_SERVER_URL + "app_info" answers a JSON object with the keys AppInfo reads. When a
	/// check is already running, this waits for it instead of asking again.
	/// </summary>
	public IEnumerator CheckAppVer()
	{
		if (isCheckingAppVer)
		{
			// Waiting callers get no result of their own; they read NetworkDefine.AppInfo once the
			// first check ends.
			while (isCheckingAppVer)
			{
				yield return 0;
			}
			yield break;
		}
		isCheckingAppVer = true;

		string url = NetworkDefine.UrlAppInfo;
		Debug.Log("NetworkManager#CheckAppVer url=[" + url + "]");
		WWW www = new WWW(url);
		yield return www;

		// On a network error, unreadable JSON or a throwing AppInfo constructor,
		// NetworkDefine.AppInfo keeps its previous value.
		if (string.IsNullOrEmpty(www.error) == false)
		{
			Debug.LogWarning("NetworkManager#CheckAppVer error=[" + www.error + "]");
		}
		else
		{
			IDictionary json = MiniJSON.Json.Deserialize(www.text) as IDictionary;
			if (json == null)
			{
				Debug.LogWarning("NetworkManager#CheckAppVer wrong json text=[" + www.text + "]");
			}
			else
			{
				try
				{
					NetworkDefine.AppInfo = new AppInfo(json);
					Debug.Log("NetworkManager#CheckAppVer revision=" + NetworkDefine.RevisionNumber + " api=" + NetworkDefine.UrlApiServer);
				}
				catch (Exception e)
				{
					Debug.LogWarning("NetworkManager#CheckAppVer wrong app info text=[" + www.text + "] e=" + e);
				}
			}
		}
		www.Dispose();
		// Reached on every path, failures included, so waiting callers are released and later
		// calls can fetch again.
		isCheckingAppVer = false;
	}

	#region 送信

	public void Send( Message message, Callback callback, string url, byte[] postData, string contentType )
	{
		StartCoroutine(Process(message, callback, url, postData, contentType, 0f, stopCount));
	}

	/// <summary>
	/// SEND_DELAY_TIME 秒後に送信する (自動リトライ用)
	/// </summary>
	public void SendDelay( Message message, Callback callback, string url, byte[] postData, string contentType )
	{
		StartCoroutine(Process(message, callback, url, postData, contentType, SEND_DELAY_TIME, stopCount));
	}

	/// <summary>
	/// POSTs postData (empty when null) to url, with contentType as the Content-Type header when
	/// given, and calls back with the response text. Master and operation data answers name their
	/// zip by "url": it is fetched into the cache folder and its local file goes into "path".
	/// </summary>
	private IEnumerator Process( Message message, Callback callback, string url, byte[] postData, string contentType, float delay, int stop )
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
			// stop is the stopCount captured when the send started; any StopAllProcesses during
			// the wait makes the two differ.
			if (stop != stopCount)
			{
				Debug.Log("NetworkManager#Process stopped url=[" + url + "]");
				yield break;
			}
		}

		// Counted only once the wait is over, and uncounted just before the callback, so the
		// callback sees a count without this request.
		ProcessCount++;
		Dictionary<string, string> headers = new Dictionary<string, string>();
		if (contentType != null)
		{
			headers["Content-Type"] = contentType;
		}
		Debug.Log("NetworkManager#Process url=[" + url + "]");
		// WWW posts whenever post data is given, so the empty array keeps a request without a body
		// a POST.
		WWW www = new WWW(url, postData ?? new byte[0], headers);
		yield return www;

		bool success = string.IsNullOrEmpty(www.error);
		string text = null;
		if (success)
		{
			text = www.text;
			Debug.Log("NetworkManager#Process response=[" + text + "]");
		}
		else
		{
			Debug.LogWarning("NetworkManager#Process error url=[" + url + "] error=[" + www.error + "]");
		}
		www.Dispose();

		// A failed request or empty body leaves json null, which skips both the zip download and
		// the time check.
		IDictionary json = null;
		if (success && string.IsNullOrEmpty(text) == false)
		{
			json = MiniJSON.Json.Deserialize(text) as IDictionary;
		}

		// マスターデータ・運営データの zip を取得
		if (json != null && message != null
			&& (message.Command == Command.AppGetMasterData || message.Command == Command.AppGetOperationData)
			&& json.Contains("url") && json.Contains("path") == false)
		{
			// Reached only when a master or operation data reply has a url and no path yet.
			string dataUrl = json["url"] as string;
			string fileName = json["file_name"] as string;
			Debug.Log("NetworkManager#Process data url=[" + dataUrl + "]");
			WWW data = new WWW(dataUrl);
			yield return data;
			if (string.IsNullOrEmpty(data.error) && string.IsNullOrEmpty(fileName) == false)
			{
				Directory.CreateDirectory(Application.temporaryCachePath);
				// Path.GetFileName drops any folders in the server's file name, so the zip lands
				// directly in the cache folder.
				string path = Path.Combine(Application.temporaryCachePath, Path.GetFileName(fileName));
				File.WriteAllBytes(path, data.bytes);
				json["path"] = path;
				// The reply is serialized again with the added path, so the callback finds the
				// local file in the text it parses.
				text = MiniJSON.Json.Serialize(json);
			}
			else
			{
				Debug.LogWarning("NetworkManager#Process data error url=[" + dataUrl + "] error=[" + data.error + "] file_name=[" + fileName + "]");
				// A failed download or missing file name fails the whole request, even though the
				// reply itself arrived.
				success = false;
				text = null;
			}
			data.Dispose();
		}

		// サーバー時刻のずれの監視開始
		long time;
		if (json != null && IsSererTimeCheck == false && Message.GetData(json, "time", out time))
		{
			// Only the first reply with a time after EndServerTimeCheck sets the gap. Example: a
			// device clock of 12:00:05 UTC against server time 12:00:00 gives a gap of +5 seconds.
			GetServerTimeGap = DateTime.UtcNow - Utility.ToUtcDateTime(time);
			IsSererTimeCheck = true;
		}

		ProcessCount--;
		if (callback != null)
		{
			// The message goes back as idnt so a shared callback can tell which request finished.
			callback(message, success, text);
		}
	}

	#endregion

	#region 保存

	private bool SaveString( string file, string value )
	{
		return Utility.EasySave(Utility.GetPrivatePath(), file, true, (stream) => {
			BinaryWriter writer = new BinaryWriter(stream);
			// BinaryWriter.Write(string) writes a length prefix, which LoadString's ReadString
			// relies on.
			writer.Write(value);
			writer.Flush();
			return true;
		});
	}

	private bool LoadString( string file, out string value )
	{
		string work = null;
		bool result = Utility.EasyLoad(Utility.GetPrivatePath(), file, true, (stream) => {
			work = new BinaryReader(stream).ReadString();
			return true;
		});
		value = work;
		// A null string counts as not loaded, so Awake falls back to the default path.
		return result && work != null;
	}

	private bool LoadInt( string file, out int value )
	{
		int work = 0;
		bool result = Utility.EasyLoad(Utility.GetPrivatePath(), file, true, (stream) => {
			work = new BinaryReader(stream).ReadInt32();
			return true;
		});
		value = work;
		// Only EasyLoad's result decides success; on false, Awake ignores value and uses -1.
		return result;
	}

	#endregion
}
