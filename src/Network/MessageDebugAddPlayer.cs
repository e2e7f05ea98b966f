/*
 * A debug request that sends Destination, PlayerId, Level, ReasonId and Expires as integers. It
 * then replaces Destination, PlayerId and Level with the reply's destination, player_id and level
 * values.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	public class MessageDebugAddPlayer : Message {
		// MARK: property callers
		public int Destination{get; set;}
		public int PlayerId{get; set;}
		public int Level{get; set;}
		public int ReasonId{get; set;}
		public int Expires{get; set;}
		// MARK: property receivers

		public MessageDebugAddPlayer( Message.CallbackSuccess callback ) : base(Command.DebugAddPlayer, callback, null ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, int>(){
				{ "destination", Destination },
				{ "player_id", PlayerId },
				{ "level", Level },
				{ "reason_id", ReasonId },
				{ "expires", Expires}
			};
			return true;
		}
		
		/// <summary>
		/// Reads the three returned values in order. A missing key returns false, with the earlier
		/// properties already replaced and ReasonId and Expires left as the caller set them.
		/// </summary>
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
			
			// destination
			int _destination;
			if( Message.GetData(data, "destination", out _destination) == false ){
				return false;
			}
			this.Destination = _destination;
			
			// player_id
			int _playerId;
			if( Message.GetData(data, "player_id", out _playerId) == false ){
				return false;
			}
			this.PlayerId = _playerId;
			
			// level
			int _level;
			if( Message.GetData(data, "level", out _level) == false ){
				return false;
			}
			this.Level = _level;
			
			return true;
		}
	}
}
