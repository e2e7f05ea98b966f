using UnityEngine;

/// <summary>
/// ListAdapter that lays its cells out with a UITable instead of a UIGrid, for rows whose heights
/// differ.
/// </summary>
public abstract class ListAdapterByTable<T> : ListAdapter<T>
{
	[SerializeField]
	private UITable m_table = null;

	protected override Transform ListRoot
	{
		get { return m_table != null ? m_table.transform : transform; }
	}

	protected override void Reposition()
	{
		if (m_table != null)
		{
			m_table.Reposition();
		}
	}
}
