/*
 * ViewListBasic holds what each delivery box tab shares: the Model, the pending or history view,
 * paging state and an end-of-communication event, plus the abstract request and text members.
 * ViewList<T> adds the held entries in a list that rejects duplicates.
 */
using System;
using System.Collections.Generic;


namespace RENLEZA.DeliveryBox
{
	public abstract class ViewListBasic
	{
		public ViewListBasic (Model model)
		{
			m_model = model;
		}

		public event Action OnEndCommunication
		{
			add { m_endCommunication += value; }
			remove { m_endCommunication -= value; }
		}

		public abstract int ItemCount { get; }

		protected Model Model { get { return m_model; } }

		public ViewType ViewType
		{
			get { return m_viewType; }

			set
			{
				// Switching views resets to the first page; setting the same view keeps the page.
				if (m_viewType == value)
					return;

				m_viewType = value;
				CurrentPageIndex = 0;
			}
		}

		#region ページめくり

		public int TotalItemCount { get; set; }

		public int CurrentPageIndex { get; set; }

		public int CurrentPageNumber { get { return CurrentPageIndex + 1; } }

		public int TotalPageCount { get; set; }

		public bool IsNextPageEnabled
		{
			// At index 1 of 3 pages next is allowed; at index 2 of 3 it is not.
			get { return CurrentPageIndex + 1 < TotalPageCount; }
		}

		public bool IsPreviousPageEnabled
		{
			get { return 0 < CurrentPageIndex; }
		}

		#endregion ページめくり

		public abstract string ListName { get; }

		public abstract string TitleText { get; }

		public abstract string NoItemsText { get; }

		public abstract int FilterValue { get; }

		public bool IsAllGettingEnabled
		{
			// False in the history view or when nothing is held.
			get { return (m_viewType != ViewType.ReceivedHistory && 0 < ItemCount); }
		}

		public abstract List<string> GetFilterTypeNames ();

		public abstract void SetFilter (string newFilterName);

		public abstract void CommunicateToGetNotReceivedList ();

		public abstract void CommunicateToGetHistory ();

		public abstract void CommunicateToAcquire (int[] deliveryIds);

		public abstract void CommunicateToAcquireAll ();

		public abstract void CommunicateToTransfer (int[] deliveryIds);

		/// <summary>
		/// Subclass callbacks call this after a successful response to notify listeners.
		/// </summary>
		protected void EndCommunication ()
		{
			if (m_endCommunication != null)
			{
				m_endCommunication();
			}
		}


		#region Fields

		private readonly Model m_model;

		private ViewType m_viewType;

		protected Action m_endCommunication;

		#endregion Fields
	}


	public abstract class ViewList<T> : ViewListBasic
	{
		public ViewList (Model model) : base(model) {}

		/// <summary>
		/// Returns a new array on each read.
		/// </summary>
		public T[] Items { get { return m_list.ToArray(); } }
		public override int ItemCount { get { return m_list.Count; } }

		public bool Add (T item)
		{
			// Duplicates are found with Contains, that is by equality, and skipped.
			if (m_list.Contains(item)) {
				return false;
			}

			m_list.Add(item);
			return true;
		}

		/// <summary>
		/// Returns how many were actually added, so duplicates lower the count.
		/// </summary>
		public int Add (IEnumerable<T> items)
		{
			var count = 0;
			foreach (var item in items)
			{
				if (Add(item))
				{
					++count;
				}
			}
			return count;
		}

		public void RemoveAll ()
		{
			m_list.Clear();
		}

		public T GetWith (int index)
		{
			return m_list[index];
		}


		#region Fields

		List<T> m_list = new List<T>();

		#endregion Fields
	}
}
