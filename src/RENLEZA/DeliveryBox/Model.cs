/*
 * Holds the delivery box's shared state: the scene, one item list and one player list, the
 * selected tab and a busy flag. View lists call back into it with server results. SetupItems and
 * SetupPlayers keep only entries whose IsExpired() is false, replace the list contents and push
 * those entries to the scene's view. Acquire and transfer requests go to whichever list matches
 * the current tab.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace RENLEZA.DeliveryBox
{
	[Serializable]
	public class Model
	{
		public Model (DeliveryBoxScene deliveryBoxScene)
		{
			Debug.Log("<color=gray>DeliveryBox Model コンストラクト (" + deliveryBoxScene + ")</color>");

			m_scene = deliveryBoxScene;
			// Starts on Unknown, for which CurrentViewList is null, so a tab must be chosen before
			// AcquireItems or TransferItems.
			m_currentTabType = TabType.Unknown;

			m_itemList = new ItemViewList(this);
			m_playerList = new PlayerViewList(this);
		}


		public DeliveryBoxScene Scene { get { return m_scene; } }

		public ItemViewList ItemViewList { get { return m_itemList; } }
		public PlayerViewList PlayerViewList { get { return m_playerList; } }
		public ViewListBasic CurrentViewList { get { return GetViewListOf(CurrentTabType); } }

		public TabType CurrentTabType
		{
			get { return m_currentTabType; }

			set
			{
				// The view is told on every assignment, even when the tab is unchanged.
				m_currentTabType = value;
				Scene.View.ChangeTab(m_currentTabType);
			}
		}

		public bool IsCommunicating { get; set; }

		public ViewListBasic GetViewListOf (TabType tabType)
		{
			switch (tabType)
			{
				case TabType.Items: return m_itemList;
				case TabType.Players: return m_playerList;
				default: return null;
			}
		}

		public void AcquireItems (int[] deliveryIds)
		{
			CurrentViewList.CommunicateToAcquire(deliveryIds);
		}

		public void TransferItems (int[] deliveryIds)
		{
			CurrentViewList.CommunicateToTransfer(deliveryIds);
		}

		public void SetupItems (IEnumerable<Network.DeliveryBoxItemData> items)
		{
			var expiredItems = items.Where(n => !n.IsExpired()).ToArray();
			m_itemList.RemoveAll();
			m_itemList.Add(expiredItems);

			Scene.View.ShowItems(expiredItems);
		}

		public void SetupPlayers (IEnumerable<Network.DeliveryBoxPlayerData> players)
		{
			var expiredPlayers = players.Where(n => !n.IsExpired()).ToArray();
			m_playerList.RemoveAll();
			m_playerList.Add(expiredPlayers);

			Scene.View.ShowPlayers(expiredPlayers);
		}

	
		#region Fields

		private readonly DeliveryBoxScene m_scene;
		private readonly ItemViewList m_itemList;
		private readonly PlayerViewList m_playerList;

		private TabType m_currentTabType;

		#endregion Fields
	}
}
