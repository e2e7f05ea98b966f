/*
 * Narrows the value-widget base to a UILabel, which is exposed as Label. It also holds the text
 * that subclasses show in place of the value while the unknown flag is set, which defaults to
 * (Unknown).
 */
using UnityEngine;

/// <summary>
/// CueクラスのParamAで使用されるラベルの抽象クラス
/// </summary>
public abstract class ParameterLabel<T>
    : ParameterWidget<UILabel, T>
{
    #region Properties

    public UILabel Label
    {
        get
        {
            return this.Widget;
        }
        set
        {
            this.Widget = value;
        }
    }

    /// <summary>
    /// 不明状態を表現する文字列
    /// </summary>
    public string UnknownValueText
    {
        get
        {
            return m_unknownValueText;
        }
        set
        {
            m_unknownValueText = value;
        }
    }
    /// <summary>
    /// 不明状態を表現する文字列
    /// </summary>
    [Tooltip( "不明状態の時にラベルに表示する文字列を指定します。" )]
    [SerializeField]
    private string m_unknownValueText = "(Unknown)";

    #endregion
}
