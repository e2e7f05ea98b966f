// Stand-in for FB of the Facebook SDK for Unity. It reaches no Facebook service: Init readies the SDK at once
// and the app-activation event goes nowhere.
using System;

public static class FB
{
	public static bool IsInitialized { get; private set; }

	/// <summary>
	/// Readies the SDK, then calls onInitComplete.
	/// </summary>
	public static void Init(Action onInitComplete)
	{
		IsInitialized = true;
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	/// <summary>
	/// Would log the app's activation to Facebook's analytics; the stand-in has none to log to.
	/// </summary>
	public static void ActivateApp()
	{
	}
}
