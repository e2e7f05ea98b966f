/*
 * On Start, gets Unity's current Android activity and passes it to a static start method on a Java
 * referrer class.
 */
using UnityEngine;

public class SeedSDK : MonoBehaviour {

	// Use this for initialization
	void Start () {
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
			 using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity"))
			{
				using(AndroidJavaClass jp = new AndroidJavaClass("com.appanalyzerseed.unity.ReferrerSenderUnity")){
			     jp.CallStatic("start", jo);
			    }
			}
		   }
	}
	
}
