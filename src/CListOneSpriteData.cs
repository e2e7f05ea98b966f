/*
 * A pooled list row showing one label over a background sprite. Start runs init. Update rechecks
 * visibility only when moveCheck reports movement. Input callbacks report clicks and presses to
 * m_listCreator by the row's data index and tint the sprite.
 */
using UnityEngine;

public class CListOneSpriteData : CListBaseObj {
    public UISprite backgroundSprite;

    public Color spriteColor = new Color();
    public Color spritePressedColor = new Color();

    protected override void init() {
        base.init();
    }
    protected override void kill() {
        base.kill();
        backgroundSprite = null;
    }

    void OnDestroy() {
        kill();
    }

	// Use this for initialization
	void Start () {
        init();
	}
	
	// Update is called once per frame
	void Update () {
        // Visibility is re-evaluated only on frames where moveCheck returns true, not on every
        // frame.
        if(moveCheck()){
            checkVisibilty();
        }
	}

    private void OnClick() {
        m_listCreator.itemClicked(this.itemDataIndex);
    }

    private void OnDrag(Vector2 in_delta) {
        // Any drag resets the tint to spriteColor, so a row pressed at the start of a drag goes
        // back to its normal color.
        backgroundSprite.color = spriteColor;
    }
    private void OnPress(bool in_isDown) {
        m_listCreator.itemIsPressed(this.itemDataIndex, in_isDown);
        backgroundSprite.color = in_isDown ? spritePressedColor : spriteColor;
    }

    public override bool verifyVisibility() {
        return(m_basePanel.IsVisible(m_baseLabel));
    }
    protected override void checkVisibilty() {
        bool a_bIsVisible = m_basePanel.IsVisible(backgroundSprite);
        // Only a change of visibility does anything. The collider follows the new state, and a row
        // that has just left the panel is reported by itemNumber, not by itemDataIndex.
        if(a_bIsVisible != isVisible){
            isVisible = a_bIsVisible;
            m_collider.enabled = isVisible;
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
        // A default struct (testData 0, objName null) leaves the label text unchanged.
        if(!data.Equals(default(sampleStructData))){
            m_baseLabel.text = data.objName;
        }
        Debug.Log("CListOneSpriteData : " + base.GetType().ToString());
        Debug.Log("CListOneSpriteData : " + m_baseLabel.text);
        backgroundSprite.spriteName = "common_b_07start_d";
    }
}
