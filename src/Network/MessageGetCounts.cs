/*
 * Fetches a set of user counts and championship rank data with a request that has no parameters of
 * its own. CallbackNetworkContent reads, in order, the single user_championship_rank object, the
 * user_championship_ranks array, the two delivery box counts and the proposal count. It returns
 * false at the first failure, and properties set before that point keep their new values. After
 * everything parses, it converts the single rank's start_at and end_at to DateTime and copies them
 * into GameStateManager.Instance, so those shared times change only on a complete response.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network
{
	// ユーザ件数取得
	public class MessageGetCounts : Message
    {

        #region Publics Properties

        /// <summary>
        /// Still filled from the response next to user_championship_ranks; the championship times
        /// written to GameStateManager are taken from this value.
        /// </summary>
        [System.Obsolete("use `user_championship_ranks` array instead")]
        public UserChampionshipRankData user_championship_rank
        {
            get;
            private set;
        }

        public UserChampionshipRankData[] user_championship_ranks
        {
            get;
            private set;
        }

        public int user_delivery_box_item_cnt
        {
            get;
            private set;
        }

        public int user_delivery_box_player_cnt
        {
            get;
            private set;
        }

        public int proposed_cnt
        {
            get;
            private set;
        }

        #endregion	// Publics Properties

        #region Constructor/Destructor

        public MessageGetCounts(CallbackSuccess callback, CallbackError callbackError = null)
			: base(Command.UserGetCounts, callback, callbackError)
        {
            
        }
		
		#endregion // Constructor/Destructor
		
		#region Implement Protected Methods
		
		protected override bool SendContent(ref string url, ref IDictionary data)
        {
			url = GetUrlWithBaseParam(Command);
            return true;
        }
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
        {
			if (!success)
			{
				return false;
            }

            UserChampionshipRankData championship_rank;
            if (!JsonHelper.FromJson<UserChampionshipRankData>(data, out championship_rank, "user_championship_rank"))
            {
                return false;
            }
            this.user_championship_rank = championship_rank;

            List<UserChampionshipRankData> championship_ranks;
            if (!GetData<UserChampionshipRankData>(data, "user_championship_ranks", out championship_ranks))
            {
                return false;
            }
            // Stored as an array built from the parsed list.
            this.user_championship_ranks = championship_ranks.ToArray();

            int itemCnt;
            if (!GetData(data, "user_delivery_box_item_cnt", out itemCnt))
			{
				return false;
            }
            this.user_delivery_box_item_cnt = itemCnt;

            int playerCnt;
            if (!GetData(data, "user_delivery_box_player_cnt", out playerCnt))
            {
				return false;
            }
            this.user_delivery_box_player_cnt = playerCnt;

            int proposedCnt;
            if (!GetData(data, "proposed_cnt", out proposedCnt))
            {
                return false;
            }
            this.proposed_cnt = proposedCnt;

            // Runs last, so the shared start and end times are updated only after every count has
            // been read.
            GameStateManager.Instance.ChampionshipStartTime = Utility.ToDateTime(user_championship_rank.start_at);
            GameStateManager.Instance.ChampionshipEndTime   = Utility.ToDateTime(user_championship_rank.end_at);

            return true;
        }

		#endregion // Implement Protected Methods
	}
}
