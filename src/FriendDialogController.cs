/*
 * Drives a friend-lookup dialog with two modes chosen by Init: index 0 shows a user-ID entry
 * window, and any other index shows the team-logo search window. Either path ends by hiding the
 * dialog and sending a server request, and a successful reply is handed to the callback given to
 * Init. Tapping the background instead closes everything and passes null to that callback. Update,
 * Close and the reply handlers read the mode and callback that Init stores.
 */
using DataBase;
using Network;
using UnityEngine;

public class FriendDialogController : MonoBehaviour
{
	public delegate void CallbackInitList(Message in_msg);

	/// <summary>
	/// Receives the server reply on success, or null when a background tap dismisses the dialog.
	/// </summary>
	private FriendDialogController.CallbackInitList m_callbackInitList;

	[SerializeField]
	[Header("ID入力用親オブジェクト")]
	private GameObject InputWindow;

	[SerializeField]
	[Header("ID入力用")]
	private UIInput IDInput;

	[SerializeField]
	[Header("ID入力確定ボタン")]
	private UIButton InputOkButton;

	[SerializeField]
	[Header("チーム検索用オブジェクト")]
	private SelectTeam FriendSearchWindow;

	[Header("コライダータッチ判定用カメラ")]
	[SerializeField]
	private Camera FriendDialogCamera;

	[SerializeField]
	[Header("コライダータッチ判定用")]
	private BoxCollider BackgroundColider;

	/// <summary>
	/// 0 for ID input, anything else for team search; Close uses it to decide which window to tear
	/// down.
	/// </summary>
	private int m_selectPopup;

	private string m_inputId;

	public bool Active
	{
		get
		{
			return base.gameObject.activeSelf;
		}
		set
		{
			base.gameObject.SetActive(value);
		}
	}

