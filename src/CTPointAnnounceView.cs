/*
 * Shows a popup with two point values formatted with thousands separators (1234567 becomes
 * "1,234,567") in two labels, then activates the object.
 */
using UnityEngine;

public class CTPointAnnounceView : MonoBehaviour {

	[SerializeField]
	private UILabel IapPoint;

	[SerializeField]
	private UILabel AddIapPoint;

	public void Initial(int iap, int addiap)
	{
		string pointStr = string.Format ("{0:#,0}", iap);
		string addStr = string.Format ("{0:#,0}", addiap);
		IapPoint.text = pointStr;
		AddIapPoint.text = addStr;

		SetActiveWindow (true);
	}



	public void SetActiveWindow(bool active)
	{
		this.gameObject.SetActive (active);
	}


}
