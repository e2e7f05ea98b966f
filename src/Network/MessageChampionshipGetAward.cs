/*
 * Requests the award data for one championship schedule and parses the reply. SendContent puts
 * ChampionshipScheduleId into the request body. CallbackNetworkContent reads current_phase_award,
 * then final_phase_awards, and returns false at the first one that fails. So CurrentPhaseAward can
 * already hold a new value when the call reports failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageChampionshipGetAward : Message 
	{
		// MARK: property callers
		public int ChampionshipScheduleId{get; set;}

		// MARK: property receivers
		public ChampionshipPhaseAwardData CurrentPhaseAward {get; private set;}
		public List<ChampionshipPhaseAwardData> FinalPhaseAwards {get; private set;}

		public MessageChampionshipGetAward( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetAward, callback, callbackError ) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );

			// The body is a Dictionary<string, int> behind an IDictionary reference, so assigning
			// a non-int value through the indexer here would throw at runtime.
			data = new Dictionary<string, int>(  );
			data["championship_schedule_id"] = ChampionshipScheduleId;

			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}

			// current_phase_award
			ChampionshipPhaseAwardData phaseAward;
			if( JsonHelper.FromJson< ChampionshipPhaseAwardData >(data, out phaseAward, "current_phase_award") == false ){
				return false;
			}
			this.CurrentPhaseAward = phaseAward;
	
			// final_phase_awards
			List<ChampionshipPhaseAwardData> phaseAwards;
			if( Message.GetData(data, "final_phase_awards", out phaseAwards) == false ){
				return false;
			}
			this.FinalPhaseAwards = phaseAwards;

			return true;
		}
	}
}
