// Stand-in for MetapsManager of the Metaps offer-wall (reward ad) plug-in. It reaches no ad service and draws
// nothing, so no offer wall opens.
using UnityEngine;

public class MetapsManager : MonoBehaviour
{
	private bool initialized;

	public void Initial()
	{
		initialized = true;
	}

	/// <summary>
	/// Would open the offer wall for the given transaction id.
	/// </summary>
	public void ShowOfferWall(string transactionId)
	{
		Debug.Log("MetapsManager: no offer wall in the stand-in (transaction " + transactionId + ")");
	}
}
