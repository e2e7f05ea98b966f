/// <summary>
/// Values used with the operation data (what the operators give out).
/// </summary>
public static class OperationDataUtil
{
	/// <summary>
	/// 受け取り期限の種類 (expires of a grant); 0 is no limit.
	/// </summary>
	public enum ExpireType
	{
		Limited24Hours = 1,	// 24時間
	}
}
