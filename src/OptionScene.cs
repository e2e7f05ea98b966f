/*
 * Starts the option screen. Awake fades out at once and starts the game state. Once that is done,
 * it sets the menu's back action to return to the previous scene and slides the option panel in
 * from its reset position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// オプションシーン
/// </summary>
public class OptionScene : MonoBehaviour
{
    #region serialized data fields

    [SerializeField]
    private TweenPosition optionUI;     // オプション画面UI (スライドイン)

    [SerializeField]
    private OptionSetting optionSetting;    // オプションの各設定ボタン

    #endregion

    private void Awake()
    {
        Singleton<FadeManager>.Instance.FadeOut(0f, () => { });
        Singleton<GameStateManager>.Instance.StartGame(() =>
        {
            DebugManager.GetInstance();
            // The back action reads PrevScene when it runs, not when it is assigned.
            Singleton<GrandMenuManager>.Instance.BackCallback = () => Singleton<GameStateManager>.Instance.GotoScene(Singleton<GameStateManager>.Instance.PrevScene);
            StartCoroutine(ResetPosition());
        });
    }

    private IEnumerator ResetPosition()
    {
        // Each yield waits one frame; the fade-in and the forward tween start only after the panel
        // has been put back at its start position.
        yield return 0;

        optionUI.transform.position = optionUI.from;

        optionUI.ResetToBeginning();

        yield return 0;

        Singleton<FadeManager>.Instance.FadeIn(0.5f, () => optionUI.PlayForward());
    }
}
