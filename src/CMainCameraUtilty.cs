using UnityEngine;


/// <summary>
/// カメラユーティリティ
/// </summary>
public class CMainCameraUtilty : MonoBehaviour
{
    /// <summary>
    /// 画面修正幅(横)
    /// </summary>
    public int m_fixWidth = 960;
    /// <summary>
    /// 画面修正幅(縦)
    /// </summary>
    public int m_fixHeight = 640;

    /// <summary>
    /// UI拡大率
    /// </summary>
    public float m_resolutionScale = -1f;

    /// <summary>
    /// 画面修正カメラ
    /// </summary>
    public Camera[] m_fixCamera = null;

    /// <summary>
    /// 縦画面フラグ
    /// </summary>
    public bool m_isPortrait = false;

    /// <summary>
    /// The cameras are fitted to the target size m_fixWidth×m_fixHeight.
    /// </summary>
    void Awake()
    {
        //シーン画面サイズの横×高さ
        // In portrait the width and height are swapped before the aspect is computed.
        int nFixWidth = m_isPortrait ? m_fixHeight : m_fixWidth;
        int nFixHeight = m_isPortrait ? m_fixWidth : m_fixHeight;


        // 画面の比率を合わせる
        if(m_fixCamera != null)
        {
            var cameraRct = calcAspect(nFixWidth, nFixHeight, out m_resolutionScale);
            for(int i = 0; i < m_fixCamera.Length; i++)
            {
                m_fixCamera[i].rect = cameraRct;
            }
        }
    }

    /// <summary>
    /// アスペクト比調整
    /// </summary>
    /// <param name="in_width">横ピクセル</param>
    /// <param name="in_height">縦ピクセル</param>
    Rect calcAspect(float in_width, float in_height, out float out_resScale)
    {
        // Letterboxes when the screen is narrower than the target, otherwise pillarboxes; e.g.
        // 1136×640 against 960×640 gives scale ≈1.18, width ≈0.845, x ≈0.077.
        float ratio = in_width / in_height;

        // 画面のアスペクト比
        float ScreenAspect = (float)Screen.width / (float)Screen.height;
        float scaleheight = ScreenAspect / ratio;
        Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
        if (1.0f > scaleheight)
        {													// 横幅基準
            rect.x = 0.0f;
            rect.width = 1.0f;
            rect.y = (1.0f - scaleheight) / 2.0f;
            rect.height = scaleheight;

            // The scale follows whichever side fills the screen.
            out_resScale = Screen.width / in_width;
        }
        else
        {
            scaleheight = 1 / scaleheight;
            rect.x = (1.0f - scaleheight) / 2.0f;
            rect.width = scaleheight;
            rect.y = 0.0f;
            rect.height = 1.0f;

            out_resScale = Screen.height / in_height;
        }

        return rect;
    }

}
