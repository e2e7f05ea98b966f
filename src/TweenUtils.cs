/*
 * Extension methods that start NGUI tweens for position, rotation, scale, alpha and color on a
 * GameObject or Component, plus the settings objects they read. Each info-based entry point
 * returns at once outside play mode and ends any earlier tween of the same type that it started.
 * It then adds a new tween component, copies timing from the info object and sets From and To.
 * Tweens made here carry a reserved group number, so only they get ended, and each destroys itself
 * on finishing before calling the info's OnFinish. Convenience overloads take From from the
 * current transform or color, or build vectors from scalars.
 */
using System;
using System.Linq;
using UnityEngine;

public static class TweenUtils
{
    /// <summary>
    /// The easing that every convenience overload uses when none is passed.
    /// </summary>
    public const UITweener.Method DefaultMethod = UITweener.Method.Linear;
    public const UITweener.Style DefaultStyle = UITweener.Style.Once;

    /// <summary>
    /// このクラスにより作成(AddComponent)されたトゥイーンコンポーネントに付けられるグループ番号
    /// </summary>
    private const int InnerTweenGroup = int.MaxValue;

    /// <summary>
    /// Tweens are only created or ended in play mode; in the editor every entry point returns
    /// without doing anything.
    /// </summary>
    public static bool IsEnabled
    {
        get
        {
            return Application.isPlaying;
        }
    }

    private static void SetTween( UITweener tween, TweenInfoBasic info )
    {
        // Stamped before the null check, so even a tween set up without info counts as one of this
        // utility's own.
        tween.tweenGroup = InnerTweenGroup;
        // Tweens follow Time.timeScale, so slowing or pausing game time slows or pauses them as
        // well.
        tween.ignoreTimeScale = false;
        if ( info == null )
        {
            return;
        }

        tween.method = info.Method;
        tween.style = info.Style;
        tween.duration = info.Duration;
        tween.delay = info.Delay;
        // The lambda captures the info object itself, so the OnFinish it holds at completion is
        // the one invoked, not the one present at start.
        tween.SetOnFinished( new EventDelegate( () =>
        {
            // Each tween component removes itself when done, so finished tweens do not pile up on
            // the object.
            UnityEngine.Object.Destroy( tween );
            if ( info.OnFinish != null )
            {
                info.OnFinish();
            }
        } ) );
    }
    private static void RemoveTweens<T>( this GameObject target ) where T : UITweener
    {
        if ( !IsEnabled )
        {
            return;
        }

        // オブジェクトから T 型のコンポーネントを列挙し、削除する
        foreach ( var tween in target.GetComponents<T>() )
        {
            // Tweens added by other code keep running; only those stamped with InnerTweenGroup are
            // ended.
            if ( tween.tweenGroup != InnerTweenGroup )
            {
                continue;
            }
            // 終了地点に強制移動
            tween.SetEndToCurrentValue();
            // Running onFinished by hand triggers the lambda from SetTween, so the replaced
            // tween's OnFinish fires at once instead of being lost.
            foreach ( var d in tween.onFinished )
            {
                d.Execute();
            }
            UnityEngine.Object.Destroy( tween );
        }
    }

    /// <summary>
    /// TTween型の削除
    /// </summary>
    /// <typeparam name="TTween"></typeparam>
    /// <param name="target"></param>
    public static void EndTweensInUtil<TTween>( this GameObject target ) where TTween : UITweener
    {
        // Ends this utility's tweens of the given type early, and runs their completion callbacks.
        RemoveTweens<TTween>( target );
    }
    /// <summary>
    /// TTween型の削除
    /// </summary>
    /// <typeparam name="TTween"></typeparam>
    /// <param name="target"></param>
    public static void EndTweensInUtil<TTween>( this Component target ) where TTween : UITweener
    {
        RemoveTweens<TTween>( target.gameObject );
    }
    #region TweenPosition

    public static void MoveTo( this GameObject target, TweenInfoAdvanced<Vector3> info )
    {
        if ( !IsEnabled )
        {
            return;
        }
        // Removing first means the new tween never runs alongside an earlier position tween from
        // this utility.
        target.RemoveTweens<TweenPosition>();
        var tween = target.AddComponent<TweenPosition>();
        // SetTween reads the info's Method, Style, Duration, Delay and OnFinish, and From and To
        // are assigned afterwards.
        SetTween( tween, info );
        tween.from = info.From;
        tween.to = info.To;
    }

    public static void MoveTo( this Component target, TweenInfoAdvanced<Vector3> info )
    {
        // Component overloads act on the component's GameObject, so the tween is added to that
        // object.
        target.gameObject.MoveTo( info );
    }

