/*
 * Shows a label combining a text and a number, slides it with the attached TweenPosition, and
 * hides it when the tween ends. Start, and each later Show, writes LabelString and the colour to
 * m_label and then restarts the tween from the object's current local position.
 * OnFinishedTweenPosition hides the object and also destroys it when m_autoDestroy is set.
 */
using UnityEngine;

[RequireComponent( typeof( TweenPosition ) )]
public class GettingValue : MonoBehaviour
{
    #region インスペクタ設定

    [Header( "★ パラメータ" )]
    [SerializeField]
    private int m_value;

    [SerializeField]
    private UILabel m_label;

    [SerializeField]
    private bool m_autoDestroy;

    [SerializeField]
    private string m_text = "GET";

    [SerializeField]
    private Color m_color = Color.white;

    /// <summary>
    /// Set once the inspector's tween target has been captured into m_tweenOffset, so later runs
    /// reuse it as a relative offset instead of reading back an end point that RunTween has already
    /// overwritten.
    /// </summary>
    private bool m_tweenOffsetStored;

    private Vector3 m_tweenOffset;

    #endregion


    #region アクセッサ

    public int Value
    {
        get { return this.m_value; }
        set { this.m_value = value; }
    }

    public string Text
    {
        get { return this.m_text; }
        set { this.m_text = value; }
    }

    public Color Color
    {
        get { return this.m_color; }
        set { this.m_color = value; }
    }

    public bool AutoDestroy
    {
        get { return this.m_autoDestroy; }
        set { this.m_autoDestroy = value; }
    }

    public bool IsTextVisible { get; set; }
    
    public bool IsValueVisible { get; set; }
 
    public bool IsValueSignVisible { get; set; }

    /// <summary>
    /// Text and Value are joined by one space only when both are shown. Example: Text "GET" and
    /// Value 1500 with all three flags on give "GET +1,500", and "GET 1,500" with the sign flag
    /// off. With the sign flag, zero uses the first format section and shows "+0".
    /// </summary>
    public string LabelString
    {
        get
        {
            string valText = string.Empty;
            if ( this.IsTextVisible ) {
                valText += this.Text;
            }
            if ( this.IsValueVisible ) {
                if ( 0 < valText.Length ) {
                    valText += " ";
                }
                if ( this.IsValueSignVisible ) {
                    valText += Value.ToString( "+#,##0;-#,##0" );
                }
                else {
                    valText += Value.ToString( "#,##0" );
                }
            }
            return valText;
        }
    }

    #endregion


    #region MonoBehaviour メソッド

    void Awake()
    {
    }

    void Start()
    {
        SetupLabel();
        RunTween();
    }

    #endregion


    #region 独自メソッド

    public override string ToString()
    {
        return string.Format( "{0} : '{1}'", this.GetType().Name, this.LabelString );
    }

    /// <summary>
    /// オブジェクト有効化、Tween再生等を行う
    /// </summary>
    public void Show()
    {
        SetupLabel();
        RunTween();
        gameObject.SetActive( true );
        name = string.Format( "'{0}'", this.LabelString );
    }

    /// <summary>
    /// オブジェクト無効化を行う
    /// </summary>
    public void Hide()
    {
        this.gameObject.SetActive( false );
    }

    /// <summary>
    /// ラベルに文字列をセットする
    /// </summary>
    private void SetupLabel()
    {
        this.m_label.color = this.m_color;
        this.m_label.text = this.LabelString;
    }

    /// <summary>
    /// TweenPositionで使いたかった人
    /// </summary>
    private TweenPosition TweenPosition
    {
        // Looked up on each access; RequireComponent keeps the component present.
        get { return GetComponent<TweenPosition>(); }
    }

    /// <summary>
    /// TweenPositionのプロパティを調整する
    /// </summary>
    private void RunTween()
    {
        var tw = this.TweenPosition;
        // On the first run tw.to is taken as an offset. With to at (0,50,0) and the object at
        // (10,0,0), the tween runs from (10,0,0) to (10,50,0), and each later run starts from
        // wherever the object then sits.
        if ( !this.m_tweenOffsetStored ) {
            this.m_tweenOffset = tw.to;
            this.m_tweenOffsetStored = true;
        }
        tw.from = transform.localPosition;
        tw.to = tw.from + this.m_tweenOffset;

        // Rewinds before enabling so a replay begins at from even after a finished run.
        tw.ResetToBeginning();
        tw.enabled = true;
    }

    /// <summary>
    /// TweenPositionで呼ばれることを期待したメソッド
    /// </summary>
    public void OnFinishedTweenPosition()
    {
        this.Hide();
        if ( this.m_autoDestroy ) {
            Object.Destroy( this.gameObject );
        }
    }

    #endregion
}
