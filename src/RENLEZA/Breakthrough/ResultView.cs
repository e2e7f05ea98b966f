/*
 * Shows the outcome of a breakthrough or skill level-up in the level-up popup, and returns to
 * player selection when the popup closes or OK is pressed. OnInitialize subscribes to the popup's
 * close event, which OnUninitialize removes again, and picks the popup title from the model's
 * result.
 */
using UnityEngine;
using Popups;
using Network;

namespace RENLEZA.Breakthrough
{
    public sealed class ResultView : AbstractView
    {
		public ResultView()
		{
		}

        #region AbstractView
        public override ViewType ViewType { get { return ViewType.Result; } }

        protected override void OnInitialize()
        {
            Debug.Log("ResultView.OnInitialize()");

            Model.Scene.PlayerLevelupPopup.OnClose += OnCloseLevelUpPopup;

            var prevView = Model.Scene.GetView<ExecuteView>();
            // A run started in debug mode clears the debug flag and the selected players and goes
            // straight back to player selection. It does not open the popup or set HasInitialized.
            if (prevView != null && prevView.IsDebug)
            {
                prevView.IsDebug = false;
                Model.BaseUserPlayer = null;
                Model.SetMaterialPlayer(null);
                Model.Scene.CurrentViewType = ViewType.PlayerSelect;
                return;
            }

            var isSuccessed = true;
            // Failure takes priority for the title. On success, SkillLevelUp shows the skill-up
            // title and any other subject shows the limit-break title.
            if (!Model.IsSucceeded)
            {
                Model.Scene.PlayerLevelupPopup.TitleType = PlayerPopupTitle.Failed;
                isSuccessed = false;
            }
            else if (Model.Subject == Subject.SkillLevelUp)
            {
                Model.Scene.PlayerLevelupPopup.TitleType = PlayerPopupTitle.SkillUp;
            }
            else
            {
                Model.Scene.PlayerLevelupPopup.TitleType = PlayerPopupTitle.LimitBreak;
            }

            Model.Scene.PlayerLevelupPopup.Open(Model.BaseUserPlayer, Model.BrokenUserPlayer, isSuccessed);

            HasInitialized = true;
        }

        protected override void OnUninitialize()
        {
            Debug.Log("ResultView.OnUninitialize()");

            Model.Scene.PlayerLevelupPopup.OnClose -= OnCloseLevelUpPopup;
        }

        public override bool OnBack()
        {
            return true;
        }
        #endregion

        #region OnMethod
        public void OnClickOkeyButton()
        {
            GoToPlayerSelect();
        }

        void GoToPlayerSelect()
        {

			// If the upgraded player can be broken through again, it stays selected as the base;
			// otherwise the base is cleared. The material is cleared either way.
			if (!PlayerDataUtility.CanBreakthrough(Model.BrokenUserPlayer))
            {
                Model.BaseUserPlayer = null;
            }
            else
            {
                Model.BaseUserPlayer = Model.BrokenUserPlayer;
            }
            Model.SetMaterialPlayer(null);
            Model.Scene.CurrentViewType = ViewType.PlayerSelect;
        }

        void OnCloseLevelUpPopup(bool isReserved)
        {
            GoToPlayerSelect();
        }
        #endregion
    }
}
