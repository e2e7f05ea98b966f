/*
 * Fetches championship detail for a given OpenNumber: the current schedule and the previous
 * result. After each object is parsed, its integer start_at and end_at values are turned into
 * DateTime fields with Utility.ToDateTime, so callers can read start_at_time and end_at_time
 * directly. Parsing runs in order and returns false at the first failure, so CurrentSchedule stays
 * set if only previous_result fails.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public sealed class MessageChampionshipGetDetail : Message 
	{
		// MARK: property callers
		public int OpenNumber{get; set;}

		// MARK: property receivers
		public ChampionshipCurrentScheduleData CurrentSchedule{get; private set;}
		public ChampionshipPreviousResultData PreviousResult{get; private set;}

		public MessageChampionshipGetDetail( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetDetail, callback, callbackError ) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );

			data = new Dictionary<string, int>(  );
			data["open_number"] = OpenNumber;

			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
	
			// current_schedule
			ChampionshipCurrentScheduleData currentSchedule;
			if( JsonHelper.FromJson< ChampionshipCurrentScheduleData >(data, out currentSchedule, "current_schedule") == false ){
				return false;
			}
			// A parsed schedule or its phase list may be null, so the conversion is skipped
			// instead of dereferencing it, and CurrentSchedule is stored as received.
			if (currentSchedule != null && currentSchedule.phase_schedules != null) {
				foreach (ChampionshipPhaseScheduleData phaseSchedule in currentSchedule.phase_schedules) 
				{
					phaseSchedule.start_at_time = Utility.ToDateTime(phaseSchedule.start_at);
					phaseSchedule.end_at_time = Utility.ToDateTime(phaseSchedule.end_at);
				}
			}
			this.CurrentSchedule = currentSchedule;

			// previous_result
			ChampionshipPreviousResultData previousResult;
			if( JsonHelper.FromJson< ChampionshipPreviousResultData >(data, out previousResult, "previous_result") == false ){
				return false;
			}
			// The same guard applies to a null previous result, which is stored as is.
			if (previousResult != null) {
				previousResult.start_at_time = Utility.ToDateTime(previousResult.start_at);
				previousResult.end_at_time = Utility.ToDateTime(previousResult.end_at);
			}
			this.PreviousResult = previousResult;

			return true;
		}
	}
}
