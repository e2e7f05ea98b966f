/*
 * Starts a championship match. The schedule id, tactics id, five starters and five bench players
 * are sent as integer fields. The reply must contain a transaction_id, which is kept in
 * TransactionId. If it is missing, CallbackNetworkContent returns false and Message handles the
 * request as failed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// 選手権の試合を開始します。
	/// </summary>
	public class MessageChampionshipBeginMatch : Message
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
	    public string						TransactionId { get; private set; }

		public MessageChampionshipBeginMatch( Message.CallbackSuccess callback, CallbackError callbackError = null )
			: base( Network.Command.ChampionshipBeginMatch, callback, callbackError )
		{
		}

		protected override bool	SendContent( ref string url, ref IDictionary data )
		{
			url = GetUrlWithBaseParam(Command);
			// The body holds only ints, and all twelve keys are always written, so any id left
			// unset goes out as 0.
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

			// A missing transaction_id fails the message even when the server's result code was
			// Success.
			string transaction_id;
			if (GetData(data, "transaction_id", out transaction_id) == false)
			{
				return false;
			}

			TransactionId = transaction_id;

			return true;
		}
	}
}
