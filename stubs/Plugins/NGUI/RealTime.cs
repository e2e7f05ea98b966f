// Plain stand-in for NGUI's RealTime: time that runs on while the game's time scale is changed or 0.
using UnityEngine;

public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
