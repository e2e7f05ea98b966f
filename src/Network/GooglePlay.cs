namespace Network
{
	/// <summary>
	/// Google Play の設定。The store's licence public key is not part of this client's source, so
	/// the billing plug-in is initialised with none.
	/// </summary>
	public static class GooglePlay
	{
		public const string PublicKey = "";
	}
}
