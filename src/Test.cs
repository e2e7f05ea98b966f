/*
 * Test harness that waits a second, fades in when a FadeManager exists, then starts the game with
 * a callback that initializes and begins the assigned Flow.
 */
using UnityEngine;
using RENLEZA.Championship.FinalResult;

public class Test :
	MonoBehaviour
{
	[SerializeField] private Flow m_flow;

	private System.Collections.IEnumerator Start()
	{
		yield return new WaitForSeconds(1.0f);

		if (Singleton<FadeManager>.IsExists) {
			Singleton<FadeManager>.Instance.FadeIn(0.5f, null, false, true);
		}

		GameStateManager.Instance.StartGame(this.BeginFlow, false, false);
	}

	private void BeginFlow()
	{
		m_flow.Initialize();
		m_flow.BeginFlow();
	}
}
