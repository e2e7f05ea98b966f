/*
 * Competition selection screen built on AbstractView. Awake hides the list and records the panel
 * width. InternalInitialize waits for Awake to finish, asks the scene for the competition list and
 * waits for the request. It then shows a popup when the list is empty, or jumps straight to the
 * only competition, or fills the pooled list, fades in and shows it. The m_freeze flag blocks
 * SelectCompetition while initializing or uninitializing. SelectCompetition restarts one coroutine
 * that selects the competition, fetches its detail, checks the rules and switches to
 * CompetitionTop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RENLEZA.Championship;
using RENLEZA.Championship.Competitions;


namespace RENLEZA.Championship.Views
{
	/// <summary>出場大会選択画面の振る舞い</summary>
	/// <remarks>
	/// 大会一覧を取得して表示し、選択を反映する。
	/// </remarks>
	public sealed class CompetitionSelectView : AbstractView
	{


		private TweenPosition	m_tweenPosition;
		private float			m_panelWidth;
		[SerializeField]
		private	GameObject	m_listObject;
		[SerializeField]
		private CListPoolCreator mListPool;
		private bool m_freeze = false;
		private bool m_finishAwake = false;
		[SerializeField]
		private bool m_getListOnInitialize = false;
		private bool m_tweenOnAppear = true;
		public bool GetListOnInitialize
		{
			get { return this.m_getListOnInitialize; }
			set { this.m_getListOnInitialize = value; }
		}

		private IEnumerator		m_selectCompetitionRoutine = null;


		/// <summary>Awake</summary>
		protected sealed override void Awake()
		{
			base.Awake();
			// トーナメントリストは初期化が個体差あるので非表示に
			this.m_listObject.SetActive(false);
			// The first appearance does not slide. The flag becomes true only after a full list
			// initialization, and later exits and entries slide.
			this.m_tweenOnAppear = false;
			
			this.m_tweenPosition = this.GetComponent<TweenPosition>();
			m_panelWidth = Panel.GetViewSize().x;
			this.mListPool.ScrollView.SetDragAmount (0, 0, true);
			if(this.m_tweenOnAppear){
				this.SetTweenPosition(Vector3.zero, Vector3.right * m_panelWidth);
			}
			this.m_finishAwake = true;
		}


		/// <summary>内部初期化処理</summary>
		protected sealed override IEnumerator InternalInitialize()
		{
			this.m_freeze = true;
			// Initialization can begin before Awake has completed.
			while(!this.m_finishAwake){
				yield return null;
			}
			if(this.m_tweenOnAppear){
				// The slide starts at the previous end point. After an exit that is the left
				// offset, so with a width of 720 the panel slides from (-720,0,0) to the origin.
				this.SetTweenPosition(this.m_tweenPosition.to, Vector3.zero);
			}

			// 大会一覧の取得
			Scene.MarqueeVisible = false;

			Scene.CommunicateToGetList(Scene.CallbackGetListSucceeded);
			while(Scene.IsCommunicating)	{ yield return null; }
			// CompetitionTop.OnBack sets this to true before returning to this screen.
			this.GetListOnInitialize = false;

			float	fadeDuration	= 0.5f;
			// With no competitions open, the method shows the popup, fades in and returns without
			// FinishInitialize.
			if( Scene.Competitions.Length <= 0 ) {
				Scene.ShowNotOpenPopup();

				if(FadeInIfBlackOut(fadeDuration)) {
					yield return new WaitForSeconds(fadeDuration);
				}
				yield break;
			}

			// 大会選択をスキップ
			if(!Scene.IsShowCompetitionList){
				Debug.Log("<color=gray>大会がひとつしかないので、大会選択をスキップ</color>");
				FinishInitialize();
				CompetitionInfo competition = Scene.Competitions[0];
				// The internal coroutine is called directly because m_freeze is still true and
				// would block SelectCompetition.
				yield return this.StartCoroutine(SelectCompetition_Internal(competition.OpenNumber));
				yield break;
			}

			this.m_listObject.SetActive(true);

			//リストデータをセット
			mListPool.initTableView( new ArrayList(Scene.Competitions), null, 0 );

			while( !mListPool.IsFinishedRefresh )
			{
				yield return null;
			}

			if(FadeInIfBlackOut(fadeDuration)) {
				yield return new WaitForSeconds(fadeDuration);
			}

			// 大会リストのUIを表示
			this.m_listObject.SetActive(true);
			if(this.m_tweenOnAppear){
				RunTweenPosition();
				while(!this.m_tweenPosition.enabled){
					yield return null;
				}
			}
			this.m_tweenOnAppear = true;

			FinishInitialize();
			this.m_freeze = false;
		}

		/// <summary>内部終了処理</summary>
		protected sealed override IEnumerator InternalUninitialize()
		{
			this.m_freeze = true;
			if(this.m_tweenOnAppear){
				// On exit the panel slides left by the panel width. The loop waits until the tween
				// component is disabled again before the list is hidden.
				this.SetTweenPosition(Vector3.zero, Vector3.left * m_panelWidth);
				RunTweenPosition();
				while(this.m_tweenPosition.enabled){
					yield return null;
				}
			}
			this.m_listObject.SetActive(false);
			
			FinishUninitialize();
			this.m_freeze = false;
		}

		/// <summary>戻るボタンが押された時</summary>
		/// <returns>戻る場合 true</returns>
		public override bool OnBack()
		{
			// 最初の画面なので反応しない
			return false;
		}

		/// <summary>出場大会選択</summary>
		public void SelectCompetition(int openNumber)
		{
			if(m_freeze){	return;	}
			// Only one selection coroutine runs at a time, and a newer call replaces an older one.
			if(m_selectCompetitionRoutine != null)	StopCoroutine(m_selectCompetitionRoutine);
			m_selectCompetitionRoutine = SelectCompetition_Internal(openNumber);
			StartCoroutine(m_selectCompetitionRoutine);
		}

		/// <summary>出場大会選択(内部処理)</summary>
		private IEnumerator SelectCompetition_Internal(int openNumber)
		{
			// 大会の選択
			if( !Scene.SelectCompetition(openNumber)) {
				// Each exit path clears the stored routine, so the next call has nothing to stop.
				m_selectCompetitionRoutine = null;
				yield break;
			}

			// 大会詳細の取得

			CompetitionInfo competition = Scene.GetCompetition(openNumber);

			Scene.CommunicateToGetDetail(openNumber);
			while(Scene.IsCommunicating) { yield return null; }

			// 大会ルールに従っていない
			if( !Scene.IsFollowingInRules(competition) )
			{
				m_selectCompetitionRoutine = null;
				yield break;
			}
			
			// The detail was already fetched above, so the top view is told not to fetch it again.
			ChampionshipScene.GetDetailOnTopView = false;
			Scene.ChangeView(ViewType.CompetitionTop);
			m_selectCompetitionRoutine = null;
		}

		/// <summary>tweenを初期化してセット</summary>
		private void SetTweenPosition(Vector3 from, Vector3 to)
		{
			if(this.m_tweenPosition == null){return;}
			this.m_tweenPosition.enabled = false;
			this.m_tweenPosition.ResetToBeginning();
			this.m_tweenPosition.from = from;
			this.m_tweenPosition.to = to;
			// Snapping the position to the start point means the slide begins there once
			// RunTweenPosition enables the tween.
			this.m_tweenPosition.gameObject.transform.localPosition = from;
		}

		private void RunTweenPosition()
		{
			if(this.m_tweenPosition == null){return;}
			this.m_tweenPosition.enabled = true;
		}
	}
}
