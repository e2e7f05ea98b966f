/*
 * Menu entry that shows one training Method. It finds its parent TrainingScene lazily and caches
 * it. Setting Method redraws the title and sprite and clears the campaign and time texts. On
 * click, it forwards the method to the active view, but only when that view is a
 * PersonalTrainingView.
 */
using System;
using Object = UnityEngine.Object;
using UnityEngine;
using DataBase;

namespace Training
{
	public class TrainingMenuItem : MonoBehaviour
	{
		private TrainingScene m_scene;
		private UIButton m_button;

		[SerializeField]
		private Method m_method;

		public TrainingScene Scene
		{
			get
			{
				// The parent lookup runs only while no scene has been cached.
				if (m_scene == null)
				{
					m_scene = GetComponentInParent<TrainingScene>();
				}
				return m_scene;
			}
		}

		public Method Method
		{
			get{ return m_method; }
			set
			{
				m_method = value;
				// Refresh also empties the campaign and time texts, so set them again after
				// changing the method.
				Refresh();
			}
		}

		public UIButton Button
		{
			get { return m_button; }
		}


		[Header("--- UI")]
		[SerializeField]
		private UILabel m_title;
		[SerializeField]
		private UILabel m_campaign;
		[SerializeField]
		private UILabel m_timeRemain;
		[SerializeField]
		private UISprite m_sprite;

		public string CampaignText
		{
			get { return m_campaign.text; }
			set { m_campaign.text = value; }
		}

		public string TimeRemainText
		{
			get { return m_timeRemain.text; }
			set { m_timeRemain.text = value; }
		}

		private void Awake()
		{
			m_button = Utility.GetComponentInChildren<UIButton>(this, true);
		}

		public void Refresh()
		{
			m_title.text = TextDataManagerBase<TextResources>.Change(m_method.GetLabel());
			m_campaign.text = string.Empty;
			m_timeRemain.text = string.Empty;
			m_sprite.spriteName = m_method.GetSpriteAttribute().SpriteName;
		}

		public void OnClickButton()
		{
			var view = Scene.ActiveView as PersonalTrainingView;
			if (null == view)
			{
				// On other views the click is logged and ignored.
				Debug.LogWarning("<color=yellow>練習選択画面じゃないので何もしない</color>");
				return;
			}

			view.SelectMethod(m_method);
		}
	}

}
