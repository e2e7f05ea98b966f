/*
 * Requests the match schedules for one championship schedule id and stores the parsed list in
 * MatchSchedules.
 */
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipGetMatchSchedule : Message 
	{
		// MARK: property callers
		public int ChampionshipScheduleId{get; set;}
		
		// MARK: property receivers
		public List<ChampionshipMatchData> MatchSchedules;
		
		public MessageChampionshipGetMatchSchedule( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetMatchSchedule, callback, callbackError ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, int>(){
				{ "championship_schedule_id", ChampionshipScheduleId },
			};
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
			
			// matche_schedules
			List<ChampionshipMatchData> matchSchedules;
			// The key is looked up exactly as spelled, matche_schedules; changing the string here
			// changes which reply field is read.
			if( Message.GetData(data, "matche_schedules", out matchSchedules) == false ){
				return false;
			}
			this.MatchSchedules = matchSchedules;

			return true;
		}
	}
}
