// Stand-in for FoxPlugin of the F.O.X ad-measurement SDK for Unity. It reaches no measurement service:
// parameters gather for the next event, and each event takes them and goes nowhere.
using System.Collections.Generic;

public static class FoxPlugin
{
	private static readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

	/// <summary>
	/// Adds a parameter to the next event sent.
	/// </summary>
	public static void addParameter(string name, string value)
	{
		parameters[name] = value;
	}

	/// <summary>
	/// Would send a conversion (LTV point cvId) with the parameters added; they are used up.
	/// </summary>
	public static void sendLtv(int cvId)
	{
		parameters.Clear();
	}

	/// <summary>
	/// Would send a purchase event with the parameters added; they are used up.
	/// </summary>
	public static void sendEventPurchase(string eventName, string action, string label, string orderId, string sku, string itemName, double price, int quantity, string currency)
	{
		parameters.Clear();
	}
}
