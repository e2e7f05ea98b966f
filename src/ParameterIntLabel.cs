/*
 * Shows an integer on a label in one of three forms: decimal, eight-digit hexadecimal or 32-digit
 * binary. Decimal output follows flag options for grouping and signs, and assigning Value
 * re-renders the text through Refresh. SetValueToCountup either assigns the new value at once or
 * runs the ParameterCountup on the label. In the second case it subscribes to the countup's change
 * and end events: each change writes into Value, and the end event unsubscribes. A flag tracks the
 * subscription so the handlers are never added twice.
 */
using System;

using UnityEngine;

/// <summary>
/// CueクラスのParamAで使用されるラベル / 整数
/// </summary>
[Serializable]
public sealed class ParameterIntLabel
    : ParameterLabel<Int32>
{
    #region Nested Types: Enums

    /// <summary>
    /// 整数の出力形式
    /// </summary>
    [Serializable]
    public enum NumericFormat : int
    {
        Decimal,
        Hexadecimal,
        Binary
    }

    /// <summary>
    /// 文字列出力時に使用するオプションフラグ
    /// </summary>
    [Serializable]
    [Flags]
    public enum OptionFlags : int
    {
        CommaSeparate = ( 1 << 0 ),
        PositiveSign = ( 1 << 1 ),
        NegativeSign = ( 1 << 2 ),
    }

    #endregion

    #region Fields, Constants

    /// <summary>
    /// [,] [-]
    /// </summary>
    public const OptionFlags OptionFlagsGeneral = ( OptionFlags.CommaSeparate | OptionFlags.NegativeSign );
    /// <summary>
    /// [+/-]
    /// </summary>
    public const OptionFlags OptiobFlagsSigned = ( OptionFlags.PositiveSign | OptionFlags.NegativeSign );

    /// <summary>
    /// m_numberFormat が Decimalで使用するフラグ
    /// </summary>
    [BitMask( typeof( OptionFlags ) )]
    [SerializeField]
    private OptionFlags m_options = OptionFlags.CommaSeparate | OptionFlags.NegativeSign;
    #endregion

    #region Properties

    /// <summary>
    /// 文字列出力時に使用するオプションフラグ
    /// </summary>
    public OptionFlags Options
    {
        get
        {
            return m_options;
        }

        set
        {
            m_options = value;
        }
    }

    /// <summary>
    /// 出力形式
    /// </summary>
    public NumericFormat NumberFormat
    {
        get
        {
            return m_numberFormat;
        }
        set
        {
            m_numberFormat = value;
        }
    }
    /// <summary>
    /// 整数の出力形式
    /// </summary>
    [SerializeField]
    private NumericFormat m_numberFormat;



    /// <summary>
    /// ラベルに付いている ParameterCountup を返す。
    /// ウィジェットがなければ、nullを返す。
    /// </summary>
    public ParameterCountup Countup
    {
        get
        {
            // The lookup is cached only once something is found, so while the label has no
            // ParameterCountup every access searches again.
            if ( m_countup == null )
            {
                if( !IsWidgetEnabled )
                {
                    return null;
                }
                m_countup = Label.GetComponent<ParameterCountup>();
            }
            return m_countup;
        }
    }
    private ParameterCountup m_countup;

    /// <summary>
    /// カウントアップ演出を使用しているかどうか。
    /// 設定(Inspector)上カウントアップが可能であり、
    /// かつこのパラメータがtrueならカウントアップ演出が使用される。
    /// </summary>
    public bool IsCountupEnabled
    {
        get
        {
            // Both the component and the serialized flag are required, so setting true on a label
            // without ParameterCountup still reads back false.
            return ( Countup != null ) && m_useCountupEffect;
        }
        set
        {
            m_useCountupEffect = value;
        }
    }
    /// <summary>
    /// カウントアップ演出を使用するかどうか
    /// </summary>
    [SerializeField]
    [Tooltip( "カウントアップ演出を使用するかどうかを指定します。" )]
    private bool m_useCountupEffect;

    #endregion

    #region Methods: Public, override

    public override void Refresh()
    {
        if ( !IsWidgetEnabled )
        {
            return;
        }
        Label.text = IsUnknown ? UnknownValueText : GetNumberString( this.m_value, this.m_numberFormat, this.m_options );
    }

    #endregion

    #region Methods: Protected

    /// <summary>
    /// 数字と形式を受け取って、文字列を返す
    /// </summary>
    /// <param name="number">数値</param>
    /// <param name="format">形式</param>
    /// <param name="flags">フォーマットフラグ</param>
    /// <returns></returns>
    private static string GetNumberString( int number, NumericFormat format, OptionFlags flags )
    {
        string result = null;
        switch ( format )
        {
            case NumericFormat.Decimal:
                bool posSign = ( ( flags & OptionFlags.PositiveSign ) != 0 );
                bool negSign = ( ( flags & OptionFlags.NegativeSign ) != 0 );
                bool shouldComma = ( ( flags & OptionFlags.CommaSeparate ) != 0 );

                // フォーマット生成
                string basePattern = null;
                if ( shouldComma )
                {
                    // The pattern "#,0" keeps a single 0 for zero, as does the plain "0" pattern.
                    basePattern = "#,0";
                }
                else
                {
                    basePattern = "0";
                }
                // Builds a three-section custom format (positive;negative;zero), so zero always
                // prints as a bare 0. With CommaSeparate and NegativeSign the pattern is
                // "#,0;-#,0;0", and -1234 prints as -1,234. With PositiveSign alone, 1234 prints
                // as +1234 and -5 prints as 5, because an explicit negative section without a
                // minus drops the sign.
                if ( posSign || negSign )
                {
                    string positivePattern = ( posSign ? "+" + basePattern : basePattern );
                    string negativePattern = ( negSign ? "-" + basePattern : basePattern );
                    result = number.ToString( positivePattern + ";" + negativePattern + ";0" );
                }
                else
                {
                    // A single-section pattern lets .NET add its own minus, so -5 still prints as
                    // -5 here. In both branches the group separator follows the current culture.
                    result = number.ToString( basePattern );
                }
                break;
            case NumericFormat.Hexadecimal:
                // Output is lowercase and zero-padded to eight digits, and negatives appear in
                // two's complement, for example -1 gives ffffffff.
                result = number.ToString( "x8" );
                break;
            case NumericFormat.Binary:
                result = int2bin( number );
                break;
        }
        return result;
    }

    /// <summary>
    /// 32に固定された2進数文字列を返す
    /// </summary>
    /// <param name="x"></param>
    /// <returns></returns>
    private static string int2bin( int x )
    {
        string result = string.Empty;
        // Each pass takes the lowest bit and prepends it, so all 32 bits print with leading zeros:
        // 5 gives 29 zeros followed by 101. The arithmetic shift keeps the sign bit, so -1 gives
        // 32 ones.
        for ( int i = 0; i < 32; i++ )
        {
            result = ( ( ( x & 1 ) == 0 ) ? '0' : '1' ) + result;
            x >>= 1;
        }
        return result;
    }

    /// <summary>
    /// 値と時間、値変化時コールバックを指定し、カウントアップを開始する
    /// </summary>
    /// <param name="newValue"></param>
    /// <param name="duration"></param>
    /// <param name="onChange"></param>
    public void SetValueToCountup( int newValue, float duration, ParameterCountup.ChangeCurrentValueHandler onChange = null )
    {
        // パラメータ
        if ( !IsCountupEnabled )
        {
            // Without a countup the value jumps at once, and the callback fires exactly once with
            // the old and new values.
            var prev = Value;
            this.Value = newValue;
            if ( onChange != null )
            {
                onChange( prev, newValue );
            }
            return;
        }

        // Forcing the running countup to finish raises its last change through the current
        // handlers, so Value and the previous callback receive the earlier target, and its end
        // event unsubscribes. The new run then starts from that target.
        if ( Countup.IsRunning )
        {
            Countup.ForcedFinish();
        }
        // Replaced only after the forced finish, so the previous run's callback still received its
        // final value.
        m_onChangeCallback = onChange;
        AddCountupHandlers();
        Countup.Run( duration, this.Value, newValue );
    }
    private ParameterCountup.ChangeCurrentValueHandler m_onChangeCallback;

    private bool AddCountupHandlers()
    {
        // Guards against subscribing twice, which would make every change call the handler twice.
        if ( m_registeredHandlers )
        {
            return false;
        }
        Countup.OnChangeCurrentValue += this.OnChangeCountupCurrentValue;
        Countup.OnEnd += this.OnEndCountup;
        m_registeredHandlers = true;
        return true;
    }

    private bool RemoveCountupHandlers()
    {
        if ( m_registeredHandlers == false )
        {
            return false;
        }
        Countup.OnChangeCurrentValue -= this.OnChangeCountupCurrentValue;
        Countup.OnEnd -= this.OnEndCountup;
        m_registeredHandlers = false;
        return true;
    }

    private bool m_registeredHandlers = false;

    #endregion

    #region Event Handlers

    private void OnChangeCountupCurrentValue( int from, int to )
    {
        this.Value = to;
        if ( m_onChangeCallback != null )
        {
            m_onChangeCallback( from, to );
        }
    }

    private void OnEndCountup()
    {
        // Unsubscribing here means the next SetValueToCountup subscribes again. The change event
        // that Update raises after Finish on the last frame therefore no longer reaches this
        // label.
        RemoveCountupHandlers();
    }

    #endregion
}
