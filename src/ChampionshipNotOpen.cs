/*
 * Panel shown when no championship is open; PopUp activates it. Touching the screen and going back
 * both fade out over half a second, then hide the panel and load the top scene.
 */
using UnityEngine;
using Network;
using DataBase;

public class ChampionshipNotOpen : MonoBehaviour
{
	[Header("タイトル")]
	public UILabel m_Title;
	[Header("大会未定見出し")]
	public UILabel m_MainName;
	[Header("メッセージ")]
	public UILabel m_Message;
	[Header("ナビキャラ")]
	public UISprite m_Navi;

	public bool IsOpened
	{
		get { return gameObject.activeSelf; }
	}

	public void PopUp()
	{
		gameObject.SetActive(true);
	}

	private void PopDown()
	{
		gameObject.SetActive(false);
	}

	public void OnTuchScreen()
	{
		Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
		{
			// Hiding waits for the fade callback, so the panel stays visible until the fade
			// finishes.
			PopDown();
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, true);
		}, false, true);
	}

	public void Back()
	{
		Singleton<FadeManager>.Instance.FadeOut(0.5f, () =>
		{
			PopDown();
			Singleton<GameStateManager>.Instance.GotoScene(GameScene.Top, true);
		}, false, true);
	}
}
