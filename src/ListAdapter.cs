using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scroll list over a UIGrid: each added item gets its own cell object under the grid, and the
/// subclass builds the item's content inside the cell (CreateListContent).
/// </summary>
public abstract class ListAdapter<T> : MonoBehaviour
{
	[SerializeField, Header("--- リスト ---")]
	private UIScrollView m_scrollView = null;

	[SerializeField]
	private UIGrid m_grid = null;

	/// <summary>
	/// 追加済みの項目と、その項目を入れたセル
	/// </summary>
	private readonly List<T> m_items = new List<T>();
	private readonly List<GameObject> m_contents = new List<GameObject>();

	private bool m_scrollViewResetOnReposition = false;

	/// <summary>
	/// Start を終えて項目を追加できる状態か
	/// </summary>
	public bool IsInitialized { get; private set; }

	/// <summary>
	/// 項目数
	/// </summary>
	public int ItemCount { get { return m_items.Count; } }

	protected virtual void Start()
	{
		IsInitialized = true;
	}

	/// <summary>
	/// item の内容オブジェクトを content（セル）の下に作って返す。失敗なら null。
	/// </summary>
	public abstract GameObject CreateListContent(GameObject content, T item);

	/// <summary>
	/// 項目を末尾に追加する。内容を作れなければセルを捨てて false。
	/// </summary>
	public bool AddListItem(T item)
	{
		GameObject content = new GameObject(string.Format("{0:D4}", m_contents.Count));
		Transform t = content.transform;
		t.parent = ListRoot;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		content.layer = ListRoot.gameObject.layer;

		GameObject created = CreateListContent(content, item);
		if (created == null)
		{
			Destroy(content);
			return false;
		}
		m_items.Add(item);
		m_contents.Add(content);
		return true;
	}

	/// <summary>
	/// index 番目の項目のセル
	/// </summary>
	public GameObject GetListContent(int index)
	{
		return m_contents[index];
	}

	/// <summary>
	/// 項目を並べ直す（設定されていればスクロール位置も戻す）
	/// </summary>
	public void ArrangeListItems()
	{
		Reposition();
		if (m_scrollViewResetOnReposition && m_scrollView != null)
		{
			m_scrollView.ResetPosition();
		}
	}

	/// <summary>
	/// 全項目を破棄する
	/// </summary>
	public void DestroyList()
	{
		foreach (GameObject content in m_contents)
		{
			if (content != null)
			{
				content.transform.parent = null;
				Destroy(content);
			}
		}
		m_contents.Clear();
		m_items.Clear();
	}

	/// <summary>
	/// ArrangeListItems でスクロール位置を先頭に戻すかどうか
	/// </summary>
	public void SetScrollViewResetOnReposition(bool reset)
	{
		m_scrollViewResetOnReposition = reset;
	}

	/// <summary>
	/// セルを置く親
	/// </summary>
	protected virtual Transform ListRoot
	{
		get { return m_grid != null ? m_grid.transform : transform; }
	}

	protected virtual void Reposition()
	{
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}
}
