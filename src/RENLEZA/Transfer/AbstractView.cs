using System;

namespace RENLEZA.Transfer
{
	/// <summary>
	/// <see cref="Transfer.View">抽象ビュー</see>を定義します。
	/// </summary>
	/// <remarks>
	/// <see cref="AbstractView">継承</see>する場合、以下は<c>override</c>しないでください。
	/// <list type="bullet">
	///		<item><see cref="Initialize()"/></item>
	///		<item><see cref="Uninitialize()"/></item>
	/// </list>
	/// </remarks>
	public abstract class AbstractView
		: View
	{
		/// <summary>
		/// 選手移籍モデルを取得します。
		/// </summary>
		/// <value>選手移籍モデル。</value>
		public Model Model
		{
			// Non-null only between Initialize(Model) and Uninitialize.
			get { return m_model; }
		}

		/// <summary>
		/// ビューを初期化します。
		/// </summary>
		/// <param name="model">選手移籍モデル。</param>
		/// <returns><c>true</c> ビューを初期化しました。<br /><c>false</c> ビューが初期化済みです。</returns>
		/// <exception cref="System.ArgumentNullException"><paramref name="model">選手移籍モデル</paramref>が<c>null</c>です。</exception>
		public bool Initialize(Model model)
		{
			// The model is required and must be set before base.Initialize, which is what leads to
			// the subclass OnInitialize that reads it.
			if(model == null)
			{
				throw new System.ArgumentNullException("model");
			}

			m_model = model;

			return base.Initialize();
		}

		/// <summary>
		/// ビューを抹消します。
		/// </summary>
		/// <returns><c>true</c> ビューを抹消しました。<br /><c>false</c> ビューは未初期化です。</returns>
		public sealed override bool Uninitialize()
		{
			// Clears the model after base teardown so OnUninitialize can still unsubscribe from
			// its events; this always returns true, even if the view was never initialized.
			base.Uninitialize();
			m_model = null;
			return true;
		}

		#region Model

		private Model m_model;

		#endregion
	}
}
