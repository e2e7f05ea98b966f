/*
 * Enters a team into a championship and, in the older class below, reads the current championship
 * state. MessageChampionshipEntry sends the same twelve integer fields as the match request. It
 * reads back the entered schedule id, the current schedule with its phase times converted, and the
 * entry awards. MessageChampionshipGet sends only the user id and reads the current schedule and
 * the previous result, converting their times the same way. Any failed step returns false, which
 * Message reports as a failed request.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 選手権にエントリーします。
	/// </summary>
	public class MessageChampionshipEntry : Message
	{
	    public int							ChampionshipScheduleId { get; set; }
	    public int							TacticsId { get; set; }
	    public int							UserPlayerId1 { get; set; }
	    public int							UserPlayerId2 { get; set; }
	    public int							UserPlayerId3 { get; set; }
	    public int							UserPlayerId4 { get; set; }
	    public int							UserPlayerId5 { get; set; }
        public int							UserPlayerIdBench1 { get; set; }
		public int							UserPlayerIdBench2 { get; set; }
		public int							UserPlayerIdBench3 { get; set; }
		public int							UserPlayerIdBench4 { get; set; }
		public int							UserPlayerIdBench5 { get; set; }
	    public int							EntriedChampionshipScheduleId { get; private set; }
	    public ChampionshipEntryAwardItem[]	EntryAwards { get; private set; }
		public ChampionshipCurrentScheduleData CurrentSchedule { get; private set; }

		public MessageChampionshipEntry( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.ChampionshipEntry, callback, callbackError )
		{
		}

		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam(Command);
			// All twelve keys are always written, so unset ids are sent as 0.
			data = new Dictionary<string, int>();

			data["championship_schedule_id"] = ChampionshipScheduleId;
			data["tactics_id"] = TacticsId;
			data["user_player_id1"] = UserPlayerId1;
			data["user_player_id2"] = UserPlayerId2;
			data["user_player_id3"] = UserPlayerId3;
			data["user_player_id4"] = UserPlayerId4;
			data["user_player_id5"] = UserPlayerId5;
            data["user_player_id_bench1"] = UserPlayerIdBench1;
			data["user_player_id_bench2"] = UserPlayerIdBench2;
			data["user_player_id_bench3"] = UserPlayerIdBench3;
			data["user_player_id_bench4"] = UserPlayerIdBench4;
			data["user_player_id_bench5"] = UserPlayerIdBench5;

			return true;
		}

		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
			{
				return false;
			}

			int entriedChampionshipScheduleId;
			// The schedule id from the reply goes into its own property, so the
			// ChampionshipScheduleId that was sent is left as it was.
			if( GetData( data, "championship_schedule_id", out entriedChampionshipScheduleId ) == false )
			{
				return false;
			}
			EntriedChampionshipScheduleId = entriedChampionshipScheduleId;

			ChampionshipCurrentScheduleData currentSchedule;
			if (JsonHelper.FromJson(data, out currentSchedule, "current_schedule") == false)
			{
				return false;
			}

			// A null schedule or phase list is stored as is. Otherwise, each phase gets
			// start_at_time and end_at_time parsed from its start_at and end_at.
			if( currentSchedule != null && currentSchedule.phase_schedules != null )
			{
				foreach( ChampionshipPhaseScheduleData phaseSchedule in currentSchedule.phase_schedules )
				{
					phaseSchedule.start_at_time = Utility.ToDateTime( phaseSchedule.start_at );
					phaseSchedule.end_at_time = Utility.ToDateTime( phaseSchedule.end_at );
				}
			}
			CurrentSchedule = currentSchedule;

			List<ChampionshipEntryAwardItem> entryAwards;
			// A null or empty list gives an empty EntryAwards array. One bad element fails the
			// message after CurrentSchedule has already been set.
			if (GetData(data, "entry_awards", out entryAwards) == false)
			{
				return false;
			}
		    EntryAwards = entryAwards.ToArray();

		    return true;
		}
	}
	
	/// <summary>
	/// legacy use MessageChampionshipDetail instead
	/// </summary>
	[Obsolete("use MessageChampioshipDetail instead")]
	public class MessageChampionshipGet : Message
	{
		public ChampionshipCurrentScheduleData CurrentSchedule { get; private set; }
		public ChampionshipPreviousResultData  PreviousResult  { get; private set; }
		
		public MessageChampionshipGet( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.ChampionshipGet, callback, callbackError )
		{
		}
		
		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}
		
		/// <summary>
		/// Reads current_schedule and then previous_result, failing on the first one that cannot be
		/// converted.
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (success == false)
			{
				return false;
			}
			
			ChampionshipCurrentScheduleData currentSchedule;
			if (JsonHelper.FromJson(data, out currentSchedule, "current_schedule") == false)
			{
				return false;
			}
			// Same phase-time conversion as in the entry message.
			if( currentSchedule != null && currentSchedule.phase_schedules != null )
			{
				foreach( ChampionshipPhaseScheduleData	phaseSchedule in currentSchedule.phase_schedules )
				{
					phaseSchedule.start_at_time = Utility.ToDateTime( phaseSchedule.start_at );
					phaseSchedule.end_at_time = Utility.ToDateTime( phaseSchedule.end_at );
				}
			}
			CurrentSchedule = currentSchedule;
			
			ChampionshipPreviousResultData previousResult;
			if (JsonHelper.FromJson(data, out previousResult, "previous_result") == false)
			{
				return false;
			}
			// When previousResult is null, no times are converted and PreviousResult is set to
			// null.
			if( previousResult != null )
			{
				previousResult.start_at_time = Utility.ToDateTime( previousResult.start_at );
				previousResult.end_at_time = Utility.ToDateTime( previousResult.end_at );
			}
			PreviousResult = previousResult;
			return true;
		}
	}
}
