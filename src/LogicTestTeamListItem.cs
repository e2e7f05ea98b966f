/*
 * A pooled list row for one saved team. The pool passes it a LogicTestTeamData, and the row keeps
 * the team id and shows the team name. A button press hands that id to whichever callback the team
 * menu assigned.
 */
using UnityEngine;
using GameLogicTest;

public class LogicTestTeamListItem : CListBaseObj
{
    public delegate void ButtonCallBack(int _id);
    public int m_Id = 0;

    public ButtonCallBack callBack = null;

    protected override void init()
    {
        base.init();
    }

    // Use this for initialization
    void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        // Visibility is rechecked only on frames where moveCheck reports movement.
        if (moveCheck())
        {
            checkVisibilty();
        }
    }


    /// <summary>
    /// 表示のチェック
    /// </summary>
    protected override void checkVisibilty()
    {
        base.checkVisibilty();
    }

    /// <summary>
    /// 削除する
    /// </summary>
    protected override void kill()
    {
        base.kill();
    }
    void OnDestroy()
    {
        kill();
    }

    public override bool verifyVisibility()
    {
        return base.verifyVisibility();
    }

    protected override bool moveCheck()
    {
        return base.moveCheck();
    }

    // 外部から渡されたチームデータをリストのアイテムにセットする
    public override void setUpListData(object in_listOneData)
    {
        // A null entry returns early, leaving the id and label from whatever this pooled row
        // showed before.
        if (in_listOneData == null)
        {
            return;
        }

        LogicTestTeamData player    = in_listOneData as LogicTestTeamData;

        m_Id                        = player.id;
        m_baseLabel.text            = player.name;
    }

    //ボタンのコールバック
    public void OnListButton()
    {
        // Presses before a callback is assigned do nothing.
        if (callBack != null)
        {
            callBack(m_Id);
        }
    }
}
