/*
 * A singleton created on demand by GetInstance. GetInstance sets tweetEnable to false on every
 * call, so it always takes the branch that builds a bare GameObject, and Awake stores that
 * object's instance. On the next Update with tweetEnable false, the object runs CancelCallback,
 * clears the instance and destroys itself. Open therefore only stores a callback, which runs one
 * frame later.
 */
using System;
using UnityEngine;

public class SNSLinkManager : MonoBehaviour
{
	private static SNSLinkManager instance;

	private static bool tweetEnable = false;

	public string Body { get; private set; }

	public string Message { get; private set; }

	public string Url { get; private set; }

	public Action CancelCallback { get; private set; }

	public static bool IsForce { get; private set; }
	
	public static SNSLinkManager Instance
	{
		get { return GetInstance(); }
	}

	public static bool IsExists
	{
		get { return instance != null; }
	}

	public static SNSLinkManager GetInstance()
	{
		// Because the flag is reset here, the popup-loading branch below is not reached.
		tweetEnable = false;
		if (instance == null)
		{
			if (tweetEnable)
			{
				var popup = Resources.Load("Dialog/SNSLinkPopup");
				Instantiate(popup);
				popup = null;
				Resources.UnloadUnusedAssets();
			}
			else
			{
				var o = new GameObject();
				o.AddComponent<SNSLinkManager>();
			}
		}

		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		if (!tweetEnable)
		{
			if (CancelCallback != null)
			{
				CancelCallback();
			}

			instance = null;
			Destroy(gameObject);
		}
		else if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (CancelCallback != null)
			{
				CancelCallback();
			}

			instance = null;
			Destroy(gameObject);
		}
	}

	public void Open(string body, string message, string url, Action cancelCallback = null)
	{
		CancelCallback = cancelCallback;
	}

	public static void ForceOpen(string body, string message, string url)
    {
	}
}
