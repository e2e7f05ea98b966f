/*
 * Defines a Unity property attribute that carries one name string, which is set once in the
 * constructor and is read-only afterwards.
 */
using UnityEngine;

public class EventDelegateAttribute
    : PropertyAttribute
{
    #region Fields

    //属性のパラメータ受け取り用
    public readonly string name = null;

    #endregion

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="name">受け取った名前入れる用</param>
    public EventDelegateAttribute( string name )
    {
        this.name = name;
    }
}
