/*
 * Requests all championships with no body parameters and exposes the parsed championships list as
 * an array in Championships.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageChampionshipGetList : Message 
	{
		// MARK: property callers
		
		// MARK: property receivers
		public ChampionshipData[] Championships {get; private set;}

		public MessageChampionshipGetList( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetList, callback, callbackError ) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}

			List<ChampionshipData> championships;
			if (!GetData(data, "championships", out championships)) {
				return false;
			}

			// ToArray copies the parsed list into a new array, so an empty championships list
			// yields a zero-length array rather than null.
			this.Championships = championships.ToArray();
			return true;
		}
	}
}
