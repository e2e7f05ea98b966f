using System;

/// <summary>
/// ○○前後イベント引数クラス
/// </summary>
public class BeforeAfterEventArgs<T> : EventArgs
{
	/// <summary>
	/// Keeps the values before and after a change; both are readonly once constructed.
	/// </summary>
	public readonly T From;		// 前
	public readonly T To;		// 後

	public BeforeAfterEventArgs(T from, T to)
	{
		From = from;
		To = to;
	}
}
