// Stand-in for HockeyAppPlugin of the HockeyApp crash-report and feedback plug-in for Unity.
// There is no feedback service and nothing is drawn, so the feedback form does not open.
using UnityEngine;

public class HockeyAppPlugin : MonoBehaviour
{
	public void showFeedbackForm()
	{
		Debug.Log("HockeyAppPlugin: no feedback form in the stand-in");
	}
}
