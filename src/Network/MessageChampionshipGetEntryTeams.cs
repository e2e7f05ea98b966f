/*
 * Requests the list of entry teams, with no parameters beyond the base URL, and stores the parsed
 * entry_teams list as an array.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageChampionshipGetEntryTeams : Message 
	{
		// MARK: property callers
		
		// MARK: property receivers
		public EntryTeamData[] EntryTeams {get; private set;}

		public MessageChampionshipGetEntryTeams( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetEntryTeams, callback, callbackError ) {}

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
	
			List<EntryTeamData> entryTeamList;
			if (!GetData<EntryTeamData>(data, "entry_teams", out entryTeamList)) {
				return false;
			}
			// The parsed list is copied into a new array, so an empty entry_teams list gives a
			// zero-length array rather than null.
			this.EntryTeams = entryTeamList.ToArray();

			return true;
		}
	}
}
