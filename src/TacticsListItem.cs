/*
 * One row of the tactics list. setUpListData takes a DataBase.TacticData, stores its tactics_id
 * and fills the name and description from the text tables. checkTacticesId lights the row whose
 * stored id equals the given one and darkens the others. Unlike the player rows, taps are
 * forwarded with no tutorial check.
 */
using UnityEngine;
using Network;


// 戦術用リストアイテムクラス
public class TacticsListItem : CListBaseObj
{
    [Header("戦術の説明")]
	[SerializeField]
    UILabel TacticsExplanation;		// 戦術の説明

    [Header("リストの背景")]
    [SerializeField]
    UISprite BackgroundSprite;		// 黒とグレーのあの画像

    [Header("選択のハイライト用画像")]
    [SerializeField]
    UISprite SelectBackLight;       // 選択されているときのハイライト

	private int m_tacticsId;		// 戦術のID
	
    protected override void init()
    {
        base.init();
    }

    protected override void kill()
    {
        base.kill();
    }

    void OnDestroy()
    {
        kill();
    }

    protected override bool moveCheck()
    {
        return base.moveCheck();
    }

    protected override void checkVisibilty()
    {
        base.checkVisibilty();
    }

    public override bool verifyVisibility()
    {
        return base.verifyVisibility();
    }

    /// <summary>
    /// Highlight on exactly when the ids match; a padding row stores 0, so checking id 0 would
    /// highlight it.
    /// </summary>
    public void checkTacticesId( int in_tacticsId )
    {
		// 戦術の一致確認
        if( m_tacticsId == in_tacticsId )
        {
            changeBackLightActive(true);
        }
        else
        {
        	changeBackLightActive( false );
        }
    }

    void Start()
    {
        init();
    }

    // 戦術のリストタップ時処理
    void OnClick()
    {
        m_listCreator.itemClicked( ItemDataIndex );
    }

    void Update()
    {
        if( moveCheck() == true )
        {
            checkVisibilty();
        }
    }

    // 選択中ハイライトのオンオフ切り替え
    public void changeBackLightActive(bool in_isActive)
    {
        SelectBackLight.gameObject.SetActive( in_isActive );
    }

	// IDを外部より参照
	public int getTacticsId()
	{
		return m_tacticsId;
	}

	// リスト更新用
	public override void setUpListData( object in_listOneData )
	{
		// The stored id is what checkTacticesId and getTacticsId compare and return later.
		DataBase.TacticData tacticData = in_listOneData as DataBase.TacticData;
		
		m_tacticsId = tacticData.tactics_id;

		// Same even/odd striping as the player list rows.
		if( itemDataIndex % 2 == 0 )
		{
			BackgroundSprite.spriteName = "Table_bg01";
		}
		else
		{
			BackgroundSprite.spriteName = "Table_bg02";
		}

		// 戦術無しのパディングに対応
		if( m_tacticsId != 0 )
		{
			m_baseLabel.gameObject.SetActive( true );
			TacticsExplanation.gameObject.SetActive( true );

			m_baseLabel.text = DataBase.TextDataManagerBase<DataBase.TacticsNames>.Change( tacticData.tactics_id );
			TacticsExplanation.text = DataBase.TextDataManagerBase<DataBase.TacticsDescriptions>.Change( tacticData.tactics_id );
		}
		else
		{
			m_baseLabel.gameObject.SetActive( false );
			TacticsExplanation.gameObject.SetActive( false );
		}
	}
}
