using UnityEngine;


/// <summary>
/// Serializable data holding a fixed screen size and the cameras it applies to.
/// </summary>
[System.Serializable]
public class CPoint
{
    /// <summary>
    /// 画面幅(固定値)
    /// </summary>
    public int width;
    /// <summary>
    /// 画面高さ(固定値)
    /// </summary>
    public int height;

    public Camera[] m_fixCamera = null;
};
