/*
 * Saves tutorial progress. The request carries TutorialState and Complete, and the result is only
 * the transport's success flag; nothing is read from the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// チュートリアル進行状態の保存
	/// </summary>
	public class MessageUserSetTutorialState : Message
	{
		public MessageUserSetTutorialState(CallbackSuccess callback, CallbackError callbackError = null) : 
		base(Command.UserSetTutorialState, callback, callbackError)
		{
		}

		// チュートリアルの状態 (Tutorial.STATE)
		public int TutorialState { get; set; }

		// チュートリアル完了
		public bool Complete { get; set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			// Both values are sent whatever they hold, so set them first; the defaults are 0 and
			// false.
			data = new Dictionary<string, object>()
			{
				{ "tutorial_state", TutorialState },
				{ "complete", Complete },
			};
			return(true);
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			return success;
		}
	}
}
