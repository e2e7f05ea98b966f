using UnityEngine;

namespace Util
{
	/// <summary>
	/// 経過時間計測用タイマー（実時間、秒）
	/// </summary>
	public class FTimer
	{
		private float mStartTime = 0f;

		/// <summary>
		/// 計測開始（呼ぶたびに0から測り直す）
		/// </summary>
		public void Start()
		{
			mStartTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Start からの経過秒数
		/// </summary>
		public float GetElapsedTime()
		{
			return Time.realtimeSinceStartup - mStartTime;
		}
	}
}