	private void Start()
	{
		this.Active = false;
		this.InputWindow.SetActive(false);
		this.FriendSearchWindow.Active = false;
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			Ray ray = this.FriendDialogCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray.origin, ray.direction, out raycastHit, float.PositiveInfinity))
			{
				Debug.Log("<color=lime>Hit Colider = " + raycastHit.collider.name + "</color>");
				// Remembers which collider the press landed on; a press that hits nothing keeps
				// the previous value.
				this.m_strColiderDownName = raycastHit.collider.name;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = this.FriendDialogCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit raycastHit;
			if (Physics.Raycast(ray.origin, ray.direction, out raycastHit, float.PositiveInfinity))
			{
				Debug.Log("<color=lime>Hit Colider = " + raycastHit.collider.name + "</color>");
				// Dismissal needs both the press and the release to hit BackgroundColider,
				// compared by name, so a drag that starts on a window and ends on the background
				// does not close the dialog.
				if (this.m_strColiderDownName == this.BackgroundColider.name && raycastHit.collider.name == this.BackgroundColider.name)
				{
					this.FriendSearchWindow.Kill(false);
					this.FriendSearchWindow.Active = false;
					this.Active = false;
					this.m_strColiderDownName = string.Empty;
					if (this.m_callbackInitList != null)
					{
						this.m_callbackInitList(null);
					}
				}
			}
		}
	}

	/// <summary>
	/// Name of the collider under the last press; cleared when the dialog closes through the
	/// background, or through Close in search mode.
	/// </summary>
	private string m_strColiderDownName = string.Empty;

	public void Init(int in_selectIndex, FriendDialogController.CallbackInitList in_callback)
	{
		this.m_callbackInitList = null;
		this.m_callbackInitList = in_callback;
		this.m_selectPopup = in_selectIndex;
		if (in_selectIndex == 0)
		{
			this.InputWindow.SetActive(true);
			// Clears the field and the stored ID, and keeps OK disabled until OnInputMessageChange
			// or OnInputMessageSubmit sees at least one character.
			this.IDInput.value = (this.m_inputId = string.Empty);
			this.InputOkButton.isEnabled = false;
			this.FriendSearchWindow.Active = false;
		}
		else
		{
			this.InputWindow.SetActive(false);
			this.FriendSearchWindow.Active = true;
			this.FriendSearchWindow.Init(false, new SelectTeam.CallbackSelectTeamLogo(this.OnClickTeamLogo));
		}
	}

	public void Close()
	{
		// Hides the dialog without calling the callback.
		if (this.m_selectPopup == 0)
		{
			this.InputWindow.SetActive(false);
			this.Active = false;
		}
		else
		{
			this.FriendSearchWindow.Kill(false);
			this.FriendSearchWindow.Active = false;
			this.Active = false;
			this.m_strColiderDownName = string.Empty;
		}
	}

	public void OnInputMessageSubmit()
	{
		this.m_inputId = UIInput.current.value;
		this.InputOkButton.isEnabled = (this.m_inputId.Length > 0);
	}

	public void OnInputMessageChange()
	{
		this.m_inputId = UIInput.current.value;
		this.InputOkButton.isEnabled = (this.m_inputId.Length > 0);
	}

	public void OnClickInputOk()
	{
		// int.Parse throws on non-numeric or out-of-range text, because the OK button only checks
		// that the value is not empty.
		int userId = int.Parse(this.m_inputId);
		Debug.Log("<color=yellow>" + userId + "</color>");
		// Searching for one's own ID shows the not-found message and closes the dialog once it is
		// acknowledged, without sending a request.
		if (userId == NetworkManager.Instance.UserId)
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN"), delegate
			{
				if (this.InputWindow.activeSelf)
				{
					this.InputWindow.SetActive(false);
				}
				if (this.FriendSearchWindow.Active)
				{
					this.FriendSearchWindow.Kill(false);
					this.FriendSearchWindow.Active = false;
				}
				this.Active = false;
				SimpleDialogManager.Instance.Exit();
			}, null);
			return;
		}
		if (this.InputWindow.activeSelf)
		{
			this.InputWindow.SetActive(false);
		}
		if (this.FriendSearchWindow.Active)
		{
			this.FriendSearchWindow.Kill(false);
			this.FriendSearchWindow.Active = false;
		}
		this.Active = false;
		// The dialog is hidden before the request is sent, so the reply arrives through the
		// callbacks below while it is already closed.
		new MessageUserGetOther(new Message.CallbackSuccess(this.CallbackMessageGetOther), new Message.CallbackError(this.CallbackMessageGetOtherError))
		{
			UserId = userId
		}.Send();
	}

	public bool CallbackMessageGetOther(Message in_msg)
	{
		if (in_msg != null && this.m_callbackInitList != null)
		{
			this.m_callbackInitList(in_msg);
		}
		return true;
	}

	public bool CallbackMessageGetOtherError(Message in_msg, ErrorType in_errorType, StatusCode in_statusCode)
	{
		// Only USER_NOT_FOUND is handled here, with a message box, and it is reported as handled
		// by returning true; other errors return false.
		if (in_statusCode == StatusCode.USER_NOT_FOUND)
		{
			SimpleDialogManager.Instance.PopUp(DialogParam.BUTTON_NUM.ONE, TextDataManagerBase<TextResources>.Change("FRIEND_SEARCH_MESSAGE_USER_ID_UNKNOWN"), delegate
			{
				SimpleDialogManager.Instance.Exit();
			}, null);
			return true;
		}
		return false;
	}

	public void OnClickInputCancel()
	{
		this.InputWindow.SetActive(false);
		this.Active = false;
	}

	public void OnClickTeamLogo(int in_index)
	{
		Debug.Log(string.Concat(new object[]
		{
			"<color=lime>",
			UIButton.current.name,
			" = ",
			in_index,
			"</color>"
		}));
		// The tapped logo's index is used directly as OriginalTeamId, and the dialog is closed
		// before the request goes out.
		int originalTeamId = in_index;
		this.FriendSearchWindow.Kill(false);
		this.FriendSearchWindow.Active = false;
		this.Active = false;
		new MessageFriendSearchByTeam(new Message.CallbackSuccess(this.CallbackMessageFriendSearchByTeam), null)
		{
			OriginalTeamId = originalTeamId
		}.Send();
	}

	public bool CallbackMessageFriendSearchByTeam(Message in_msg)
	{
		if (in_msg != null && this.m_callbackInitList != null)
		{
			this.m_callbackInitList(in_msg);
		}
		return true;
	}
}
