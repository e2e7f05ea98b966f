/*
 * Competition top screen. Initialization activates SceneState, waits for its play-off setup, shows
 * the marquee, fades in and finishes. Back goes to SceneState first. Otherwise it returns to
 * competition selection, unless that screen was skipped.
 */
using UnityEngine;
using System.Collections;

namespace RENLEZA.Championship.Views
{
	/// <summary>大会トップ画面の振る舞い</summary>
	public sealed class CompetitionTop : AbstractView
	{
		/// <summary>内部初期化処理</summary>
		protected override IEnumerator InternalInitialize()
		{
			SceneState.gameObject.SetActive(true);
			yield return StartCoroutine(SceneState.InitPlayOffScene());
			Scene.MarqueeVisible = true;
			
			float	fadeDuration	= 0.5f;
			if(FadeInIfBlackOut(fadeDuration)) {
				yield return new WaitForSeconds(fadeDuration);
			}

			FinishInitialize();
		}

		/// <summary>戻るボタンが押された時</summary>
		/// <returns>戻る場合 true</returns>
		public override bool OnBack()
		{
			if(SceneState.OnBack()){	return true;	}
			
			// 大会が一つしかない場合は、大会選択をスキップした
			if(!Scene.IsShowCompetitionList){
				// 最初の画面なので反応しない
				Debug.Log("<color=gray>大会がひとつしかないので、大会選択をスキップ</color>");
				return false;
			}
			CompetitionSelectView	view	= Scene.GetComponentInChildren<CompetitionSelectView>();
			// The flag is set on the selection view before the switch back to it.
			if(view != null)	view.GetListOnInitialize = true;
			Scene.ChangeView(ViewType.CompetitionSelect);
			return true;
		}
	}
}
