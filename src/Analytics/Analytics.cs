namespace Analytics
{
	/// <summary>
	/// ユーザの性別を表します。
	/// </summary>
	public enum UserGender
	{
		/// <summary>性別は指定されていません。</summary>
		None,
		/// <summary>男性。</summary>
		Male,
		/// <summary>女性。</summary>
		Female,
	}

	/// <summary>
	/// Analytics クラスで利用する外部ライブラリのインターフェイスを定義します。
	/// </summary>
	public interface IAnalytics
	{
		/// <summary>アナリティクスを有効にします。</summary>
		void StartSession(string apiKeyIOS, string apiKeyAndroid);
		/// <summary>アプリケーションのバージョン情報を送信します。</summary>
		void LogAppVersion(string version);

		/// <summary>イベントを記録します。</summary>
		void LogEvent(string eventName);
		/// <summary>イベントを記録します。</summary>
		void LogEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters);

		/// <summary>イベントの記録を開始します。</summary>
		void BeginLogEvent(string eventName);
		/// <summary>イベントの記録を開始します。</summary>
		void BeginLogEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters);
		/// <summary>イベントの記録を終了します。</summary>
		void EndLogEvent(string eventName);
		/// <summary>イベントの記録を終了します。</summary>
		void EndLogEvent(string eventName, System.Collections.Generic.Dictionary<string, string> parameters);

		/// <summary>エラーを記録します。</summary>
		void LogError(string errorID, string message, object target);

		/// <summary>ユーザの情報。</summary>
		void LogUserID(string userID);
		/// <summary>ユーザの年齢。</summary>
		void LogUserAge(int age);
		/// <summary>ユーザの性別。</summary>
		void LogUserGender(UserGender gender);
	}
}
