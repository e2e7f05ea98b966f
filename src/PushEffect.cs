/*
 * Gives an NGUI widget a press effect. On a click it asks the Beginning handlers whether to go
 * ahead, then scales the widget from 0.8 to full size over 0.2 seconds through TweenUtils. When
 * that tween ends, the OnFinish action set in Awake raises Ending, runs the serialized click
 * delegates and raises Ended. A new click during the effect ends the running tween first, so its
 * completion steps run before the new effect starts.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// うぃじぇっとのおしたら、略パバリバリワアァァ～、
/// 略
/// </summary>
[RequireComponent( typeof( BoxCollider ), typeof( UIWidget ) )]
public class PushEffect : MonoBehaviour
{
    #region Delegates

    /// <summary>
    /// 押下開始時のデリゲート
    /// </summary>
    /// <param name="sender">呼び出し元インスタンス</param>
    /// <returns>押下を有効にするかどうか</returns>
    public delegate bool BeginningDelegate( PushEffect sender );

    public delegate void BeganDelegate( PushEffect sender );
    public delegate void EndingDelegate( PushEffect sender );
    public delegate void EndedDelegate( PushEffect sender );

    #endregion

    /// <summary>
    /// 押下開始時にイベントが発行されます。
    /// </summary>
    public event BeginningDelegate Beginning;
    public event BeganDelegate Began;
    public event EndingDelegate Ending;
    public event EndedDelegate Ended;

    #region Methods: Event Raisers

    /// <summary>
    /// 押下開始時
    /// </summary>
    /// <returns>押下を受け付けるかどうか</returns>
    protected virtual bool OnBeginning()
    {
        // With no subscriber the press is accepted. With several subscribers, only the last
        // handler's return value counts, as with any multicast delegate.
        bool result = true;
        if ( Beginning != null )
        {
            // 押下を受け付けることができるかどうかをイベント発行側に返却する
            result = Beginning( this );
            Debug.Log( "Beginning Result: " + result );
        }
        return result;
    }

    protected virtual void OnBegan()
    {
        if ( Began != null )
        {
            Began( this );
        }
    }

    protected virtual void OnEnding()
    {
        if ( Ending != null )
        {
            Ending( this );
        }
    }

    protected virtual void OnEnded()
    {
        if ( Ended != null )
        {
            Ended( this );
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// ボックスコライダー
    /// </summary>
    public BoxCollider BoxCollider
    {
        get
        {
            return GetComponent<BoxCollider>();
        }
    }

    /// <summary>
    /// プッシュ効果が適用されるウィジェット
    /// </summary>
    public UIWidget Widget
    {
        get
        {
            return GetComponent<UIWidget>();
        }
    }

    /// <summary>
    /// プッシュした時呼び出されるインスタンス
    /// </summary>
    public List<EventDelegate> OnClickDelegates
    {
        get
        {
            return m_onClick;
        }
        set
        {
            m_onClick = value;
        }
    }

    /// <summary>
    /// プッシュした時呼び出されるインスタンス
    /// </summary>
    [SerializeField]
    private List<EventDelegate> m_onClick;

    /// <summary>
    /// アニメーションに関連するフィールド
    /// </summary>
    [SerializeField]
    private TweenInfoAdvanced<Vector3> m_tweenInfo = new TweenInfoAdvanced<Vector3>()
    {
        From = new Vector3( 0.8f, 0.8f ),
        To = new Vector3( 1f, 1f ),
        Duration = 0.2f,
        Method = UITweener.Method.EaseOut
    };

    #endregion

    #region MonoBehaviour Interface

    /// <summary>
    /// Set once here because every press reuses the same info object, and SetTween reads OnFinish
    /// from it when each tween completes.
    /// </summary>
    private void Awake()
    {
        // 完了時にアクションをセット
        this.m_tweenInfo.OnFinish = () =>
        {
            OnEnding();
            // The click list runs only after the animation finishes, and is skipped when
            // EventDelegate.IsValid rejects it.
            if ( EventDelegate.IsValid( m_onClick ) )
            {
                EventDelegate.Execute( m_onClick );
            }
            OnEnded();
        };
    }

    private void Update()
    {
    }

    /// <summary>
    /// NGUI sends OnClick to objects with a collider, which is why a BoxCollider is required.
    /// Starting the scale tween ends any scale tween this utility started earlier and runs its
    /// completion steps, and Began is raised after the new tween is added.
    /// </summary>
    private void OnClick()
    {
        if ( !OnBeginning() )
        {
            return;
        }

        // トゥウィーンを作成して実行
        TweenUtils.ScaleTo( this, this.m_tweenInfo );
        OnBegan();
    }

    #endregion

}
