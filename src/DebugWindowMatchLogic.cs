using UnityEngine;

/// <summary>
/// 試合ロジックのデバッグ（本体はエディタ拡張にあるので、外から呼び出せるように）
/// </summary>
public class DebugWindowMatchLogic
{
	/// <summary>
	/// 初期化
	/// </summary>
	public static void Init()
	{
	}

	/// <summary>
	/// 表示する
	/// </summary>
	public static void Log(object message)
	{
	}

	/// <summary>
	/// クリアする
	/// </summary>
	public static void Clear()
	{
	}
}
