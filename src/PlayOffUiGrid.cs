using UnityEngine;

/// <summary>
/// Stacks the child rows vertically from the top of the scroll view, using each row's BoxCollider
/// height. Every child must have a BoxCollider.
/// </summary>
public class PlayOffUiGrid : MonoBehaviour
{
	[HeaderAttribute("リストアイテム同士の余白")]
	public float m_OffsetY;//リストアイテム同士の余白

	[HeaderAttribute("スクロールバー")]
	public UIScrollBar m_Bar;//スクロールバー

	[HeaderAttribute("スクロールビュー")]
	public GameObject m_View;//スクロールビュー

	[HeaderAttribute("整列完了フラグ")]
	public bool m_isCreate;

	/// <summary>
	/// 格納している情報を整列させる
	/// </summary>
	public void SetChildPisition()
	{
		// With no rows, scrolling and the bar are turned off and the grid is not marked as
		// created.
		if(transform.childCount == 0)
		{
			if(m_View != null)
			{
				m_View.GetComponent<UIScrollView>().enabled = false;
			}
			
			if(m_Bar != null)
			{
				m_Bar.gameObject.SetActive(false);
			}

			return;
		}

		Transform trans = transform;//子供 取得元

		float size = 0f;

		if(m_View != null)
		{
			m_View.GetComponent<UIScrollView>().enabled = true;
		}
		
		if(m_Bar != null)
		{
			m_Bar.gameObject.SetActive(true);
			m_Bar.barSize = 0.8f;
		}

		//先頭の子供取得
		Transform child = trans.GetChild(0);
		child.localPosition = Vector3.zero;
		BoxCollider nowCol = child.GetComponent<BoxCollider>();

		size += nowCol.size.y;		//一個目のサイズ足す

		//スクロールビューがあるなら
		if(m_View != null)
		{
			//座標をバグらないように調整する
			UIPanel pane = m_View.GetComponent<UIPanel>();
			
			float viewHight = pane.GetViewSize().y / 2f;//View枠のサイズ

			// Half of the first row's height, shifted by the clip region's y offset.
			float viewSubSize = nowCol.size.y / 2f - pane.baseClipRegion.y;//View枠のサイズ

			float posNewPosYHigh = viewHight - viewSubSize;

			// Places the first row's top edge at the top edge of the visible area.
			child.localPosition = new Vector3( 0.0f, posNewPosYHigh, 0f );
			
		}

		//二個目以降
		for ( int index = 1; index < trans.childCount; ++index )
		{
			Transform parent = trans.GetChild(index - 1);//親
			Transform child2 = trans.GetChild(index);//子供

			Vector3 nowPos = parent.transform.localPosition;
			BoxCollider parentCol = parent.GetComponent<BoxCollider>();
			BoxCollider childCol = child2.GetComponent<BoxCollider>();
			float parentHalfSize = parentCol.size.y / 2f;//下方向のサイズ
			float childHalfSize = childCol.size.y / 2f;//上方向のサイズ

			//座標補正(親の座標 - ( 親の下方向のサイズの半分 + 子供の上方向のサイズの半分) )
			float setPosY = nowPos.y - ( parentHalfSize + childHalfSize );

			// Each row sits directly below the previous one with an extra gap of m_OffsetY. The
			// gap is added to size as well, so the scroll check covers the total height.
			child2.transform.localPosition = new Vector3( nowPos.x, setPosY - m_OffsetY, nowPos.z);

			//全体のサイズに追加
			size += childCol.size.y + m_OffsetY;
		}

		if(m_View != null)
		{
			float viewSize = m_View.GetComponent<UIPanel>().GetViewSize().y;

			//サイズ比較
			if(size < viewSize)
			{
				// When every row fits in the view, scrolling and the bar are turned off.
				m_View.GetComponent<UIScrollView>().enabled = false;
				if(m_Bar != null)
				{
					m_Bar.gameObject.SetActive(false);
				}
			}
		}

		m_isCreate = true;
		// The component disables itself after laying out the rows, and m_isCreate marks that the
		// layout is done.
		enabled = false;//スクリプトを無効化

	}

	public void ClearChild()
	{
		//***** ランキングリストの制御 *****
		//リストからすべてのアイテムを削除
		
		Transform[] children = gameObject.GetComponentsInChildren< Transform >();//全部のチャイルドを取り出し
		// Children are detached first, so childCount is zero right away even though Destroy only
		// takes effect at the end of the frame.
		transform.DetachChildren();//爆破
		int index = 0;
		foreach ( Transform child in children )
		{
			//検索用の親は除く
			if ( index > 0 )
			{
				Destroy( child.gameObject );
			}
			++index;
		}		
		//バーの初期化
		if(m_Bar != null)
		{
			m_Bar.value = 0f;
			m_Bar.barSize = 0.8f;
		}

		m_isCreate = false;
	}
}
