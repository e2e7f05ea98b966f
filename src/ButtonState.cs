/*
 * Passes a stored id and name to whichever callbacks are set when the button is clicked, and
 * ignores clicks that arrive while those callbacks are still running. The static SetButtonState
 * overloads fill in the id, the name and one callback on the ButtonState component of a given
 * GameObject.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour
{
    public int mId;
    public string mName;

    [Header("---ボタンが押されている---")]
    [SerializeField]
    bool m_IsOnButton = false;

    public delegate void ButtonCallback(int _id, string _name);
    public ButtonCallback callback;
    public delegate void ButtonCallbackSimple(int _id);
    public ButtonCallbackSimple callbackSimple;


    /// <summary>
    /// ボタン押す
    /// </summary>
    public void OnClickButton()
    {
        // すでにボタンが押されていたら実行しない
        if (m_IsOnButton)
        {
            // m_IsOnButton is true only while the callbacks below run, so a click raised from
            // inside a callback returns here and does not run them again.
            return;
        }

        // 押した状態にする
        m_IsOnButton = true;


        if (callback != null)
        {
            callback(mId,mName);
        }

        if (callbackSimple != null)
        {
            callbackSimple(mId);
        }


        // コールバック同期
        m_IsOnButton = false;
    }

    /// <summary>
    /// The GameObject must carry a ButtonState component. Each overload sets only its own callback
    /// field and leaves the other one as it was.
    /// </summary>
    public static void SetButtonState(GameObject _obj, int _id, string _name, ButtonCallback _call)
    {
        var script = _obj.GetComponent<ButtonState>();
        script.mId = _id;
        script.mName = _name;
        script.callback = _call;
    }

    public static void SetButtonState(GameObject _obj, int _id, string _name, ButtonCallbackSimple _call)
    {
        var script = _obj.GetComponent<ButtonState>();
        script.mId = _id;
        script.mName = _name;
        script.callbackSimple = _call;
    }
}