    public static void MoveTo( this GameObject target, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        // Starts from the current local position, for example moving from (0,0,0) to (10,0,0) over
        // 0.5 seconds.
        target.MoveTo( new TweenInfoAdvanced<Vector3>()
        {
            From = target.transform.localPosition,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void MoveTo( this Component target, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.gameObject.MoveTo( to, duration, method, onFinish );
    }

    public static void MoveTo( this GameObject target, Vector3 from, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.MoveTo( new TweenInfoAdvanced<Vector3>()
        {
            From = from,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void MoveTo<T>( this T target, Vector3 from, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.MoveTo( from, to, duration, method, onFinish );
    }

    public static void MoveBy( this GameObject target, Vector3 relativeTo, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        // Sampled once at call time, so with a start of (1,2,0) and relativeTo (0,5,0) the tween
        // ends at (1,7,0).
        var from = target.transform.localPosition;
        target.MoveTo( new TweenInfoAdvanced<Vector3>()
        {
            From = from,
            To = from + relativeTo,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void MoveBy<T>( this T target, Vector3 relativeTo, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.MoveBy( relativeTo, duration, method, onFinish );
    }

    #endregion

    #region TweenRotation

    public static void RotateTo( this GameObject target, TweenInfoAdvanced<Vector3> info )
    {
        if ( !IsEnabled )
        {
            return;
        }
        target.RemoveTweens<TweenRotation>();
        var tween = target.AddComponent<TweenRotation>();
        SetTween( tween, info );
        tween.from = info.From;
        tween.to = info.To;
    }

    public static void RotateTo<T>( this T target, TweenInfoAdvanced<Vector3> info ) where T : Component
    {
        target.gameObject.RotateTo( info );
    }

    /// <summary>
    /// Uses localEulerAngles as the start, which Unity reports in the 0 to 360 range.
    /// </summary>
    public static void RotateTo( this GameObject target, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.RotateTo( new TweenInfoAdvanced<Vector3>()
        {
            From = target.transform.localEulerAngles,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void RotateBy( this GameObject target, Vector3 relativeTo, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        // With a start of (0,90,0) and relativeTo (0,180,0) the target is (0,270,0), and the sum
        // is not wrapped into 0 to 360.
        var from = target.transform.localEulerAngles;
        target.RotateTo( new TweenInfoAdvanced<Vector3>()
        {
            From = from,
            To = from + relativeTo,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void RotateBy<T>( this T target, Vector3 relativeTo, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.RotateBy( relativeTo, duration, method, onFinish );
    }

    #endregion

    #region TweenScale

    public static void ScaleTo( this GameObject target, TweenInfoAdvanced<Vector3> info )
    {
        if ( !IsEnabled )
        {
            return;
        }
        target.RemoveTweens<TweenScale>();
        var tween = target.AddComponent<TweenScale>();
        SetTween( tween, info );
        tween.from = info.From;
        tween.to = info.To;
    }

    public static void ScaleTo<T>( this T target, TweenInfoAdvanced<Vector3> info ) where T : Component
    {
        target.gameObject.ScaleTo( info );
    }

    public static void ScaleTo( this GameObject target, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.ScaleTo( new TweenInfoAdvanced<Vector3>()
        {
            From = target.transform.localScale,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void ScaleTo<T>( this T target, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.ScaleTo( to, duration, method, onFinish );
    }

    public static void ScaleTo( this GameObject target, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        // A single float becomes a uniform scale, for example 2 gives (2,2,2).
        target.ScaleTo( new TweenInfoAdvanced<Vector3>()
        {
            From = target.transform.localScale,
            To = new Vector3( to, to, to ),
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void ScaleTo<T>( this T target, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.ScaleTo( to, duration, method, onFinish );
    }

    public static void ScaleTo( this GameObject target, Vector3 from, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.ScaleTo( new TweenInfoAdvanced<Vector3>()
        {
            From = from,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void ScaleTo<T>( this T target, Vector3 from, Vector3 to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.ScaleTo( from, to, duration, method, onFinish );
    }

    /// <summary>
    /// Both ends are uniform, for example 0.5 to 1 scales from half size to full size.
    /// </summary>
    public static void ScaleTo( this GameObject target, float from, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.ScaleTo( new TweenInfoAdvanced<Vector3>()
        {
            From = new Vector3( from, from, from ),
            To = new Vector3( to, to, to ),
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void ScaleTo<T>( this T target, float from, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null ) where T : Component
    {
        target.gameObject.ScaleTo( from, to, duration, method, onFinish );
    }

    #endregion

    #region TweenAlpha

    /// <summary>
    /// Unlike the color and scale helpers, no alpha overload reads a current value, so callers
    /// always pass From themselves.
    /// </summary>
    public static void FadeTo( this GameObject target, TweenInfoAdvanced<float> info )
    {
        if ( !IsEnabled )
        {
            return;
        }
        target.RemoveTweens<TweenAlpha>();
        var tween = target.AddComponent<TweenAlpha>();
        SetTween( tween, info );
        tween.from = info.From;
        tween.to = info.To;
    }

    public static void FadeTo( this Component target, TweenInfoAdvanced<float> info )
    {
        target.gameObject.FadeTo( info );
    }

    public static void FadeTo( this GameObject target, float from, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.FadeTo( new TweenInfoAdvanced<float>()
        {
            From = from,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void FadeTo( this Component target, float from, float to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.gameObject.FadeTo( from, to, duration, method, onFinish );
    }

    #endregion

    #region TweenColor

    /// <summary>
    /// Picks the start color in a fixed order: an NGUI widget's color, then the renderer's material
    /// color, then a light's color, and black when none of these is present.
    /// </summary>
    private static Color GetCurrentColor( this GameObject go )
    {
        var widget = go.GetComponent<UIWidget>();
        if ( widget != null )
        {
            return widget.color;
        }
        var renderer = go.renderer;
        if ( renderer != null )
        {
            // In Unity, reading material on a renderer gives that renderer its own material
            // instance.
            return renderer.material.color;
        }
        var light = go.light;
        if ( light != null )
        {
            return light.color;
        }
        return Color.black;
    }

    public static void TintTo( this GameObject target, TweenInfoAdvanced<Color> info )
    {
        if ( !IsEnabled )
        {
            return;
        }
        target.RemoveTweens<TweenColor>();
        var tween = target.AddComponent<TweenColor>();
        SetTween( tween, info );
        tween.from = info.From;
        tween.to = info.To;
    }

    public static void TintTo( this Component target, TweenInfoAdvanced<Color> info )
    {
        target.gameObject.TintTo( info );
    }

    public static void TintTo( this GameObject target, Color to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        // The start color comes from GetCurrentColor, so an object with none of those components
        // tints from black.
        target.TintTo( new TweenInfoAdvanced<Color>()
        {
            From = target.GetCurrentColor(),
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void TintTo( this Component target, Color to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.gameObject.TintTo( to, duration, method, onFinish );
    }

    public static void TintTo( this GameObject target, Color from, Color to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.TintTo( new TweenInfoAdvanced<Color>()
        {
            From = from,
            To = to,
            Duration = duration,
            Method = method,
            OnFinish = onFinish
        } );
    }

    public static void TintTo( this Component target, Color from, Color to, float duration, UITweener.Method method = DefaultMethod, Action onFinish = null )
    {
        target.gameObject.TintTo( from, to, duration, method, onFinish );
    }

    #endregion
}

/// <summary>
/// トゥイーンの情報
/// </summary>
[Serializable]
public class TweenInfoBasic
    : ICloneable
{
    /// <summary>
    /// Defaults are linear easing, played once, with no duration, no delay and no finish action.
    /// </summary>
    public TweenInfoBasic()
    {
        this.Method = UITweener.Method.Linear;
        this.Style = UITweener.Style.Once;
        this.Duration = 0f;
        this.Delay = 0f;
        this.OnFinish = null;
    }

    /// <summary>
    /// Copies every setting and shares the OnFinish delegate with the source; a null source throws
    /// ArgumentNullException.
    /// </summary>
    public TweenInfoBasic( TweenInfoBasic info )
    {
        if ( info == null )
        {
            throw new ArgumentNullException( "info" );
        }
        this.Method = info.Method;
        this.Style = info.Style;
        this.Duration = info.Duration;
        this.Delay = info.Delay;
        this.OnFinish = info.OnFinish;
    }

    /// <summary>補完方式</summary>
    public UITweener.Method Method { get; set; }

    /// <summary>終端処理の方法</summary>
    public UITweener.Style Style { get; set; }

    /// <summary>アニメーションの時間(秒)</summary>
    public float Duration { get; set; }

    /// <summary>アニメーション開始までのディレイ(秒)</summary>
    public float Delay { get; set; }

    /// <summary>終了時に呼び出されるアクション</summary>
    public Action OnFinish { get; set; }

    /// <summary>
    /// Virtual so a clone keeps the derived type; TweenInfoAdvanced overrides it to copy From and
    /// To as well.
    /// </summary>
    public virtual object Clone()
    {
        return new TweenInfoBasic( this );
    }
}

/// <summary>
/// 実際に適用されるトゥイーンの情報
/// </summary>
[Serializable]
public class TweenInfoAdvanced<T>
    : TweenInfoBasic
        where T : struct
{
    /// <summary>
    /// Chains through a default TweenInfoBasic, so both ends start as default(T), for example
    /// Vector3.zero.
    /// </summary>
    public TweenInfoAdvanced()
        : this( new TweenInfoBasic(), default( T ), default( T ) )
    {
    }

    public TweenInfoAdvanced( TweenInfoBasic info )
        : this( info, default( T ), default( T ) )
    {
    }

    /// <summary>
    /// base(info) runs first and throws on a null info before From and To are set.
    /// </summary>
    public TweenInfoAdvanced( TweenInfoBasic info, T from, T to )
        : base( info )
    {
        this.From = from;
        this.To = to;
    }

    /// <summary>
    /// Also throws ArgumentNullException on null, from the base constructor, before info.From is
    /// read.
    /// </summary>
    public TweenInfoAdvanced( TweenInfoAdvanced<T> info )
        : base( info )
    {
        this.From = info.From;
        this.To = info.To;
    }

    /// <summary>初期値</summary>
    public T From { get; set; }

    /// <summary>終了値</summary>
    public T To { get; set; }

    public override object Clone()
    {
        // Because this has the static type TweenInfoAdvanced<T>, the copy constructor that
        // includes From and To is chosen over the TweenInfoBasic one.
        return new TweenInfoAdvanced<T>( this );
    }
}
