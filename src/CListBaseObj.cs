/*
 * Base behaviour for one row of a scrolled list. On Start it finds its BoxCollider and takes the
 * collider's height as the cell height. Each frame while the list's scroll view has vertical
 * momentum or the scroll bar is held, it asks the panel whether its label is visible. When that
 * answer flips, it switches the collider to match and either tells the pool creator the row went
 * out of view, passing itemNumber, or raises CheckListIndexEvent with itemDataIndex. ListCreator
 * and BasePanel must be assigned before Update runs, because moveCheck and checkVisibilty
 * dereference them.
 */
using UnityEngine;

//****************************************************************
// クラス名:	CListBaseObj
// 概要:		リストの基本オブジェクトに関するクラス
//**************************************************************** 
public class CListBaseObj : MonoBehaviour 
{
	//****************************************************************     
	//         プロパティ
	//****************************************************************      
	[SerializeField]		protected UILabel				m_baseLabel;		// 基礎ラベル
	[SerializeField]		protected UIPanel				m_basePanel;		// 基礎パネル
	[SerializeField]		protected CListPoolCreator		m_listCreator;		// リストスクリプト
	[SerializeField]		protected int					itemNumber;			// アイテムナンバー
	[SerializeField]		protected int					itemDataIndex;		// アイテムデータのインデックス
	/// <summary>
	/// Stays -1 until init or SetHeight copies the collider's y size into it.
	/// </summary>
	[SerializeField]		protected float					m_cellHeight   = -1;// 高さ

	protected BoxCollider			m_collider;
	/// <summary>
	/// Last visibility seen by checkVisibilty. Starting at true means a row first found hidden
	/// triggers itemIsInvisible, while a row first found visible raises nothing.
	/// </summary>
	protected bool					isVisible = true;
	/// <summary>
	/// Written only through SetScrollBarTouch; while true, moveCheck reports movement even with
	/// zero momentum.
	/// </summary>
	protected bool					m_isScrollBarTouch;

	
	//****************************************************************
	// アイテムデータのインデックス変更時イベント
	//****************************************************************
	public delegate void CheckListIndex( int in_listIndex );
	
	/// <summary>
	/// Raised only on a hidden-to-visible change in checkVisibilty, with itemDataIndex as the
	/// argument.
	/// </summary>
	public event CheckListIndex CheckListIndexEvent;



	/// <summary>
	/// プロパティ
	/// </summary>
	public UILabel BaseLabel {
		get { return m_baseLabel; }
	}

	public UIPanel BasePanel {
		get { return m_basePanel; }
		set { m_basePanel = value; }
	}

	public CListPoolCreator ListCreator {
		get { return m_listCreator; }
		set { m_listCreator = value; }
	}

	public int ItemNumber {
		get { return itemNumber; }
		set { itemNumber = value; }
	}

	public int ItemDataIndex {
		get { return itemDataIndex; }
		set { itemDataIndex = value; }
	}

	public float CellHeight {
		get { return m_cellHeight; }
	}

	//*************************************
	// 初期化
	//*************************************
	protected virtual void init()
	{
		// A BoxCollider must be on this GameObject, since its size is read two lines below.
		m_collider					= GetComponent<BoxCollider>();
		transform.localScale		= new Vector3(1.0f,1.0f,1.0f);

		m_cellHeight				= m_collider.size.y;
	}

	/// <summary>
	/// 起動時
	/// </summary>
	void Start()
	{
		init();
	}

	//*************************************
	// 終了
	//*************************************
	protected virtual void kill()
	{
		m_baseLabel 		= null;
		m_basePanel 		= null;
		m_listCreator		= null;
		m_collider			= null;
	}

	void OnDestroy()
	{
		kill();
	}

	//*************************************
	// みえてるかどうか04
	//*************************************	
	protected virtual bool moveCheck()
	{
		// 動いているかを確認
		if( (Mathf.Abs(m_listCreator.ScrollView.currentMomentum.y) > 0.0f) || (m_isScrollBarTouch) ) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// 更新
	/// </summary>
	void Update()
	{
		// Visibility is polled only while scrolling, so a change caused any other way is not seen
		// until the next scroll.
		if (moveCheck() == true) {		
			checkVisibilty();
		}
	}

	//*************************************
	// みえてるかどうか03
	//*************************************
	public virtual bool verifyVisibility() 
	{
		// Returns the panel's answer without touching isVisible, the collider or any listener; it
		// returns false when no label is set.
		if( BaseLabel != null )
		{
			return m_basePanel.IsVisible(m_baseLabel);
		}
		return false;
	}


	//*************************************
	// みえてるかどうか01
	//*************************************
	protected virtual void checkVisibilty( ) 
	{
		bool visible = m_basePanel.IsVisible(m_baseLabel);

		// Acting only on changes keeps the creator and listeners from being called on every frame
		// of scrolling.
		if( visible != isVisible ) {
			isVisible = visible;
			m_collider.enabled = isVisible;

			// ウインドウに入っていない場合
			if(!isVisible) {	// 表示できなくなった時
				m_listCreator.itemIsInvisible(itemNumber);
			} else {		// 表示できたとき
				if( this.CheckListIndexEvent != null ) {
					CheckListIndexEvent(itemDataIndex);
				}
			}
		}
	}

	/// <summary>
	/// ボックスコライダーの有効無効設定
	/// </summary>
	/// <param name="in_isEnable">If set to <c>true</c> in_is enable.</param>
	public void setBoxColliderEnable( bool in_isEnable )
	{
		// The lazy lookup lets this work before Start has run init.
		if( m_collider == null ) {
			m_collider = GetComponent<BoxCollider>();
		}
		m_collider.enabled = in_isEnable;
	}

	/// <summary>
	/// リストに適応した子データのセットアップ
	/// </summary>
	/// <param name="in_listOneData">In list one data.</param>
	public virtual void setUpListData( object in_listOneData )
	{
		// The default only logs the concrete type name; subclasses replace it to fill the row from
		// their data.
		Debug.Log("CListBaseObj" + this.GetType().ToString()+"");
	}

	/// <summary>
	/// 高さを明示的に設定
	/// </summary>
	public virtual void SetHeight()
	{
		// Leaves m_cellHeight as it was if no collider has been found yet.
		if( m_collider != null ) {
			m_cellHeight = m_collider.size.y;
		}
	}

	/// <summary>
	/// スクロールバータッチで呼び出される
	/// </summary>
	/// <param name="in_isTouch">If set to <c>true</c> in_is touch.</param>
	public virtual void SetScrollBarTouch( bool in_isTouch )
	{
		m_isScrollBarTouch = in_isTouch;
	}
}
