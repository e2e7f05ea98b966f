using System;

/// <summary>
/// ゲーム用のログ出力
/// Stands before UnityEngine.Debug for the whole game. SetUp leaves the output on only in a debug
/// build; BreakOrThrow pauses a debug build and throws in a release build.
/// </summary>
public static class Debug
{
	private static bool enabled = true;

	public static bool isDebugBuild
	{
		get { return UnityEngine.Debug.isDebugBuild; }
	}

	public static void SetUp()
	{
		enabled = UnityEngine.Debug.isDebugBuild;
	}

	public static void Log( object message )
	{
		if (enabled) UnityEngine.Debug.Log(message);
	}

	public static void Log( object message, UnityEngine.Object context )
	{
		if (enabled) UnityEngine.Debug.Log(message, context);
	}

	public static void LogWarning( object message )
	{
		if (enabled) UnityEngine.Debug.LogWarning(message);
	}

	public static void LogWarning( object message, UnityEngine.Object context )
	{
		if (enabled) UnityEngine.Debug.LogWarning(message, context);
	}

	public static void LogError( object message )
	{
		if (enabled) UnityEngine.Debug.LogError(message);
	}

	public static void LogError( object message, UnityEngine.Object context )
	{
		if (enabled) UnityEngine.Debug.LogError(message, context);
	}

	public static void BreakOrThrow( string message )
	{
		UnityEngine.Debug.LogError(message);
		if (UnityEngine.Debug.isDebugBuild)
		{
			UnityEngine.Debug.Break();
		}
		else
		{
			throw new Exception(message);
		}
	}
}
