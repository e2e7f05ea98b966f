/*
 * Fetches the list of special login bonuses with no request body and stores it as
 * SpecialLoginBonuses.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
    /// 特別ログインボーナスの一覧を取得する
	/// <summary>
	public class MessageUserGetSpecialLoginBonuses : Message
	{
		public MessageUserGetSpecialLoginBonuses(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserGetSpecialLoginBonuses, callback, callbackError)
		{
		}


        // special_login_bonuses
        public List<SpecialLoginBonusData> SpecialLoginBonuses { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			
			return(true);
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(!success) return(false);

            List<SpecialLoginBonusData> specialLoginBonuses;
            // The typed GetData overload reads "special_login_bonuses" straight into
            // List<SpecialLoginBonusData>; if that read fails, the method returns false and the
            // previous list stays.
            if(!GetData(data, "special_login_bonuses", out specialLoginBonuses)) return(false);
            SpecialLoginBonuses = specialLoginBonuses;

			return(true);
		}
	}
}
