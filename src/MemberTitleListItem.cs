/*
 * Header row for the player list. setUpListData receives a boxed int section code and sets the
 * base label text and background colour for it. Code 0 is the starting-member header and 2 the
 * reserve header. Code 1 is the bench header, which falls back to the reserve text and colour when
 * the team's bench member array is empty. Any other code leaves the row unchanged.
 */
using UnityEngine;
using Network;


public class MemberTitleListItem : CListBaseObj
{
	[SerializeField]
	private UISprite background;

	// Use this for initialization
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

    void Start()
    {
		init();
    }

	// Update is called once per frame
	void Update () {
	
	}

	// リスト更新用
	public override void setUpListData( object in_listOneData )
	{
		// Unboxing throws InvalidCastException unless the object is a boxed int, and a null object
		// throws NullReferenceException.
		int data = (int)in_listOneData;

		switch ( data )
		{
		case 0:		// 先発
			m_baseLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_PLAYER_LIST_STARTINGMEMBER" );
			background.color = Color.blue;
			break;
		case 1:		// ベンチ
			// An empty bench array makes this section show as the reserve header instead, so the
			// list never shows an empty bench heading.
			int benchIdEaxist = TeamUtility.GetTeamMemberArray( UserTeamCategory.BenchMember ).Length;
			if( benchIdEaxist != 0 )
			{
				m_baseLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_PLAYER_LIST_BENCHMEMBER" );
				background.color = Color.gray;
			}
			else
		    {
				m_baseLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_PLAYER_LIST_RESERVEMEMBER" );
				background.color = Color.black;
			}
			break;
		case 2:		// 控え
			m_baseLabel.text = DataBase.TextDataManagerBase<DataBase.TextResources>.Change( "COMMON_PLAYER_LIST_RESERVEMEMBER" );
			background.color = Color.black;
			break;
		default:
			break;
		}
	}
}
