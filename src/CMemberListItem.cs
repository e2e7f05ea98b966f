/*
 * A pooled list row showing a label and a row of rarity sprites. Update rechecks visibility after
 * moveCheck. setUpListData unboxes a sampleStructData into the label and the sprites.
 */
using UnityEngine;

/*
 * リストに項目を格納するオブジェクトの中身データを操作するインスタンス
 * */
public class CMemberListItem : CListBaseObj {
	public UISprite[] m_rarityArray;
	public UISprite m_background;
	public BoxCollider m_buttonCollider;
	
	
	protected override void init() {
        base.init();
	}
	
	// Use this for initialization
	void Start () {
		init();

	}
	
    protected override void kill() {
        base.kill();
		m_rarityArray = null;
		m_background = null;
    }
	
	// Update is called once per frame
	void Update () {
        if (moveCheck()) {
			checkVisibilty();
		}
	}
	
    void OnDestroy() {
        kill();
    }

    /// <summary>
    /// Visibility is judged against the background sprite, the same widget checkVisibilty tests.
    /// </summary>
    public override bool verifyVisibility() {
        return m_basePanel.IsVisible(m_background);
    }

    private void OnClick() {
        m_listCreator.itemClicked(this.itemDataIndex);
    }

    protected override void checkVisibilty() {
        bool a_bIsVisible = m_basePanel.IsVisible(m_background);
        if(a_bIsVisible != isVisible){
            isVisible = a_bIsVisible;
            m_collider.enabled = isVisible;
			// The extra button collider is optional; when assigned, it follows the same visible
			// state as m_collider.
			if(m_buttonCollider!=null){
				m_buttonCollider.enabled = isVisible;
			}
            if(!isVisible){
                m_listCreator.itemIsInvisible(this.itemNumber);
            }
        }
    }

    public override void setUpListData(object in_listOneData) {
        if (in_listOneData == null) {
            Debug.LogError("Miss List Object Data is Null!!");
            return;
        }
        sampleStructData data = (sampleStructData)in_listOneData;
        if(!data.Equals(default(sampleStructData))){
			// Writes to the first seven entries, so m_rarityArray must hold at least seven
			// sprites. All of them get the same name, e.g. testData 15 gives number_s_15.
			for(int i=0;i<7;i++){
				m_rarityArray[i].spriteName = "number_s_"+data.testData;
			}
            m_baseLabel.text = data.objName;
        }
    }
}
