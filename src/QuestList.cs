/*
 * Builds the quest list in one frame, unlike the group list coroutine. It clears the old rows from
 * the grid, instantiates one QuestListItem per entry in list order with that entry's index and the
 * shared callback, then calls the grid's layout.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;

public class QuestList : MonoBehaviour {

	/// <summary>
	/// リストアイテムのオリジナル
	/// </summary>
	[Header ( "---------------リストアイテムのオリジナル---------------" )]
	public GameObject m_ItemOrigin;
	/// <summary>
	/// リストを整列させるグリッド
	/// </summary>
	[Header ( "---------------リストを整列させるグリッド---------------" )]
	public PlayOffUiGrid m_Grid;

	void Start () {
	}

	void Update () {

	}

	/// <summary>
	/// リストを初期化して描写する
	/// </summary>
	public void InitList( List<QuestListData> _list , QuestListItem.ButtonCallBack _callback )
	{
		//リストを消去
		if( m_Grid.transform.childCount > 0 )
		{
			m_Grid.ClearChild();
		}
		//リストを生成
		int index = 0;
		foreach( var tmp in _list )
		{
			CreateListItem( tmp, index, _callback );
			++index;
		}
		//ここまで

		//リストを整列
		m_Grid.SetChildPisition();
		//ここまで
	}

	/// <summary>
	/// リストアイテムを作成
	/// </summary>
	void CreateListItem( QuestListData _data, int _index, QuestListItem.ButtonCallBack _callback )
	{
		// Each copy is parented under the grid with zero local position and unit scale, so the
		// grid alone decides where it sits.
		GameObject _object = Instantiate( m_ItemOrigin ) as GameObject;
		_object.transform.parent = m_Grid.gameObject.transform;
		_object.transform.localPosition = Vector3.zero;
		_object.transform.localScale = Vector3.one;
		_object.GetComponent<QuestListItem>().setUpListData( _data, _index );
		_object.GetComponent<QuestListItem>().callBack = _callback;
	}
}
