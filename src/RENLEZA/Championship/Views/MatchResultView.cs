/*
 * Match result screen: initialization waits one frame, and Back is always ignored.
 */
using UnityEngine;
using System.Collections;

namespace RENLEZA.Championship.Views
{
	/// <summary>試合結果画面の振る舞い</summary>
	public sealed class MatchResultView : AbstractView
	{

		/// <summary>内部初期化処理</summary>
		protected sealed override IEnumerator InternalInitialize()
		{
			yield return null;
		}
		
		/// <summary>戻るボタンが押された時</summary>
		/// <returns>戻る場合 true</returns>
		public override bool OnBack()
		{
			return false;
		}
	}
}
