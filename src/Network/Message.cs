/*
 * Sends one request to the game server and handles its reply. A subclass sets the URL and an
 * optional body in SendContent. Send or SendDelay serializes that body to JSON and passes it to
 * NetworkManager, with CallbackNetwork as the reply handler. CallbackNetwork checks the reply in a
 * fixed order: body, JSON, server time, time gap, data hashes, then result code. It stores the
 * outcome in the properties and lets the subclass parse the reply in CallbackNetworkContent. It
 * then calls the success callback, retries automatically, calls the error callback, or shows an
 * error dialog. ClearState resets the result state at every send, but retryCount lasts for the
 * life of the instance. The static GetData helpers give subclasses typed reads from the decoded
 * JSON.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DataBase;

namespace Network
{
	/// <summary>
	/// 通信メッセージの基底クラス
	/// </summary>
	public abstract class Message
	{
		/// <summary>
		/// Returning true tells CallbackNetwork the error was handled, so no error dialog is shown.
		/// </summary>
		public delegate bool CallbackError( Message message, ErrorType error, StatusCode status );
		/// <summary>
		/// Returning false turns an otherwise successful reply into an Etc error, which then goes
		/// to the error callback or dialog.
		/// </summary>
		public delegate bool CallbackSuccess( Message message );

		/// <summary>付与の宛先 (デバッグ通信の destination)</summary>
		public enum Address
		{
			SELF,	// 自分
		}

		protected CallbackSuccess	callbackSuccess;
		protected CallbackError		callbackError;
		private string				url;
		private IDictionary			data;
		/// <summary>
		/// Only subclasses can turn this on; when it is set, a connection failure is resent through
		/// SendDelay, up to the NETWORK_RETRY_COUNT constant.
		/// </summary>
		protected bool				isAutoRetry;
		/// <summary>
		/// Counts automatic retries; it is set to zero only in the constructor, so ClearState and
		/// repeated sends do not reset it.
		/// </summary>
		private int					retryCount;
		/// <summary>
		/// Read once when the message is constructed, and every later send goes through this
		/// reference.
		/// </summary>
		protected readonly NetworkManager manager = NetworkManager.Instance;

		public Command				Command { get; private set; }
		public bool					IsDone { get; private set; }
		public bool					IsSuccess { get; set; }
		private StatusCode			StatusCode { get; set; }
		public DateTime				ServerTime { get; private set; }
		public ErrorType			ErrorType { get; private set; }
		public string				MasterDataHash { get; private set; }
		public string				OperationDataHash { get; private set; }

		/// <summary>
		/// Write-only, so the error callback can be replaced after construction but not read back.
		/// </summary>
		public CallbackError OnError
		{
			set { callbackError = value; }
		}

		/// <summary>
		/// Subclasses fill in the URL and, if needed, a body dictionary; returning false cancels
		/// the send before NetworkManager sees it.
		/// </summary>
		protected abstract bool SendContent( ref string url, ref IDictionary data );
		/// <summary>
		/// Receives the outcome of the base checks; the JSON may be null when the reply failed
		/// early. Returning false, or throwing, marks the whole message as failed.
		/// </summary>
		protected abstract bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode );

		protected Message( Command command, CallbackSuccess callbackSuccess, CallbackError callbackError = null )
		{
			this.Command = command;
			this.callbackSuccess = callbackSuccess;
			this.callbackError = callbackError;
			isAutoRetry = false;
			retryCount = 0;
			ClearState();
		}

		/// <summary>
		/// Resets the result fields and the request URL and body; callbacks and retryCount are left
		/// untouched.
		/// </summary>
		public void ClearState()
		{
			IsDone = false;
			IsSuccess = false;
			StatusCode = StatusCode.Non;
			ServerTime = default(DateTime);
			ErrorType = ErrorType.Non;
			url = null;
			data = null;
		}

		/// <summary>
		/// Every call runs SendContent again, so a resend builds its body from the subclass's
		/// current properties.
		/// </summary>
		public void Send()
		{
			ClearState();
			if (SendContent(ref url, ref data) == false)
			{
				return;
			}

			byte[] postData = null;
			string contentType = null;
			// With no body, postData and contentType stay null and the request goes out without a
			// payload.
			if (data != null)
			{
				string json = MiniJSON.Json.Serialize(data);
				// A failed serialization is logged and dropped, but the request is still sent,
				// without a payload.
				if (json == null)
				{
					Debug.LogWarning("Message#Send fail JSON Serialoze");
					DumpLog(data);
				}
				else
				{
					Debug.Log("Message#Send JSON=[" + json + "]");
					postData = System.Text.Encoding.UTF8.GetBytes(json);
					contentType = "application/json";
				}
			}
			manager.Send(this, new NetworkManager.Callback(CallbackNetwork), url, postData, contentType);
		}

		/// <summary>
		/// Same preparation as Send; only the NetworkManager entry point differs. Automatic retries
		/// use this path.
		/// </summary>
		public void SendDelay()
		{
			ClearState();
			if (SendContent(ref url, ref data) == false)
			{
				return;
			}

			byte[] postData = null;
			string contentType = null;
			if (data != null)
			{
				string json = MiniJSON.Json.Serialize(data);
				if (json == null)
				{
					Debug.LogWarning("Message#Send fail JSON Serialoze");
					DumpLog(data);
				}
				else
				{
					Debug.Log("Message#Send JSON=[" + json + "]");
					postData = System.Text.Encoding.UTF8.GetBytes(json);
					contentType = "application/json";
				}
			}
			manager.SendDelay(this, new NetworkManager.Callback(CallbackNetwork), url, postData, contentType);
		}

		/// <summary>
		/// Each check runs only while success is still true, so the first failing check sets
		/// statusCode and the later checks are skipped. connected keeps the raw transport result so
		/// a transport failure can be told apart from a bad reply.
		/// </summary>
		protected bool CallbackNetwork( object idnt, bool success, string html )
		{
			Debug.Log("CallbackNetwork");
			string text = success ? html : null;
			bool connected = success;
			StatusCode statusCode = StatusCode.Non;
			DateTime serverTime = new DateTime();
			IDictionary json = null;

			// レスポンスの解析
			if (success)
			{
				if (string.IsNullOrEmpty(text))
				{
					Debug.LogWarning("Message#CallbackNetwork nothing html idnt=[" + idnt + "]");
					statusCode = StatusCode.NothingHtml;
					success = false;
				}
				else
				{
					json = (IDictionary)MiniJSON.Json.Deserialize(text);
					if (MiniJSON.Json.LastDecodeSuccessful() == false)
					{
						Debug.LogWarning("Message#CallbackNetwork JSON Fail idnt=[" + idnt + "] text=[" + text + "]");
						statusCode = StatusCode.WrongJson;
						success = false;
					}
				}
			}

			// サーバー時刻
			if (success)
			{
				long time;
				if (GetData(json, "time", out time) == false)
				{
					Debug.LogWarning("Message#CallbackNetwork not found serverTime idnt=[" + idnt + "]");
					DumpLog(json);
					statusCode = StatusCode.NothingServerTime;
					success = false;
				}
				else
				{
					serverTime = Utility.ToUtcDateTime(time);
				}
			}

			// gap is client UTC minus server time minus manager.GetServerTimeGap; a client 10
			// minutes ahead with a GetServerTimeGap of 10 minutes gives a gap near zero. Only a
			// positive gap above LIMIT_SERVER_TIME_GAP fails, so a client clock behind the server
			// passes.
			if (success && manager.IsSererTimeCheck)
			{
				DateTime now = DateTime.UtcNow;
				TimeSpan gap = now - serverTime;
				gap -= manager.GetServerTimeGap;
				if (gap > NetworkDefine.LIMIT_SERVER_TIME_GAP)
				{
					Debug.LogWarning("Message#CallbackNetwork over gap time idnt=[" + idnt + "] gap=" + gap + " now=" + now + " serverTime=" + serverTime + " StartGap=" + manager.GetServerTimeGap);
					statusCode = StatusCode.ServerTimeOverGapError;
					success = false;
				}
			}

			// データハッシュ
			string masterDataHash = null;
			string operationDataHash = null;
			// Both hashes are read even when the first is missing; if both are absent, statusCode
			// ends as NothingOperationDataHash.
			if (success)
			{
				if (GetData(json, "master_data_hash", out masterDataHash) == false)
				{
					statusCode = StatusCode.NothingMasterDataHash;
					success = false;
				}
				if (GetData(json, "operation_data_hash", out operationDataHash) == false)
				{
					statusCode = StatusCode.NothingOperationDataHash;
					success = false;
				}
			}

			// ステータスコード
			if (success)
			{
				int resultCode;
				if (GetData(json, "result_code", out resultCode) == false)
				{
					Debug.LogWarning("Message#CallbackNetwork not found statusCode idnt=[" + idnt + "]");
					DumpLog(json);
					statusCode = StatusCode.NothingStatusCode;
					success = false;
				}
				else
				{
					// A result_code that StatusCodeUtil.Change maps to Non is reported as
					// WrongStatusCode.
					statusCode = StatusCodeUtil.Change(resultCode);
					if (statusCode == StatusCode.Non)
					{
						Debug.LogWarning("Message#CallbackNetwork wrong statusCode idnt=[" + idnt + "] value=[" + resultCode + "]");
						statusCode = StatusCode.WrongStatusCode;
						success = false;
					}
				}
			}

			// A well-formed reply with any result code other than Success still fails, and that
			// code decides the error type below.
			if (success && statusCode != StatusCode.Success)
			{
				success = false;
				Debug.LogWarning("Message#CallbackNetwork req fail statusCode idnt=[" + idnt + "] statusCode=" + statusCode);
				Debug.LogWarning("html=[" + html + "]");
			}

			// These are set before CallbackNetworkContent runs, so the subclass and the callbacks
			// can read IsDone, ServerTime and the hashes.
			IsDone = true;
			IsSuccess = success;
			StatusCode = statusCode;
			ServerTime = serverTime;
			MasterDataHash = masterDataHash;
			OperationDataHash = operationDataHash;

			// An exception thrown by the subclass parser is logged and treated the same as a false
			// return.
			bool contentResult = false;
			try
			{
				contentResult = CallbackNetworkContent(success, json, statusCode);
			}
			catch (Exception e)
			{
				Debug.LogWarning("Message#CallbackNetwork req fail CallbackNetworkContent e=" + e);
				DumpLog(json);
			}
			if (contentResult == false)
			{
				success = false;
				IsSuccess = success;
			}

			// エラー種別
			ErrorType errorType;
			// A transport failure always maps to Connect. Otherwise, maintenance and session codes
			// get their own types, and everything else, including parse and time-gap failures, is
			// Etc.
			if (success)
			{
				errorType = ErrorType.Non;
			}
			else if (connected == false)
			{
				errorType = ErrorType.Connect;
			}
			else
			{
				Debug.LogWarning("Message#CallbackNetwork error idnt=[" + idnt + "] statusCode=" + statusCode);
				switch (statusCode)
				{
				case StatusCode.MAINTENANCE_ALL:
				case StatusCode.MAINTENANCE_ALL_EMERGENCY:
					errorType = ErrorType.Maintainance;
					break;
				case StatusCode.SESSION_ERROR:
					errorType = ErrorType.Session;
					break;
				default:
					errorType = ErrorType.Etc;
					break;
				}
			}
			ErrorType = errorType;

			if (success)
			{
				// A hash equal to dummy leaves that update flag unchanged; any other value sets
				// the flag to whether it differs from the hash GameStateManager holds.
				if (MasterDataHash != "dummy")
				{
					Singleton<GameStateManager>.Instance.NeedMasterDataUpdate = Singleton<GameStateManager>.Instance.MasterDataHash != MasterDataHash;
				}
				if (OperationDataHash != "dummy")
				{
					Singleton<GameStateManager>.Instance.NeedOperationDataUpdate = Singleton<GameStateManager>.Instance.OperationDataHash != OperationDataHash;
				}
				if (callbackSuccess == null)
				{
					return true;
				}
				if (callbackSuccess(this))
				{
					return true;
				}
				// Reached only when the success callback returns false. Etc skips the retry, and
				// the dialog shows the generic message with statusCode still Success.
				ErrorType = ErrorType.Etc;
			}

			// 自動リトライ
			if (isAutoRetry && ErrorType == ErrorType.Connect)
			{
				int retryMax = 1;
				if (ManagerBase<GameConstants, GameConstantData>.ContainsId("NETWORK_RETRY_COUNT"))
				{
					retryMax = ManagerBase<GameConstants, GameConstantData>.Get("NETWORK_RETRY_COUNT").intValue;
				}
				if (retryCount < retryMax)
				{
					retryCount++;
					SendDelay();
					return true;
				}
			}

			if (callbackError != null && callbackError(this, ErrorType, StatusCode))
			{
				return true;
			}

			// エラーダイアログ
			Action dialogCallback;
			string message;
			string title = TextDataManagerBase<TextResources>.Change("COMMON_DIALOG_ERROR");
			// Each error type picks a message and what closing the dialog does: resend this
			// message, go to title or login, or just close.
			switch (ErrorType)
			{
			case ErrorType.Connect:
				message = TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_CONNECT");
				dialogCallback = ErrorDialogCallbackReturnLogin;
				break;
			case ErrorType.Etc:
				if (statusCode == StatusCode.REQUEST_TIMEOUT)
				{
					message = TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_REQUEST_TIMEOUT");
					dialogCallback = ErrorDialogCallbackRetry;
				}
				else if (statusCode == StatusCode.ServerTimeOverGapError)
				{
					message = TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_FRAME_TIME_ERROR");
					dialogCallback = ErrorDialogCallbackReturnToTitle;
				}
				else if (statusCode == StatusCode.POINT_ALREADY_FULL)
				{
					message = TextDataManagerBase<TextResources>.Change("ITEM_ERROR_MESSAGE_PARAMETER_MAX");
					dialogCallback = ErrorDialogCallbackNormal;
				}
				else if (statusCode == StatusCode.USER_BANNED)
				{
					message = TextDataManagerBase<TextResources>.Change("COMMON_BLACK_LIST_LIMIT_MESSAGE");
					dialogCallback = ErrorDialogCallbackReturnLogin;
				}
				else
				{
					// The generic message is formatted with the numeric status code, the user id,
					// and the session id, or a hyphen when there is no session id.
					string userId = NetworkManager.Instance.UserId.ToString();
					string sessionId = "-";
					if (string.IsNullOrEmpty(NetworkManager.Instance.SessionId) == false)
					{
						sessionId = NetworkManager.Instance.SessionId;
					}
					message = string.Format(TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_ETC"), (int)statusCode, userId, sessionId);
					dialogCallback = ErrorDialogCallbackReturnLogin;
				}
				break;
			case ErrorType.Maintainance:
				message = TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_MAINTENANCE");
				title = TextDataManagerBase<TextResources>.Change("COMMON_DIALOG_MAINTENANCE");
				dialogCallback = ErrorDialogCallbackReturnToTitle;
				break;
			case ErrorType.Session:
				message = TextDataManagerBase<TextResources>.Change("NETWORK_MESSGE_ERROR_SESSION");
				dialogCallback = ErrorDialogCallbackReturnLogin;
				break;
			default:
				throw new Exception("wrong error-type=" + ErrorType);
			}
			// The title is changed only after PopUp has opened the dialog.
			DialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, DialogParam.WINDOW_ANIM.ALL, message, dialogCallback, null);
			DialogManager.Instance.ChangeTitleLabel(title);
			return true;
		}

		private void ErrorDialogCallbackNormal()
		{
			DialogManager.Instance.Exit();
		}

		/// <summary>
		/// Send clears the result state and rebuilds the request, so the resend goes through the
		/// full reply handling again.
		/// </summary>
		private void ErrorDialogCallbackRetry()
		{
			DialogManager.Instance.Exit();
			Debug.Log("retry send commnd=" + Command);
			Send();
		}

		private void ErrorDialogCallbackReturnLogin()
		{
			DialogManager.Instance.Exit();
			// A negative UserId leads to the title screen; any other value leads to login.
			if (NetworkManager.Instance.UserId < 0)
			{
				Singleton<GameStateManager>.Instance.GotoTitle();
			}
			else
			{
				Singleton<GameStateManager>.Instance.GotoLogin();
			}
		}

		private void ErrorDialogCallbackReturnToTitle()
		{
			DialogManager.Instance.Exit();
			Singleton<GameStateManager>.Instance.GotoTitle();
		}

		public override string ToString()
		{
			return Utility.ToDefaultString(this);
		}

		public string GetUrlWithApi( Command command )
		{
			return NetworkDefine.URL_API_BASE + UrlAttributeExtensions.GetUrl(command);
		}

		/// <summary>
		/// With UserId 5, this gives the command's API URL followed by ?user_id=5.
		/// </summary>
		public string GetUrlWithBaseParam( Command command )
		{
			return string.Format("{0}?user_id={1}", GetUrlWithApi(command), NetworkManager.Instance.UserId);
		}

		public static bool GetData( IDictionary data, object key, out IDictionary ret )
		{
			return JsonUtility.GetData<IDictionary>(data, key, out ret);
		}

		public static bool GetData( IDictionary data, object key, out List<object> ret )
		{
			return JsonUtility.GetData<List<object>>(data, key, out ret);
		}

		/// <summary>
		/// A successful lookup that yields null gives an empty list. If any element fails
		/// Convert.ToInt32, the method returns false and ret stays null.
		/// </summary>
		public static bool GetData( IDictionary data, object key, out List<int> ret )
		{
			ret = null;
			List<object> list;
			if (GetData(data, key, out list) == false)
			{
				return false;
			}

			if (list == null)
			{
				ret = new List<int>();
			}
			else
			{
				List<int> values = new List<int>();
				try
				{
					foreach (object value in list)
					{
						values.Add(Convert.ToInt32(value));
					}
				}
				catch (Exception e)
				{
					Debug.LogWarning("wrong table key=[" + key + "] idnt=[" + list + "] e=" + e);
					return false;
				}
				ret = values;
			}
			return true;
		}

		public static bool IsKeyData( IDictionary data, object key )
		{
			return JsonUtility.IsKeyData(data, key);
		}

		public static bool GetData( IDictionary data, object key, out string ret )
		{
			return JsonUtility.GetData<string>(data, key, out ret);
		}

		public static bool GetData( IDictionary data, object key, out int ret )
		{
			return JsonUtility.GetData<int>(data, key, out ret);
		}

		public static bool GetData( IDictionary data, object key, out long ret )
		{
			return JsonUtility.GetData<long>(data, key, out ret);
		}

		public static bool GetData( IDictionary data, object key, out bool ret )
		{
			return JsonUtility.GetData<bool>(data, key, out ret);
		}

		/// <summary>
		/// Each element must be a JSON object that JsonHelper can turn into T. One bad element
		/// makes the call return false with ret null, while a null or empty list gives an empty
		/// result.
		/// </summary>
		public static bool GetData<T>( IDictionary data, object key, out List<T> ret )
		{
			List<object> list;
			if (GetData(data, key, out list) == false)
			{
				ret = null;
				return false;
			}

			List<T> values = new List<T>();
			if (list == null || list.Count == 0)
			{
				ret = values;
				return true;
			}

			foreach (object item in list)
			{
				IDictionary dict = item as IDictionary;
				if (dict == null)
				{
					ret = null;
					return false;
				}
				T value;
				if (JsonHelper.FromJson<T>(dict, out value, null) == false)
				{
					ret = null;
					return false;
				}
				values.Add(value);
				Debug.Log(key + "=" + value);
			}
			ret = values;
			return true;
		}

		public static void DumpLog( ICollection data )
		{
			JsonUtility.DumpLog(data, string.Empty);
		}
	}
}
