/*
 * Popup that marks the start of the MVP section by reporting only its kind; Flow skips it when
 * there are no MVPs.
 */
using UnityEngine;

namespace RENLEZA.Championship.FinalResult
{
    public class MvpBeginPopup : AbstractPopup
    {
        #region Overriding members
        public override AbstractPopup.Kind PopupKind
        {
            get
            {
                return Kind.MvpBegin;
            }
        }
        #endregion
    }
}
