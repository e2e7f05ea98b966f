/*
 * Slides the navigation bar and the mission list in or out through their tween components. Show
 * snaps each object to its tween start, resets it and plays it forward, and the navi also fades
 * in. Hide plays the same tweens in reverse.
 */
using UnityEngine;

public class MissionListLayout : MonoBehaviour
{
	#region Fields

	// ナビ
	[SerializeField]
	private GameObject navi;

	// ミッションリスト
	[SerializeField]
	private GameObject missionList;

	#endregion

	#region Methods

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//表示
	public void Show()
	{
		TweenPosition naviTweenPosition = navi.GetComponent<TweenPosition>();
		TweenAlpha naviTweenAlpha = navi.GetComponent<TweenAlpha>();

		navi.transform.position = naviTweenPosition.from;

		naviTweenPosition.ResetToBeginning();
		naviTweenAlpha.ResetToBeginning();

		naviTweenPosition.PlayForward();
		naviTweenAlpha.PlayForward();

		TweenPosition missionListTweenPosition = missionList.GetComponent<TweenPosition>();

		missionList.transform.position = missionListTweenPosition.from;

		missionListTweenPosition.ResetToBeginning();

		missionListTweenPosition.PlayForward();
	}

	//非表示
	public void Hide()
	{
		TweenPosition naviTweenPosition = navi.GetComponent<TweenPosition>();
		TweenAlpha naviTweenAlpha = navi.GetComponent<TweenAlpha>();

		// Hide does no reset, so the tweens run back toward their start from wherever they
		// currently are.
		naviTweenPosition.PlayReverse();
		naviTweenAlpha.PlayReverse();

		TweenPosition missionListTweenPosition = missionList.GetComponent<TweenPosition>();

		missionListTweenPosition.PlayReverse();
	}

	#endregion
}
