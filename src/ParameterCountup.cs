/*
 * Counts an integer from a start value to a target over a given number of seconds, one step per
 * frame. Run records the range, resets the clock, enables the component and raises the begin
 * event. Update then adds the frame time, passes the elapsed fraction through the chosen easing,
 * truncates the result to an int and raises the change event. Finish is reached when elapsed time
 * meets Duration or through ForcedFinish. It snaps to the target, sets Progress to 1, disables the
 * component and raises change and then end.
 */
using UnityEngine;

/// <summary>
/// IScript用コンポーネント / パラメータカウントアップ関連の処理を実装
/// </summary>
[System.Serializable]
public sealed class ParameterCountup
    : MonoBehaviour
{
    #region Nested Types: Delegates, Enums

    /// <summary>
    /// カウントアップの初期化時に発行されるコールバック
    /// </summary>
    public delegate void BeginCountup();

    /// <summary>
    /// カウントアップのパラメータ変化時に発行されるコールバック
    /// </summary>
    /// <param name="from">変更前の値</param>
    /// <param name="to">変更後の値</param>
    public delegate void ChangeCurrentValueHandler( int from, int to );

    /// <summary>
    /// カウントアップの終了時に発行されるコールバック
    /// </summary>
    public delegate void EndCountup();

    /// <summary>
    /// カウントアップの補完方法
    /// </summary>
    public enum InterpolationMethod : int
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    #endregion

    #region Events

    public event BeginCountup OnBegin;
    public event ChangeCurrentValueHandler OnChangeCurrentValue;
    public event EndCountup OnEnd;

    #endregion

    #region Properties

    public bool IsRunning { get; private set; }
    public float Duration { get; private set; }
    public float RunningTime { get; private set; }
    public int CurrentValue { get; private set; }
    public int FromValue { get; private set; }
    public int ToValue { get; private set; }
    public float Progress { get; private set; }

    [SerializeField]
    [Tooltip( "カウントアップの補完方法を選択します。" )]
    private InterpolationMethod m_interpolation;
    public InterpolationMethod Interpolation
    {
        get { return m_interpolation; }
        set { m_interpolation = value; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Starts from CurrentValue, so a new run picks up where the last one stopped or was forced to
    /// end.
    /// </summary>
    public void Run( float duration, int to )
    {
        Run( duration, this.CurrentValue, to );
    }

    public void Run( float duration, int from, int to )
    {
        // A call made while a run is in progress is dropped without notice, so callers that want
        // to restart must call ForcedFinish first.
        if ( this.IsRunning )
        {
            return;
        }
        this.Duration = duration;
        this.CurrentValue = from;
        this.FromValue = from;
        this.ToValue = to;
        this.RunningTime = 0f;
        this.IsRunning = true;
        this.enabled = true;
        // Raised last, so begin handlers already see IsRunning as true and the new range.
        InvokeOnBegin();
    }

    /// <summary>
    /// カウントアップを強制終了させる
    /// </summary>
    public void ForcedFinish()
    {
        if ( IsRunning == false )
        {
            Debug.LogWarning( "<color=yellow>カウントアップ 動いていないのに強制終了させようとした</color>" );
            return;
        }
        Debug.Log( "<color=gray>Forced Finish.</color>" );
        this.RunningTime = this.Duration;
        this.Finish();
    }

    private void Finish()
    {
        var prev = this.CurrentValue;
        this.CurrentValue = this.ToValue;
        this.Progress = 1f;
        // The change event reports the jump from the last shown value straight to the target, for
        // example 73 to 100.
        InvokeOnChange( prev, this.CurrentValue );
        this.IsRunning = false;
        this.enabled = false;
        InvokeOnEnd();
    }

    #endregion

    #region MonoBehaviour Interface

    private void Update()
    {
        // 動いてないのに有効になっていたら無効にする
        if ( enabled && IsRunning == false )
        {
            enabled = false;
        }
        // 動いていたら計算する
        if ( IsRunning )
        {
            this.RunningTime += Time.deltaTime;
            var previous = this.CurrentValue;
            var progress = this.RunningTime / this.Duration;
            int result;
            switch ( this.Interpolation )
            {
                // Any value outside the enum falls back to linear interpolation.
                default:
                case InterpolationMethod.Linear:
                    // Adding 0.5f and casting back to int leaves a whole non-negative target as it
                    // is, for example 100 becomes 100.5f and then 100. The int cast on the eased
                    // result truncates, so 99.7 shows as 99.
                    result = ( int )Util.Lerp.Linear( progress, ( float )this.FromValue, ( float )( int )( this.ToValue + 0.5f ) );
                    break;
                case InterpolationMethod.EaseIn:
                    result = ( int )Util.Lerp.EaseInSin( progress, this.FromValue, ( int )( this.ToValue + 0.5f ) );
                    break;
                case InterpolationMethod.EaseOut:
                    result = ( int )Util.Lerp.EaseOutSin( progress, this.FromValue, ( int )( this.ToValue + 0.5f ) );
                    break;
                case InterpolationMethod.EaseInOut:
                    result = ( int )Util.Lerp.EaseInOutCirc( progress, this.FromValue, ( int )( this.ToValue + 0.5f ) );
                    break;
            }
            this.CurrentValue = result;
            this.Progress = progress;
            // With Duration 0 this holds on the first frame, because RunningTime never goes below
            // 0.
            if ( this.Duration <= this.RunningTime )
            {
                // On the final frame, Finish raises its own change event and the end event before
                // the change event below runs. That later event then reports the step to the same
                // target again.
                Finish();
            }
            InvokeOnChange( previous, this.CurrentValue );
        }
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Each raiser checks for null because invoking an event that has no subscribers would throw.
    /// </summary>
    private void InvokeOnBegin()
    {
        if ( this.OnBegin != null )
        {
            this.OnBegin.Invoke();
        }
    }

    private void InvokeOnChange( int from, int to )
    {
        if ( this.OnChangeCurrentValue != null )
        {
            this.OnChangeCurrentValue.Invoke( from, to );
        }
    }

    private void InvokeOnEnd()
    {
        if ( this.OnEnd != null )
        {
            this.OnEnd.Invoke();
        }
    }

    #endregion
}
