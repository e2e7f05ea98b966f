/*
 * A share dialog. On Start it reads the body text and the force flag from SNSLinkManager and shows
 * the saved tweetEnable setting, inverted, in its toggle. The Facebook, Twitter and LINE buttons
 * post through SNSLink and then report the connection to the server. Cancel plays the scale tween
 * in reverse, then runs the cancel callback and destroys the dialog.
 */
using UnityEngine;

public class SNSLinkPopup : MonoBehaviour
{
	[SerializeField]
	private UILabel bodyLabel;

	[SerializeField]
	private UIToggle optionToggle;

	[SerializeField]
	private TweenScale tweenScale;

	[SerializeField]
	private GameObject buttons;

	[SerializeField]
	private GameObject underLine;

	private static Network.Message.CallbackSuccess su;

	/// <summary>
	/// Static, so at most one report is pending across all instances. It is cleared in Start and by
	/// the success callback.
	/// </summary>
	private static bool isSending = false;

	void Start()
	{
		this.bodyLabel.text = SNSLinkManager.Instance.Body;

		// The toggle shows the inverse of the saved flag, so checked means sharing is off.
		// OnValueChangeOptionToggle writes the inverse back.
		this.optionToggle.value = !SaveDataManager.Data.tweetEnable;

		if(SNSLinkManager.IsForce)
		{
			buttons.transform.position = underLine.transform.position;
			underLine.SetActive(false);
		}

		isSending = false;
	}

	public void OnClickCancelButton()
	{
		tweenScale.SetOnFinished(() =>
		{
			if (SNSLinkManager.Instance.CancelCallback != null)
			{
				SNSLinkManager.Instance.CancelCallback();
			}
			Destroy(gameObject);
		});
		tweenScale.PlayReverse();
	}

	public void OnClickFacebookButton()
	{
		SNSLink.PostMessageOnFacebook(SNSLinkManager.Instance.Message, SNSLinkManager.Instance.Url);
		SendMessageUserSaveSnsConnection();
	}

	public void OnClickTwitterButton()
	{
		SNSLink.PostMessageOnTwitter(SNSLinkManager.Instance.Message, SNSLinkManager.Instance.Url);
		SendMessageUserSaveSnsConnection();
	}

	public void OnClickLINEButton()
	{
		SNSLink.PostMessageOnLINE(SNSLinkManager.Instance.Message, SNSLinkManager.Instance.Url);
		SendMessageUserSaveSnsConnection();
	}

	public void OnValueChangeOptionToggle()
	{
		SaveDataManager.Data.tweetEnable = !optionToggle.value;
	}

    void SendMessageUserSaveSnsConnection()
    {
		if (!Network.NetworkDefine.FullFunctionEnabled)
		{
			return;
		}

		if (isSending)
		{
			return;
		}

		var msg = new Network.MessageUserSaveSnsConnection(
			(result) =>
			{
				var snsMsg = result as Network.MessageUserSaveSnsConnection;
				GameStateManager.Instance.User.UpdateData(snsMsg.User);
				isSending = false;

				return true;
			},
			null);

		// The flag is set just before sending, and only the success callback clears it.
		isSending = true;
		msg.Send();
	}
}
