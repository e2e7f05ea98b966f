/*
 * Fills a confirmation window for using one item and relays its two buttons. Cancel calls
 * CancelCallback, and OK passes the stored item to OkCallback, each only when set. SetRequestInfo
 * shows the item's icon, texts, count, the count after one use and its time limit, with cancel and
 * OK placed side by side. Item ids 221 to 224 get a reduced layout with a single centred back
 * button.
 */
using UnityEngine;
using Network;
using DataBase;
using ItemData = Network.ItemData;

/// <summary>
/// アイテム使用確認
/// </summary>
public class ItemRequestWindow : MonoBehaviour
{
	public GameObject	m_Instanse;
	public ItemData     m_UseItemData;

	[Header( "-----------アイテム情報-----------" )]
	public UITexture	m_ItemIcon;
	public UILabel		m_ItemName;
	public UILabel		m_ItemCount;
	public UILabel		m_ItemCountValue;
	public UILabel		m_Iteminfo;
	public UILabel		m_IteminfoMain;
	public UILabel		m_ItemCountMain;
	public UILabel		m_ItemCountMainValue;
	public UILabel		m_ItemConfirm;

	[Header( "-----------ボタン-----------" )]
	public GameObject	m_LeftButton;
	public UILabel		m_LeftButtonLabel;
	public GameObject	m_RightButton;
	public UILabel		m_RightButtonLabel;

	[SerializeField]
	private UILabel      mExpiredDateLabel;

	public delegate void CancelButtonCallback();
	public delegate void OkButtonCallback( ItemData _itemData );
	public CancelButtonCallback		CancelCallback = null;
	public OkButtonCallback			OkCallback	= null;

	private System.DateTime mExpireDate;

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	/// <summary>
	/// Cancelボタン
	/// </summary>
	public void OnClickCancel()
	{
		if ( CancelCallback != null )
		{
			CancelCallback();
		}
	}

	/// <summary>
	/// OKボタン
	/// </summary>
	public void OnClickOk()
	{
		if ( OkCallback != null )
		{
			OkCallback( m_UseItemData );
		}
	}

	/// <summary>
	/// 使用するアイテムの情報を設定
	/// </summary>
	public void SetRequestInfo( ItemData _item )
	{
		// The item is kept so OnClickOk hands this same item to OkCallback.
		m_UseItemData			= _item;
		ItemUtility.UpdateItemIcon( m_ItemIcon, _item.icon );
		m_ItemName.text 		= ItemNames.Change( _item.item_id );
		m_ItemCount.text 		= TextResources.Change("COMMON_POSSESSION_NUMBER");
		m_ItemCountValue.text 	= _item.cnt.ToString();
		m_Iteminfo.text 		= ItemSummaries.Change( _item.item_id );
		m_IteminfoMain.text 	= ItemDescriptions.Change( _item.item_id );

		m_ItemConfirm.gameObject.SetActive( true );
		m_ItemConfirm.text 		= TextResources.Change ( "ITEM_USE_MESSAGE" );

		// The count after use is one less than the count held, so holding 5 shows 5 >> 4.
		int	value	= _item.cnt - 1;
		m_ItemCountMain.gameObject.SetActive( true );
		m_ItemCountMain.text		= TextResources.Change("COMMON_POSSESSION_NUMBER");
		m_ItemCountMainValue.gameObject.SetActive( true );
		m_ItemCountMainValue.text	= _item.cnt.ToString() + " >> " + value.ToString();

		// The time limit label is optional; when present, it is hidden for an expires_at of 0.
		if (mExpiredDateLabel != null)
		{
			this.mExpiredDateLabel.text = ItemUtility.GetTimeLimitText(Utility.ToDateTime(_item.expires_at));
			this.mExpiredDateLabel.gameObject.SetActive(_item.expires_at != 0);
		}

		m_LeftButton.SetActive( true );
		m_RightButton.SetActive( true );

		// In the default layout the buttons sit 120 units either side of centre at a height of
		// -120.
		m_LeftButton.transform.localPosition 		= new Vector3( -120.0f, -120.0f, 0.0f );
		m_RightButton.transform.localPosition 	= new Vector3( 120.0f, -120.0f, 0.0f );
		m_LeftButtonLabel.text 						= TextResources.Change( "COMMON_BUTTON_CANCEL" );
		m_RightButtonLabel.text 					= TextResources.Change( "COMMON_BUTTON_OK" );

		// For these ids the confirm message, the after-use count and the right button are hidden,
		// and the left button moves to the centre and reads back, which overrides the default
		// layout set above.
		switch( _item.item_id )
		{
		case 221:	// 経験値アイテム
		case 222:	// 経験値アイテム
		case 223:	// 経験値アイテム
		case 224:	// 経験値アイテム
			Debug.Log( "非表示" );
			m_ItemConfirm.gameObject.SetActive( false );
			m_ItemCountMain.gameObject.SetActive( false );
			m_ItemCountMainValue.gameObject.SetActive( false );
			m_RightButton.SetActive( false );
			m_LeftButton.transform.localPosition 		= new Vector3( 0.0f, -120.0f, 0.0f );
			m_LeftButtonLabel.text 						= TextResources.Change( "COMMON_BUTTON_BACK" );

			break;
		}
	}
}
