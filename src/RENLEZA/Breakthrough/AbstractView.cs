/*
 * Base class for the scene's screens, tying the base View's initialize and uninitialize lifecycle
 * to a Model reference. The model is held only while the view is initialized. OnBack returns false
 * by default, which the scene treats as the back press not being handled.
 */
namespace RENLEZA.Breakthrough
{
	using UnityEngine;

	public abstract class AbstractView : View
	{
		//========================================================================================
		//	Serialize Field
		//========================================================================================
		[SerializeField] private Model m_model;

		//========================================================================================
		//	Property
		//========================================================================================
		public Model Model
		{
			get { return m_model; }
		}

		/// <summary>
		/// Each subclass reports which ViewType slot it fills.
		/// </summary>
		public abstract ViewType ViewType
		{
			get;
		}

		//========================================================================================
		//	Constructor
		//========================================================================================
		protected AbstractView() {}

		//========================================================================================
		//	Method
		//========================================================================================
		public virtual bool OnBack() { return false; }

		/// <summary>
		/// The model is assigned before base.Initialize runs. If the base reports the view was
		/// already initialized, the method logs a warning, sets the field to null and returns
		/// false.
		/// </summary>
		public bool Initialize( Model model )
		{
			m_model = model;
			if ( !base.Initialize() )
			{
				Debug.LogWarning( "<color=yellow>リミットブレイク: 画面は既に初期化されているのに再初期化しようとしました</color>" );
				m_model = null;
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// The model is cleared only after the base accepts the call. A repeated call logs a
		/// warning, returns false and leaves the field unchanged.
		/// </summary>
		public override bool Uninitialize()
		{
			if ( !base.Uninitialize() )
			{
				Debug.LogWarning( "<color=yellow>リミットブレイク: 画面は初期化されていないのに破棄しようとしました</color>" );
				return false;
			}
			
			m_model = null;
			return true;
		}
	}
}
