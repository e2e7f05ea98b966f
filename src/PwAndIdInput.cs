/*
 * Screen for entering a transfer ID and password and sending them as a MessageChangeDeviceHK. Each
 * input change stores its text and revalidates that field into validId or validPw. SetValid then
 * shows the decision button only when both flags are true. On success the returned UserId is saved
 * through NetworkManager, and closing the dialog loads TopScene. The three ID/password failure
 * statuses share one error dialog that clears both fields, and other statuses return false. Awake
 * keeps the current Android back callback, which OnBack restores before destroying the object.
 */
using DataBase;
using Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PwAndIdInput : MonoBehaviour
{
    [SerializeField] private UIButton decisionButton;
    [SerializeField] private UIButton disabledButton;

    private bool validPw;
    private bool validId;
    /// <summary>
    /// The password length range is inclusive at both ends; the ID must be exactly TRANSFER_ID_SIZE
    /// characters long.
    /// </summary>
    private const int TRANSFER_PW_MINSIZE = 12;
    private const int TRANSFER_PW_MAXSIZE = 16;



    private string inputPw = string.Empty;
    private string inputId = string.Empty;
    private System.Action bakcupCallback;
    private UIInput _input_pw;
    private UIInput _input_id;
    private const int TRANSFER_ID_SIZE = 10;

    // Use this for initialization
    void Awake()
    {
        this.bakcupCallback = Singleton<GameStateManager>.Instance.CallBackAndroidKey;
        // Starts with the decision button hidden, because validPw and validId both start false.
        decisionButton.gameObject.SetActive(false);
        disabledButton.gameObject.SetActive(true);
    }

    // またガクガクするのでシーンロードして回避
    private IEnumerator OnReposition()
    {
        yield return new WaitForFixedUpdate();

        LoadingManager.Instance.DestroyForceObj();
    }

    /// <summary>
    /// 決定ボタン
    /// </summary>
    public void OnDecision()
    {
        Debug.Log("<color=magenta> OK Button is pushed </color>");
        // The object initializer copies both inputs at the moment of sending.
        new MessageChangeDeviceHK(
            result =>
            {
                // ローカルへのユーザーIDの保存
                LoadingManager.Instance.DestroyObj();
                // The UserId is saved before the success dialog appears, so it is stored even if
                // the dialog is never closed.
                NetworkManager.Instance.SaveUserId((result as MessageChangeDeviceHK).UserId);

                SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHANGE_DEVICE_HK_SUCCESS"), () =>
                {
                    SimpleDialogManager.Instance.Exit();
                    // ログインシーン使用時は影響なし、通常時には初期ページに戻す
                    Singleton<GameStateManager>.Instance.LoadLevelAndEffect("TopScene");
                });
                return true;
            },
                (message, error, status) =>
                {
                    var text = string.Empty;

                    bool isEraseId = false;
                    bool isErasePw = false;
                    switch (status)
                    {
                        // 番号を引き継ぐ
                        case StatusCode.CHANGE_DEVICE_HK_ID_AND_PW_NG:
                        // All three statuses share one message and clear both fields, so the user
                        // re-enters both the ID and the password even when only one was rejected.
                        case StatusCode.CHANGE_DEVICE_HK_ID_NG:
                        case StatusCode.CHANGE_DEVICE_HK_PW_NG:
                            text = TextResources.Change("CHANGE_DEVICE_HK_ID_AND_PW_NG");
                            isErasePw = true;
                            isEraseId = true;
                            break;
                        default:
                            // Any other status returns false without opening a dialog from this
                            // screen.
                            return false;
                    }
                    SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, text, () =>
                    {
                        SimpleDialogManager.Instance.Exit();
                        if (isEraseId)
                        {
                            // Both cached UIInputs are set by this point, because the decision
                            // button only shows after both change handlers have validated their
                            // fields.
                            _input_id.value = string.Empty;
                            _input_id.defaultText = TextResources.Change("CHANGE_DEVICE_HK_INPUT_ID");
                        }
                        if (isErasePw)
                        {
                            _input_pw.value = string.Empty;
                            _input_pw.defaultText = TextResources.Change("CHANGE_DEVICE_HK_INPUT_PW");
                        }
                    });

                    // サーバー上も含めキチンとしたエラーの補足はしないように！！　
                    // 無視すべきエラーが多すぎ問題＆ステータスごとで生じるメッセージがバラバラ作成されてない。
                    return true;
                }) { ChangeDeviceId = inputId, ChangeDevicePassword = inputPw }.Send();
    }

    // 通常のシーンへ戻る処理  

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void OnBack()
    {
        // ログインのシーンを使用していた場合のため　通常に戻す
        Singleton<GameStateManager>.Instance.CallBackAndroidKey = this.bakcupCallback;

        // The back callback is restored on every back press, with no check of the back-key status.
        Destroy(this.gameObject);
    }

    public void CheckStatusPw()
    {
        // For example, 11 characters fail, 12 to 16 pass, and 17 fail.
        validPw = (!string.IsNullOrEmpty(inputPw) && inputPw.Length >= TRANSFER_PW_MINSIZE && inputPw.Length <= TRANSFER_PW_MAXSIZE);
        SetValid();
    }

    public void CheckStatusId()
    {
        // For example, a 10-character ID passes, while 9 or 11 characters fail.
        validId = (!string.IsNullOrEmpty(inputId) && inputId.Length == TRANSFER_ID_SIZE);
        SetValid();
    }

    private void SetValid()
    {
        // Each check updates only its own flag, so the buttons always reflect the latest result
        // for both fields together.
        bool isSuccess = validPw && validId;
        decisionButton.gameObject.SetActive(isSuccess);
        disabledButton.gameObject.SetActive(!isSuccess);
    }


    /// <summary>
    /// Caches the UIInput on the first call only; later calls reuse that cache even if a different
    /// GameObject is passed in. OnInputIdChange follows the same pattern for the ID field.
    /// </summary>
    public void OnInputPwChange(UnityEngine.GameObject _input)
    {
        if (_input_pw == null)
        {
            _input_pw = _input.GetComponent<UIInput>();
        }
        inputPw = _input.GetComponent<UIInput>().value;
        CheckStatusPw();
        var s = inputPw;
        _input.GetComponent<UIInput>().label.text = s;
    }
    public void OnInputIdChange(UnityEngine.GameObject _input)
    {
        if (_input_id == null)
        {
            _input_id = _input.GetComponent<UIInput>();
        }
        inputId = _input.GetComponent<UIInput>().value;
        CheckStatusId();
        var s = inputId;
        _input.GetComponent<UIInput>().label.text = s;
    }
    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        // Escape acts as the back button, and fires on key release.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBack();
        }
    }
}
