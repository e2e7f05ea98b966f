/*
 * Screen for entering a transfer password. Start shows an explanation dialog. Each input change
 * copies the typed text and shows either the decision button or the disabled button, depending on
 * length. OnDecision sends a MessageChangeDevicePrepareHK carrying inputId. On success it sets the
 * save-data and account-transfer flags, shows the returned ChangeDeviceId together with the
 * password, and closes the screen. An ACCESS_TOKEN_UNUSABLE failure shows an error dialog and
 * clears the field instead. Awake keeps the current Android back callback so that OnBack can
 * restore it.
 */
using DataBase;
using Network;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PasswordInput : MonoBehaviour {
    [SerializeField] private UIButton decisionButton;
    [SerializeField] private UIButton disabledButton;

    private string inputId = string.Empty;
    private System.Action bakcupCallback;
    private UIInput _input;
	// Use this for initialization
    void Awake() {
        // Captured before this screen changes anything, so that OnBack can put it back when the
        // back-key status is YearMenu_Char.
        this.bakcupCallback = Singleton<GameStateManager>.Instance.CallBackAndroidKey;
	}

    private void Start()
    {
        // Closing this dialog hides the decision button and shows the disabled one, so nothing can
        // be sent until CheckStatus accepts an input.
        SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHANGE_DEVICE_PREPARE_HK_EXPLAIN"), ()=> {
            SimpleDialogManager.Instance.Exit();
            decisionButton.gameObject.SetActive(false);
            disabledButton.gameObject.SetActive(true);
        });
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
        // The object initializer sets ChangeDevicePassword before Send runs, so the request
        // carries inputId as it is at the moment of the click.
        new MessageChangeDevicePrepareHK(
                result =>
                {
                    LoadingManager.Instance.DestroyObj();

                    // ID/PW連携されたフラグを保存(MISPフォームに移動)
                    SaveDataManager.Data.mispSaved = true;
                    // Save runs right after mispSaved is set and before the result dialog opens.
                    SaveDataManager.Instance.Save();
                    Singleton<GameStateManager>.Instance.RegisteredAccountTransfer = true;

                    // The format puts the returned ChangeDeviceId into the first placeholder and
                    // inputId into the second. Closing the dialog clears ChangeDeviceId on the
                    // result and calls OnBack, which destroys this screen.
                    SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, string.Format(TextResources.Change("CHANGE_DEVICE_PREPARE_HK_PW_OK"), (result as Network.MessageChangeDevicePrepareHK).ChangeDeviceId,inputId), () =>
                            {
                                SimpleDialogManager.Instance.Exit();
                                (result as Network.MessageChangeDevicePrepareHK).ChangeDeviceId = string.Empty;
                                OnBack();
                            });
                    return true;
                },
                ( message, error, status ) =>
                {
                    // This is the only status handled with its own dialog; every other status
                    // returns false and shows nothing from this screen.
                    if (status == StatusCode.ACCESS_TOKEN_UNUSABLE)
                    {
                        SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextResources.Change("CHANGE_DEVICE_PREPARE_HK_PW_NG"), () =>
                                {
                                    SimpleDialogManager.Instance.Exit();
                                    // _input is already set at this point, because the decision
                                    // button only appears after OnInputChange has stored a valid
                                    // value.
                                    _input.value = string.Empty;
                                    _input.defaultText = TextResources.Change("CHANGE_DEVICE_HK_INPUT_PW");
                                });
                        return true;
                    }
                    // サーバー上も含めキチンとしたエラーの補足はしないように！！　
                    // 無視すべきエラーが多すぎ問題＆ステータスごとで生じるメッセージがバラバラ作成されてない。
                    return false;
                }

			    ) { ChangeDevicePassword = inputId }.Send();
    }

    /// <summary>
    /// 戻るボタン
    /// </summary>
    public void OnBack()
    {
        // バックスペースだったら
        if (Singleton<GameStateManager>.Instance.isHK_BackKeyStatus == GameStateManager.HK_BackKeyStatus.Be)
        {
            // 処理を行わせない
            Singleton<GameStateManager>.Instance.isHK_BackKeyStatus = GameStateManager.HK_BackKeyStatus.Done;
        }

        // 番号引き継ぎに戻る時
        else if (Singleton<GameStateManager>.Instance.isHK_BackKeyStatus == GameStateManager.HK_BackKeyStatus.YearMenu_Char)
        {
            // Puts back bakcupCallback, the Android back handler captured in Awake.
            Singleton<GameStateManager>.Instance.CallBackAndroidKey = this.bakcupCallback;
        }

        // When the status is Be it changes to Done; when it is YearMenu_Char the saved callback is
        // restored; any other status changes nothing. The object is destroyed in every case.
        Destroy(this.gameObject);
    }

    public void CheckStatus()
    {
        // Accepts 12 to 16 characters inclusive: 11 disables the send, 12 and 16 enable it, and 17
        // disables it again.
        bool isSuccess = (!string.IsNullOrEmpty(inputId) && inputId.Length >= 12 && inputId.Length <= 16);
        decisionButton.gameObject.SetActive(isSuccess);
        disabledButton.gameObject.SetActive(!isSuccess);
    }

    /// <summary>
    /// The parameter _input hides the field of the same name, so the cache uses this._input. The
    /// cache is filled on the first call only.
    /// </summary>
    public void OnInputChange(UnityEngine.GameObject _input)
    {
        if (this._input == null)
        {
            this._input = _input.GetComponent<UIInput>();
        }
        // Reads the value, revalidates it, then writes the same text back into the label so the
        // label mirrors the value.
        inputId = _input.GetComponent<UIInput>().value;
        CheckStatus();
        _input.GetComponent<UIInput>().label.text = inputId;
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update() {
        // Escape acts as the back button, and fires on key release.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            OnBack();
        }
    }
}
