// Stand-in for the Google Play in-app billing plug-in (GoogleIAB, GoogleIABManager, GooglePurchase, GoogleSkuInfo, Prime31.Utils).
// The stand-in store answers unpaid: it lists every product the game asks about, with no price text, and no purchase goes through, unless a test's own call sets TestPaid.
using System;
using System.Collections.Generic;

/// <summary>
/// Calls into the billing service. Each answer comes back through the GoogleIABManager events.
/// </summary>
public static class GoogleIAB
{
	/// <summary>
	/// Stand-in only, for a test's own call: true lets purchases be paid. False unless a test sets it,
	/// so every purchase fails.
	/// </summary>
	public static bool TestPaid;

	/// <summary>
	/// Purchases made and not yet consumed.
	/// </summary>
	private static readonly List<GooglePurchase> owned = new List<GooglePurchase>();

	/// <summary>
	/// The stand-in store gives no signatures, so the key that would check them is not kept.
	/// </summary>
	public static void init(string publicKey)
	{
		GoogleIABManager.RaiseBillingSupported();
	}

	public static void unbindService()
	{
		// The stand-in holds no connection to a service, so there is nothing to release.
	}

	/// <summary>
	/// Answers with the unconsumed purchases of the given products and every product asked about.
	/// </summary>
	public static void queryInventory(string[] skus)
	{
		List<GooglePurchase> purchases = owned.FindAll(p => Array.IndexOf(skus, p.productId) >= 0);
		List<GoogleSkuInfo> products = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			// The stand-in store keeps no prices, so it gives no price text.
			products.Add(new GoogleSkuInfo { productId = sku, price = string.Empty });
		}
		GoogleIABManager.RaiseQueryInventorySucceeded(purchases, products);
	}

	public static void purchaseProduct(string sku, string developerPayload)
	{
		if (owned.Exists(p => p.productId == sku))
		{
			GoogleIABManager.RaisePurchaseFailed("Unable to buy item: " + sku + " is owned and not consumed", 7);
			return;
		}
		if (TestPaid == false)
		{
			GoogleIABManager.RaisePurchaseFailed("Purchase not paid: " + sku, 6);
			return;
		}

		GooglePurchase purchase = new GooglePurchase();
		purchase.orderId = Guid.NewGuid().ToString();
		purchase.packageName = string.Empty;
		purchase.productId = sku;
		purchase.purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		purchase.purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
		purchase.purchaseToken = Guid.NewGuid().ToString("N");
		purchase.developerPayload = developerPayload;
		// The stand-in store holds no signing key, so a purchase carries no signature.
		purchase.signature = string.Empty;
		owned.Add(purchase);
		GoogleIABManager.RaisePurchaseSucceeded(purchase);
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			GoogleIABManager.RaiseConsumePurchaseFailed("Item not owned: " + sku);
			return;
		}
		owned.Remove(purchase);
		GoogleIABManager.RaiseConsumePurchaseSucceeded(purchase);
	}
}
