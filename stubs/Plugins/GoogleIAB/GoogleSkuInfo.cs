// Stand-in for GoogleSkuInfo of the Google Play in-app billing plug-in (see GoogleIAB.cs).

/// <summary>
/// One product as the store lists it; price is the store's display text.
/// </summary>
public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
}
