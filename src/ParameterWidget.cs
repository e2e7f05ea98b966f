/*
 * Holds a value of any type together with the NGUI widget that displays it and an unknown flag.
 * Turning these into visuals is left to the subclass's Refresh, and both setters call Refresh so
 * the display follows each change.
 */
using System;

using UnityEngine;

/// <summary>
/// 型別に値がラッピングされたパラメータウィジェットの基底クラス
/// TValue は wrap された型で、TWidget はラッピングされた先の型。
/// </summary>
[Serializable]
public abstract class ParameterWidget<TWidget, TValue>
    where TWidget : UIWidget
{
    #region Fields

    /// <summary>
    /// 値を表示するウィジェット
    /// </summary>
    [SerializeField]
    [Tooltip( "値を表示するウィジェットを指定します。" )]
    private TWidget m_widget;

    /// <summary>
    /// 不明状態かどうか
    /// </summary>
    [SerializeField]
    [Tooltip( "不明状態を表示するかどうかを指定してください。" )]
    private bool m_isUnknown;

    [SerializeField]
    [Tooltip( "表示する値を指定します。" )]
    protected TValue m_value = default( TValue );

    #endregion


    /// <summary>
    /// 現在プロパティが保持する値を見た目に反映する
    /// </summary>
    public abstract void Refresh();


    #region Properties

    /// <summary>
    /// m_widget 以外で(protected subclasses)参照する場合には、このプロパティを使う。
    /// </summary>
    protected TWidget Widget
    {
        get
        {
            return m_widget;
        }
        set
        {
            m_widget = value;
        }
    }

    /// <summary>
    /// ウィジェットがnullでない場合true
    /// </summary>
    public bool IsWidgetEnabled
    {
        get
        {
            return ( m_widget != null );
        }
    }

    /// <summary>
    /// 値
    /// </summary>
    public TValue Value
    {
        get
        {
            return m_value;
        }
        set
        {
            m_value = value;
            // Without a widget the value is still stored, and it appears once something later
            // calls Refresh.
            if ( IsWidgetEnabled )
            {
                Refresh();
            }
        }
    }

    /// <summary>
    /// 不明状態フラグを指定する
    /// </summary>
    public bool IsUnknown
    {
        get
        {
            return m_isUnknown;
        }
        set
        {
            // Refreshes only when the flag actually changes. Unlike the Value setter it does not
            // check the widget first, so each Refresh implementation must handle a missing widget
            // itself.
            if ( m_isUnknown != value )
            {
                m_isUnknown = value;
                Refresh();
            }
        }
    }

    #endregion

    /// <summary>
    /// 空のインスタンスを作成する
    /// </summary>
    protected ParameterWidget()
    {
    }
}
