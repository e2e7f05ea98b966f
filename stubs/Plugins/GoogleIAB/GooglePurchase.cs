// Stand-in for GooglePurchase of the Google Play in-app billing plug-in (see GoogleIAB.cs).

/// <summary>
/// One purchase as the billing service reports it.
/// </summary>
public class GooglePurchase
{
	public enum GooglePurchaseState
	{
		Purchased,
		Canceled,
		Refunded,
	}

	public string orderId { get; set; }
	public string packageName { get; set; }
	public string productId { get; set; }
	/// <summary>Milliseconds since 1970-01-01 UTC.</summary>
	public long purchaseTime { get; set; }
	public GooglePurchaseState purchaseState { get; set; }
	public string purchaseToken { get; set; }
	public string developerPayload { get; set; }
	public string signature { get; set; }
}
