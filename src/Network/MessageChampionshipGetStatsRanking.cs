/*
 * Requests statistics rankings for one championship schedule and parses two objects from the
 * reply: stats_ranking into StatsRankingData and owner_stats_ranking into OwnerStatsRankingData.
 * Both are mapped by key with JsonHelper.FromJson. If the first fails the second is never read. If
 * only the second fails, StatsRanking keeps its new value while the callback returns false.
 */
using System.Collections.Generic;
using System.Collections;
using JsonFx.Json;

namespace Network
{
	public class MessageChampionshipGetStatsRanking : Message 
	{
		// MARK: property callers
		public int ChampionshipScheduleId{ get; set; }
		
		// MARK: property receivers
		public StatsRankingData StatsRanking{ get; private set; }
		public OwnerStatsRankingData OwnerStatsRanking{ get; private set; }

		public MessageChampionshipGetStatsRanking( Message.CallbackSuccess callback, Message.CallbackError callbackError = null ) : base(Command.ChampionshipGetStatsRanking, callback, callbackError ) {}

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam( this.Command );
			// The body is typed for integer values only, which fits the single id it carries.
			data = new Dictionary<string, int>(  );
			data["championship_schedule_id"] = ChampionshipScheduleId;
			return true;
		}
		
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			if (!success) {
				return false;
			}
			
			// stats_ranking
			StatsRankingData _stats_ranking;
			if( JsonHelper.FromJson<StatsRankingData>(data, out _stats_ranking, "stats_ranking") == false ){
				return false;
			}
			this.StatsRanking = _stats_ranking;
	
			// owner_stats_ranking
			OwnerStatsRankingData _owner_stats_ranking;
			if( JsonHelper.FromJson<OwnerStatsRankingData>(data, out _owner_stats_ranking, "owner_stats_ranking") == false ){
				return false;
			}
			this.OwnerStatsRanking = _owner_stats_ranking;
			
			return true;
		}
	}
}
