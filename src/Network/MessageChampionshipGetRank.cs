/*
 * Requests the player's championship rank status with no parameters. The reply must carry five
 * integers, read in this order: entry_status, rank, phase_number, start_at and end_at. Any missing
 * one makes the call return false. Only when all five parse are start_at and end_at converted with
 * Utility.ToDateTime and written to the shared GameStateManager singleton, so a partial reply
 * leaves those shared times untouched.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipGetRank : Message 
	{
		// MARK: property callers

		// MARK: property receivers
		public int entry_status {get; private set;}
		public int rank {get; private set;}
		public int phase_number {get; private set;}
		public int start_at {get; private set;}
		public int end_at {get; private set;}
		public DateTime start_at_time {get; private set;}
		public DateTime end_at_time {get; private set;}
		public MessageChampionshipGetRank( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetRank, callback, callbackError ) {}
		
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
	
			int _entry_status;
			if( Message.GetData(data, "entry_status", out _entry_status) == false ){
				return false;
			}
			this.entry_status = _entry_status;

			int _rank;
			if( Message.GetData(data, "rank", out _rank) == false ){
				return false;
			}
			this.rank = _rank;

			int _phase_number;
			if( Message.GetData(data, "phase_number", out _phase_number) == false ){
				return false;
			}
			this.phase_number = _phase_number;

			int _start_at;
			if( Message.GetData(data, "start_at", out _start_at) == false ){
				return false;
			}
			this.start_at = _start_at;
			
			int _end_at;
			if( Message.GetData(data, "end_at", out _end_at) == false ){
				return false;
			}
			this.end_at = _end_at;

			// These two writes are the only effect of this callback outside the message object;
			// anything reading ChampionshipStartTime and ChampionshipEndTime sees the new values
			// once this step runs.
			Singleton<GameStateManager>.Instance.ChampionshipStartTime = Utility.ToDateTime(start_at);
			Singleton<GameStateManager>.Instance.ChampionshipEndTime = Utility.ToDateTime(end_at);

			return true;
		}
	}
}
