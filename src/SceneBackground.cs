/*
 * Holds references to a scene background's texture and sprites for other code to reach. It also
 * offers an editor command that stretches the object's UIWidget to fill the enclosing UIRoot.
 */
using UnityEngine;

/// <summary>
/// シーン背景オブジェクト
/// iPad でうまく行ってるのが iPhone 4 でおかしなことになってたのを担保するためだけに作ったスクリプトです
/// (TOP)
///  + SceneBackground
///	   + BackgroundTexture
///    + BlackBoxSprite
/// 
/// 「背景に黒い箱を置くだけ」がメインだとすると、この名前はややおかしいんだけど
/// </summary>
[RequireComponent(typeof(UIWidget))]
public class SceneBackground : MonoBehaviour
{
    /// <summary>
    /// 子コンポーネントたち
    /// </summary>
    [SerializeField, Header("子コンポーネントたち")]
    private UITexture m_backgroundTexture = null;
    public UITexture BackgroundTexture { get { return m_backgroundTexture; } }
    [SerializeField]
    private UISprite m_gradationLeftSprite = null;
    public UISprite GradationLeftSprite { get { return m_gradationLeftSprite; } }
    [SerializeField]
    private UISprite m_gradationRightSprite = null;
    public UISprite GradationRightSprite { get { return m_gradationRightSprite; } }
    [SerializeField]
    private UISprite m_blackBoxSprite = null;
    public UISprite BlackBoxSprite { get { return m_blackBoxSprite; } }
    [SerializeField]
    private UISprite m_accentSprite = null;
    public UISprite AccentSprite { get { return m_accentSprite; } }

    /// <summary>
    /// 背景を UI Root に吸着させる
    /// </summary>
    [ContextMenu("背景を UI Root に吸着させる")]
    public void FitToUIRoot()
    {
        // Available from the component's context menu in the Inspector. The object must sit under
        // a UIRoot; otherwise the command warns and changes nothing.
        var widget = GetComponent<UIWidget>();
        var uiRoot = GetComponentInParent<UIRoot>();
        if (uiRoot == null)
        {
            Debug.LogWarning("<color=yellow>UI Root の下に置いてから再度試してください！</color>");
            return;
        }
        // Anchoring all four edges to the UIRoot with zero offsets makes the widget cover the
        // root's area and follow it when the screen size changes.
        widget.SetAnchor(uiRoot.gameObject, 0, 0, 0, 0);
        Debug.Log("<color=gray>" + uiRoot + " に吸着させました</color>");
    }
}
