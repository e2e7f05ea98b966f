/*
 * Shows and hides the skip and all-skip buttons, keeping them hidden during the tutorial, and
 * forwards their clicks to the MatchScene given to Initial.
 */
using UnityEngine;

public class CutSceneMenuManager : MonoBehaviour
{
	[SerializeField] private GameObject mSkipObject;
	[SerializeField] private GameObject mAllSkipObject;

	//Status
	private MatchScene mMatchScene;

	public void Initial(MatchScene matchScene)
	{
		mMatchScene = matchScene;

		mSkipObject.SetActive(true);

		// Skip stays hidden only while the tutorial is unfinished and the quarter number is 0.
		if (!Singleton<GameStateManager>.Instance.IsFinishTutorial && Singleton<GameStateManager>.Instance.CurrentQuaterNumber == 0)
		{
			mSkipObject.SetActive(false);
		}
	}

	public void SetActiveAllSkipButton(bool active)
	{
		if (!Singleton<GameStateManager>.Instance.IsFinishTutorial)
		{
			mAllSkipObject.SetActive(false);
			return;
		}

		mAllSkipObject.SetActive(active);
	}

	public void SetActiveSkipButton(bool active)
	{
		mSkipObject.SetActive(active);
	}

	public void OnClickAllSkipButton()
	{
		// Clicks before Initial has stored a scene do nothing.
		if (mMatchScene != null)
		{
			mMatchScene.AllSkip();
		}
	}

	public void OnClickSkipButton()
	{
		if (mMatchScene != null)
		{
			mMatchScene.QuaterSkip();
		}
	}
}
