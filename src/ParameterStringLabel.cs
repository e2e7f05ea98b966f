/*
 * Shows a string value as the label text, or the configured unknown text while the unknown flag is
 * set, and does nothing when no label is assigned.
 */
using System;
using UnityEngine;

/// <summary>
/// CueクラスのParamAで使用されるラベル / 文字列
/// </summary>
[Serializable]
public sealed class ParameterStringLabel
    : ParameterLabel<string>
{
    /// <summary>
    /// 不明状態を表す文字列
    /// </summary>
    public const string UnknownValue = "[[PARAMETERSTRINGLABEL_UNKNOWN]]";

    #region Methods: Public override

    public override void Refresh()
    {
        if ( !IsWidgetEnabled )
        {
            return;
        }
        Label.text = IsUnknown ? UnknownValueText : m_value;
    }

    #endregion
}
