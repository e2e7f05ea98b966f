/*
 * Shows a one-button dialog with the message and a "before >> after" line; for example, 3 and 5
 * give "3 >> 5". OK closes the dialog first, then runs the optional callback.
 */
using System;
using UnityEngine;

namespace Popups
{
	public static class GeneralPopup
	{
		public static void ValueBeforeAfter<T>(string message, T before, T after, Action onOkButton = null)
		{
			var changeText = string.Format("{0} >> {1}", before, after);
			var dialog = SimpleDialogManager.Instance;
			dialog.PopUp(
				DialogParam.BUTTON_NUM.ONE,
				string.Format("{0}\n\n{1}", message, changeText),
				() =>
				{
					dialog.Exit();
					if (onOkButton != null)
					{
						onOkButton();
					}
				});
		}
	}
}
