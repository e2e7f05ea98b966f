/*
 * Base for delivery box views: it holds the model and main panel and requires a UIPlayTween on the
 * same object. Subclasses supply tab changes, item and player lists, and error display.
 */
using System;
using UnityEngine;

namespace RENLEZA.DeliveryBox
{
	[RequireComponent(typeof(UIPlayTween))]
	public abstract class AbstractView : View
	{
		[Tooltip("【必須】画面のメインパネルを指定します。")][SerializeField]
		private UIPanel m_mainPanel;
    	private Model m_model;
		
		public Model Model { get { return m_model; } }
		
		public UIPanel MainPanel { get { return m_mainPanel; } }

		public UIPlayTween PlayTween { get { return GetComponent<UIPlayTween>(); } }

	    public bool Initialize(Model model)
        {
			// A null model throws; the model is stored before base.Initialize runs and cleared
			// again if that returns false.
			if (model == null)
				throw new ArgumentNullException("model");

            m_model = model;

            if (!base.Initialize())
            {
                m_model = null;
                return false;
            }
            return true;
        }

        public sealed override bool Uninitialize()
        {
            // The model is kept when base.Uninitialize fails and is released only after it
            // succeeds.
            if (!base.Uninitialize())
                return false;

            m_model = null;
            return true;
        }
    	
		public abstract void ChangeTab(TabType newTab);

		public abstract void ShowItems(Network.DeliveryBoxItemData[] items);

		public abstract void ShowPlayers(Network.DeliveryBoxPlayerData[] players);

		public abstract bool ShowError(Network.StatusCode statusCode);
    }
}
