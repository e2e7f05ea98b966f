using UnityEngine;

namespace Util
{
	/// <summary>
	/// リープ(補間処理)のクラス
	/// </summary>
	public class Lerp
	{
		// 変化率は0(開始時)～1(終了時)で変化する。
		// pSを起点に、pEの値の点まで直線で動く。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float Linear (float r, float pS, float pE) {
			pE = pE - pS;
			return pE * r + pS;
		}
		// pSを起点に、pEの値の点まで動く。
		// 動きは、徐々に速くなる。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseInQuad (float r, float pS, float pE) {
			pE = pE - pS;
			return pE * r * r + pS;
		}
		// pSを起点に、pEの値の点まで動く。
		// 動きは、徐々に減速する。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseOutQuad (float r, float pS, float pE) {
			pE = pE - pS;
			return -pE * r * (r - 2) + pS;
		}
		// pSを起点に、pEの値の点まで動く。
		// 動きは、始めは徐々に速く、終わりは徐々に減速する。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseInOutQuad (float r, float pS, float pE) {
			// Scaling r by 2 splits the curve at its midpoint, each half covering half the
			// distance; e.g. r = 0.5 returns the exact midpoint.
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return pE * 0.5f * r * r + pS;
			}
			r--;
			return -pE * 0.5f * (r * (r - 2) - 1) + pS;
		}
		// pSを起点に、pEの値の点まで動く。
		// 動きは、徐々に速くなる。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseInCubic (float r, float pS, float pE) {
			pE -= pS;
			return pE * r * r * r + pS;
		}
		// pSを起点に、pEの値の点まで動く。
		// 動きは、徐々に減速する。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseOutCubic (float r, float pS, float pE) {
			// Shifting r to the range -1 to 0 mirrors the ease-in curve so it slows near the end.
			r--;
			pE -= pS;
			return pE * (r * r * r + 1) + pS;
		}
		// pSを起点に、pEの値の点まで、動く。
		// 動きは、徐々に速くなる。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseInQnt (float r, float pS, float pE) {
			pE -= pS;
			return pE * r * r * r * r * r + pS;
		}
		// pSを起点に、pEの値の点まで、動く。
		// 動きは、徐々に減速する。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseOutQnt (float r, float pS, float pE) {
			r--;
			pE -= pS;
			return pE * (r * r * r * r * r + 1) + pS;
		}
		// pSを起点に、pEの値の点まで、動く。
		// 動きは、始めは徐々に速く、終わりは徐々に減速する。
		// <param name="r"> 変化率 </param>
		// <param name="pS"> 起点 </param>
		// <param name="pE"> 終点 </param>
		public static float EaseInOutCubic (float r, float pS, float pE) {
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return pE * 0.5f * r * r * r + pS;
			}
			r -= 2;
			return pE * 0.5f * (r * r * r + 2) + pS;
		}
		// 移動量の算出は、
		// 始点から最初は緩やかに移動し、
		// 終点で急激に移動する。
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInExpo (float r, float pS, float pE) {
			pE -= pS;
			// Starts at 2^-10 rather than 0, so r = 0 returns about pS + 0.001 of the distance,
			// not exactly pS.
			return pE * Mathf.Pow(2, 10 * (r - 1)) + pS;
		}
		// 移動量の算出は、
		// 始点から最初は急激に移動し、
		// 終点で緩やかに移動する。
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseOutExpo (float r, float pS, float pE) {
			pE -= pS;
			// Likewise r = 1 stops about 0.001 of the distance short of pE.
			return pE * (-Mathf.Pow(2, -10 * r) + 1) + pS;
		}
		// 移動量の算出は、
		// 始点と終点で緩やかに移動し、
		// 中間点で加速
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInOutExpo (float r, float pS, float pE) {
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return pE * 0.5f * Mathf.Pow(2, 10 * (r - 1)) + pS;
			}
			r--;
			return pE * 0.5f * (-Mathf.Pow(2, -10 * r) + 2) + pS;
		}
		// 変化率の算出を、
		// 緩やかになるまでを指示して、残りは一直線になるようにする。
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInQuart (float r, float pS, float pE) {
			pE -= pS;
			return pE * r * r * r * r + pS;
		}
		// 変化率の算出を、
		// 緩やかになるまでを指示して、残りは一直線になるようにする。
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseOutQuart (float r, float pS, float pE) {
			r--;
			pE -= pS;
			return -pE * (r * r * r * r - 1) + pS;
		}
		// 変化率の算出を、
		// 緩やかになるまでを指示して、残りは一直線になるようにする。
		// 直線区間以外は加速
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInOutQuart (float r, float pS, float pE) {
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return pE * 0.5f * r * r * r * r + pS;
			}
			r -= 2;
			return -pE * 0.5f * (r * r * r * r - 2) + pS;
		}
		// 円運動のような形で動く。
		// 徐々に減速・徐々に加速する点が違い
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInCirc (float r, float pS, float pE) {
			pE -= pS;
			// The square root needs r within 0 to 1; outside that range it returns NaN.
			return -pE * (Mathf.Sqrt(1 - r * r) - 1) + pS;
		}
		// 円運動のような形で動く。
		// 徐々に減速・徐々に加速する点が違い
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseOutCirc (float r, float pS, float pE) {
			r--;
			pE -= pS;
			return pE * Mathf.Sqrt(1 - r * r) + pS;
		}
		// 円運動のような形で動く。
		// 徐々に減速・徐々に加速する点が違い
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInOutCirc (float r, float pS, float pE) {
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return -pE * 0.5f * (Mathf.Sqrt(1 - r * r) - 1) + pS;
			}
			r -= 2;
			return pE * 0.5f * (Mathf.Sqrt(1 - r * r) + 1) + pS;
		}
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseInSin (float r, float pS, float pE) {
			pE -= pS;
			return -pE * Mathf.Cos(r * (Mathf.PI / 2)) + pE + pS;
		}
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float EaseOutSin (float r, float pS, float pE) {
			pE -= pS;
			return pE * Mathf.Sin(r * (Mathf.PI / 2)) + pS;
		}
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float Bounce (float r, float pS, float pE) {
			pE -= pS;
			// Four parabolic segments split at 1/2.75, 2/2.75 and 2.5/2.75; each later segment
			// starts higher, e.g. 0.75 then 0.9375 then 0.984375, giving smaller bounces.
			if (r < 1f / 2.75f) {
				return pE * (7.5625f * r * r) + pS;
			} else if (r < 2f / 2.75f) {
				r -= 1.5f / 2.75f;
				return pE * (7.5625f * r * r + .75f) + pS;
			} else if (r < 2.5f / 2.75) {
				r -= 2.25f / 2.75f;
				return pE * (7.5625f * r * r + .9375f) + pS;
			} else {
				r -= 2.625f / 2.75f;
				return pE * (7.5625f * r * r + .984375f) + pS;
			}
		}
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static float BallBound (float r, float pS, float pE) {
			// rate is the share of r spent falling from pS to 0.16 before rising to pE; e.g. pS 1
			// and pE 3 give a rate of 0.25. pS + pE must not be 0.
			float rate = (pS / (pS + pE));
			if(r <= rate) {
				pE = 0.16f;
				pE -= pS;
				// fがmaxの場合、1になるように調整する
				r *= (1f / rate);
			} else {
				pS = 0.16f;
				pE -= pS;
				// fがmaxの場合、1になるように調整する
				r = (r - rate) / (1 - rate);
			}
			return pE * r + pS;
		}
		//ベジュ曲線 quad

		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		// <params name="pP">中間地点</params>
		public static Vector3 BezierCurveQuad (float r, Vector3 pS, Vector3 pE, Vector3 pP) {
			float r2 = (1 - r) * (1 - r);
			// Quadratic Bezier: the curve starts at pS and ends at pE and is pulled toward pP
			// without passing through it.
			return (r2 * pS) + (2 * r * (1 - r) * pP) + (r * r * pE);
		}

		// <summary>ベクトル値 用線形補間
		// </summary>
		// 変化率は0(開始時)～1(終了時)で変化する。
		// pSを起点に、pEの値の点まで直線で動く。
		// <params name="r"> 変化率 </param>
		// <params name="pS"> 起点 </param>
		// <params name="pE"> 終点 </param>
		public static Vector3 Linear (float r, Vector3 pS, Vector3 pE) {
			pE = pE - pS;
			return pE * r + pS;
		}
		/// <summary>
		/// Clamps only above 1; values of r below 0 still extrapolate behind pS.
		/// </summary>
		public static Vector3 LinearMaxRatioOne (float r, Vector3 pS, Vector3 pE) {
			pE = pE - pS;
			if (r >= 1f) {
				r = 1f;
			}
			return pE * r + pS;

		}/// <summary>ベクトル値 用 End2Start2系 イージング
		/// </summary>
		// 変化率の算出を、
		// 緩やかになるまでを指示して、残りは一直線になるようにする。
		// <params name="r">変化率</params>
		// <params name="pS">始点</params>
		// <params name="pE">終点</params>
		public static Vector3 EaseInOutQuart (float r, Vector3 pS, Vector3 pE) {
			r *= 2;
			pE -= pS;
			if (r < 1) {
				return pE * 0.5f * r * r * r * r + pS;
			}
			r -= 2;
			return -pE * 0.5f * (r * r * r * r - 2) + pS;
		}
	}
}
