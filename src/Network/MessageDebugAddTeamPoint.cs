/*
 * A debug request that sends Destination, TeamPoint, ReasonId and Expires as integers. It replaces
 * Destination and TeamPoint with the destination and team_point values in the reply.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network {
	public class MessageDebugAddTeamPoint : Message {
		// MARK: property callers
		public int Destination{get; set;}
		public int TeamPoint{get; set;}
		public int ReasonId{get; set;}
		public int Expires{get; set;}
		// MARK: property receivers

		
		public MessageDebugAddTeamPoint( Message.CallbackSuccess callback ) : base(Command.DebugAddTeamPoint, callback, null ) {}
		
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			data = new Dictionary<string, int>(){
				{ "destination", Destination },
				{ "team_point", TeamPoint },
				{ "reason_id", ReasonId },
				{ "expires", Expires}
			};
			return true;
		}
		
		/// <summary>
		/// If destination parses but team_point does not, the callback returns false with
		/// Destination already overwritten and TeamPoint still holding the value that was sent.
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
			
			// team_point
			int _teamPoint;
			if( Message.GetData(data, "team_point", out _teamPoint) == false ){
				return false;
			}
			this.TeamPoint = _teamPoint;
			
			return true;
		}
	}
}
