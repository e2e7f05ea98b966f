namespace RENLEZA.Breakthrough
{
	using System.Collections;
	using UnityEngine;

	/// <summary>
	/// 突破の実行画面. Shown once the breakthrough request has been answered (or from the debug
	/// button, with no request); it plays for a set time, or until tapped or backed out of, and
	/// then moves on to the result view.
	/// </summary>
	public sealed class ExecuteView : AbstractView
	{
		//========================================================================================
		//	Serialize Field
		//========================================================================================
		[SerializeField, Tooltip( "実行演出を表示する時間(秒)を指定します。" )]
		private float m_duration = 2.0f;

		//========================================================================================
		//	Field
		//========================================================================================
		private bool m_isFinished;

		//========================================================================================
		//	Property
		//========================================================================================
		public override ViewType ViewType
		{
			get { return ViewType.Execute; }
		}

		/// <summary>
		/// true when the view was opened from the debug button without a request; ResultView
		/// reads and clears it.
		/// </summary>
		public bool IsDebug
		{
			get;
			set;
		}

		//========================================================================================
		//	Method
		//========================================================================================
		protected override void OnInitialize()
		{
			m_isFinished = false;
			HasInitialized = true;
			StartCoroutine( Play() );
		}

		protected override void OnUninitialize()
		{
			StopAllCoroutines();
		}

		/// <summary>
		/// Back during the production only skips it; it does not leave the scene.
		/// </summary>
		public override bool OnBack()
		{
			Finish();
			return true;
		}

		/// <summary>
		/// 画面をタップした時の処理 : 演出を飛ばします。
		/// </summary>
		public void OnClickScreen()
		{
			Finish();
		}

		private IEnumerator Play()
		{
			float time = 0.0f;
			while( time < m_duration && !m_isFinished )
			{
				time += Time.deltaTime;
				yield return null;
			}
			Finish();
		}

		private void Finish()
		{
			if( m_isFinished || !HasInitialized )
			{
				return;
			}
			m_isFinished = true;
			Model.Scene.CurrentViewType = ViewType.Result;
		}
	}
}
