/*
 * Fills one row of a pooled list with an item's name, icon, owned count, summary and time limit,
 * and alternates the row background by index. The lifecycle methods defer to CListBaseObj, and
 * Update rechecks visibility only when moveCheck reports movement. A click first reports
 * ItemDataIndex to the list creator and then passes itemDataIndex to callBack if one is set.
 */
using DataBase;
using UnityEngine;
using Network;
using ItemData = Network.ItemData;
using System;

/// <summary>
/// アイテムリスト項目
/// </summary>
public class ItemListInfo : CListBaseObj {
    [SerializeField] UITexture m_ItemIcon;                             //アイテムアイコン
    [SerializeField] UILabel m_ExplanationLabel;                          //旧回復量ラベル
    [SerializeField] UILabel m_Count;                           //旧数ラベル
    [SerializeField] UILabel m_CountValue;                           //旧数ラベル
    [SerializeField] UISprite m_Bg;
    [SerializeField] UILabel m_ExpirationDataLabel;      // 有効期限
    public delegate void ButtonCallBack( int _index );
    public ButtonCallBack callBack = null;
    
    private DateTime mExpireDate;

    protected override void init() {
        base.init();
    }

    void Start() {
        init();
    }

    void Update() {
        if ( moveCheck() ) {
            checkVisibilty();
        }
    }

    protected override void checkVisibilty() {
        base.checkVisibilty();
    }

    protected override void kill() {
        base.kill();
    }

    void OnDestroy() {
        kill();
    }

    public override bool verifyVisibility() {
        return base.verifyVisibility();
    }

    protected override bool moveCheck() {
        return base.moveCheck();
    }

    public override void setUpListData(object in_listOneData) {
        // Null data leaves the row as it was; any other object is cast with as, so it has to be an
        // ItemData.
        if (in_listOneData == null) return;

        ItemData item = in_listOneData as ItemData;

        m_baseLabel.text = ItemNames.Change( item.item_id );
        ItemUtility.UpdateItemIcon( m_ItemIcon, item.icon );
        m_Count.text             = TextResources.Change("COMMON_POSSESSION_NUMBER");
        m_CountValue.text        = item.cnt.ToString();
        m_ExplanationLabel.text  = ItemSummaries.Change( item.item_id );
        // The time limit text is always computed, but the label is shown only when expires_at is
        // not 0.
        m_ExpirationDataLabel.text = this.GetExpiredDate(Utility.ToDateTime(item.expires_at));
        m_ExpirationDataLabel.gameObject.SetActive(item.expires_at != 0);

        // Even indexes use Table_bg01 and odd ones Table_bg02, so rows 0, 2 and 4 share one
        // background and rows 1 and 3 the other. The button's normalSprite is set as well so that
        // its normal state shows the same background.
        if ( ( itemDataIndex % 2 ) == 0 ) {
			m_Bg.spriteName = "Table_bg01";
            m_Bg.gameObject.GetComponent<UIButton>().normalSprite = "Table_bg01";
        } else {
			m_Bg.spriteName = "Table_bg02";
            m_Bg.gameObject.GetComponent<UIButton>().normalSprite = "Table_bg02";
        }
    }

    void OnClick() {
        m_listCreator.itemClicked(ItemDataIndex);
        if (callBack != null) {
            callBack(itemDataIndex);
        } else {
            Debug.Log("Call Back Null ");
        }
    }

    /// <summary>
    /// 有効期限テキスト。
    /// </summary>
    /// <param name="expireDate"></param>
    /// <returns></returns>
    private string GetExpiredDate(DateTime expireDate)
    {
        // Keeps the date in mExpireDate as well as returning its display text.
        this.mExpireDate = expireDate;
        return ItemUtility.GetTimeLimitText(expireDate);
    }
	
	public void OnListButton()
	{

	}
}
