/*
 * Builds the quest group list as a coroutine, so the caller must run InitList through
 * StartCoroutine. While rows are built, the short loading indicator shows and the scroll panel is
 * hidden at alpha 0. Old rows are cleared, then one QuestGroupListItem is made per data entry.
 * After the grid is laid out, the panel is shown and the loading object is removed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataBase;

public class QuestGroupList : MonoBehaviour {

	[SerializeField][Header("scrollviewのパネル")]UIPanel panel;
	[Header ( "---------------リストアイテムのオリジナル---------------" )]
	public GameObject m_GroupOrigin;
	[Header ( "---------------リストを整列させるグリッド---------------" )]
	public PlayOffUiGrid m_Grid;

	/// <summary>
	/// リストを初期化して描写する
	/// </summary>
	public IEnumerator InitList( List<QuestGroupListData> _groupData , QuestGroupListItem.ButtonCallBack _callback )
	{
		LoadingManager.Instance.ShortLoadingDraw( true );
		panel.alpha = 0;
		//リストを消去
		if( m_Grid.transform.childCount > 0 )
		{
			m_Grid.ClearChild();
		}
		//リストを生成
		int index = 0;
		foreach( var tmp in _groupData )
		{
			CreateListItem( tmp, index, _callback );
			++index;
			// Yielding after each row spreads row creation over frames, one row per frame.
			yield return 0;
		}
		//ここまで

		//リストを整列
		m_Grid.SetChildPisition();
		//ここまで
		panel.alpha = 1;
		LoadingManager.Instance.DestroyObj();
		yield return true;
	}

	/// <summary>
	/// リストアイテムを作成
	/// </summary>
	void CreateListItem( QuestGroupListData _data, int _index , QuestGroupListItem.ButtonCallBack _callback )
	{
		// Each row gets its position in the data order. The row uses it for its striped background
		// and passes it back through the shared callback.
		GameObject _object = Instantiate( m_GroupOrigin) as GameObject;
		_object.transform.parent = m_Grid.gameObject.transform;
		_object.transform.localPosition = Vector3.zero;
		_object.transform.localScale = Vector3.one;
		_object.GetComponent<QuestGroupListItem>().setUpListData( _data, _index  );
		_object.GetComponent<QuestGroupListItem>().callBack = _callback;
	}
}
