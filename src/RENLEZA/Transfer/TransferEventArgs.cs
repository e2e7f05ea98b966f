/*
 * Event payloads for Model's transfer events: the ids being sent before the request, and
 * afterwards the players the server returned with the team point it reported.
 */
namespace RENLEZA.Transfer
{
	using System;

	/// <summary>
	/// 選手移籍前に送るイベントの詳細。
	/// </summary>
	public class TransferingEventArgs : EventArgs
	{
		/// <summary>
		/// Stores the caller's sequence itself, so it reflects that collection rather than a
		/// snapshot.
		/// </summary>
		public System.Collections.Generic.IEnumerable<int> UserPlayerIds;
		
		public TransferingEventArgs(System.Collections.Generic.IEnumerable<int> userPlayerIds)
		{
			UserPlayerIds = userPlayerIds;
		}
	}

	/// <summary>
	/// 選手移籍後に送るイベントの詳細。
	/// </summary>
	public class TransferedEventArgs : EventArgs
	{
		public Network.UserPlayerData[] TransferedUserPlayers { get; private set; }
		public int AcquiredTeamPoint { get; private set; }
		
		public TransferedEventArgs(System.Collections.Generic.IEnumerable<Network.UserPlayerData> transferedUserPlayers, int acquiredTeamPoint)
		{
			// ToArray takes a snapshot of the returned players at the moment the event is built.
			TransferedUserPlayers = System.Linq.Enumerable.ToArray(transferedUserPlayers);
			AcquiredTeamPoint = acquiredTeamPoint;
		}
	}
}
