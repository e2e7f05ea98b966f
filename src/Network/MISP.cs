using UnityEngine;
using System;

namespace Network
{
	/// <summary>
	/// みすぽ認証
	/// AuthorizationRequest opens the account server's sign-in page in the browser; the browser comes
	/// back through GameStateManager.OnLaunchURL with the tokens and the state sent here.
	/// </summary>
	public static class MISP
	{
		// 認証後の処理の種類 (state)
		public const string StateGacha = "gacha";
		public const string StateSave = "save";
		public const string StateLoad = "load";

		/// <summary>直前の認証要求で送った nonce</summary>
		public static string Nonce { get; private set; }

		public static void AuthorizationRequest( string state )
		{
			Nonce = Guid.NewGuid().ToString("N");
			string url = NetworkDefine.UrlMispServer + "authorize?state=" + WWW.EscapeURL(state) + "&nonce=" + Nonce;
			Debug.Log("MISP#AuthorizationRequest url=[" + url + "]");
			Application.OpenURL(url);
		}
	}
}
