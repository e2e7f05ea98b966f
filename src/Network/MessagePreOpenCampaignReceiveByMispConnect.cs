/*
 * Sends an access token, an id token and a nonce to the PreOpenCampaignReceiveByMispConnect
 * command. It stores the integer 'pre_open_campaign_status' from the response in
 * PreOpenCampaignStatus.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessagePreOpenCampaignReceiveByMispConnect : Message 
	{
		//! 認証アクセストークン
		public string AccessToken
		{
			get;
			set;
		}

		//! 認証IDトークン
		public string IdToken
		{
			get;
			set;
		}

		//! 認証nonce文字列
		public string Nonce
		{
			get;
			set;
		}

		//! プレオープンキャンペーン参加ステータス
		public int PreOpenCampaignStatus
		{
			get;
			private set;
		}

		public MessagePreOpenCampaignReceiveByMispConnect(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.PreOpenCampaignReceiveByMispConnect, callback, callbackError)
		{

		}


		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithBaseParam(this.Command);
			// The body is string-valued, unlike the int bodies of the other messages; any property
			// left null is placed in it as null.
			data = new Dictionary<string, string>();
			data["access_token"] = AccessToken;
			data["id_token"] = IdToken;
			data["nonce"] = Nonce;
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success)
			{
				return false;
			}

			int work;
			// The status is stored only after it reads as an int; a failed read returns false and
			// keeps the previous value.
			if (!GetData(data, "pre_open_campaign_status", out work))
			{
				return false;
			}
			this.PreOpenCampaignStatus = work;
			return true;
		}
    }
}
