/*
 * Fetches the ranking tables for one championship schedule. The request sends only
 * championship_schedule_id, and the reply supplies three lists of OpponentUserData and two
 * integers. Fields are read in order: top10_ranking, border_ranking, border_rank, next_category,
 * owner_ranking. The first one that fails makes the callback return false, and the properties read
 * before it stay set.
 */
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipGetRanking : Message 
	{
		// MARK: property callers
		public int ChampionshipScheduleId{ get; set; }
		
		// MARK: property receivers
		public List<OpponentUserData> Top10Ranking{ get; private set; }
		public List<OpponentUserData> BorderRanking{ get; private set; }
		public int BorderRank{ get; private set; }
		public int NextCategory{ get; private set; }
		public List<OpponentUserData> OwnerRanking{ get; private set; }
		
		public MessageChampionshipGetRanking( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetRanking, callback, callbackError ) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			// The body dictionary is typed Dictionary<string, int>, so only integer values can be
			// added through this IDictionary reference; any other value throws at runtime.
			data = new Dictionary<string, int>(  );
			data["championship_schedule_id"] = ChampionshipScheduleId;
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
			
			// top10_ranking
			List<OpponentUserData> _top10_ranking;
			if( Message.GetData(data, "top10_ranking", out _top10_ranking) == false ){
				return false;
			}
			this.Top10Ranking = _top10_ranking;
			
			// border_ranking
			List<OpponentUserData> _border_ranking;
			if( Message.GetData(data, "border_ranking", out _border_ranking) == false ){
				return false;
			}
			this.BorderRanking = _border_ranking;
 
			// border_rank
			int _border_rank;
			// BorderRank and NextCategory are plain integers, and a reply that omits either fails
			// the whole call even after the lists have parsed.
			if( Message.GetData(data, "border_rank", out _border_rank) == false ){
				return false;
			}
			this.BorderRank = _border_rank;

			// next_category
			int _next_category;
			if( Message.GetData(data, "next_category", out _next_category) == false ){
				return false;
			}
			this.NextCategory = _next_category;
			
			// owner_ranking
			List<OpponentUserData> _owner_ranking;
			if( Message.GetData(data, "owner_ranking", out _owner_ranking) == false ){
				return false;
			}
			this.OwnerRanking = _owner_ranking;
			
			return true;
		}
	}
}
