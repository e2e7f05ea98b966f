// Stand-in for WebViewObject of the Unity web view plug-in (a native web view drawn over the game).
// No window is drawn and no page is fetched: it keeps the loaded addresses as the page's history and runs
// the scripts handed to EvaluateJS (through Jint) against that page's location and history, and the
// Unity.call(message) bridge back to the game.
using System;
using System.Collections.Generic;
using Jint;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	private Action<string> callback;
	private readonly List<string> history = new List<string>();
	private int current = -1;
	private Engine engine;

	private bool visible;
	private int marginLeft;
	private int marginTop;
	private int marginRight;
	private int marginBottom;

	/// <summary>
	/// The address of the page shown, or null before the first LoadURL.
	/// </summary>
	private string Url
	{
		get { return current < 0 ? null : history[current]; }
	}

	/// <summary>
	/// cb receives each message a page sends with Unity.call(message).
	/// </summary>
	public void Init(Action<string> cb)
	{
		callback = cb;
		engine = new Engine();
		engine.SetValue("location", new PageLocation(this));
		engine.SetValue("history", new PageHistory(this));
		engine.SetValue("Unity", new UnityBridge(this));
	}

	public void LoadURL(string url)
	{
		if (string.IsNullOrEmpty(url))
		{
			return;
		}
		history.RemoveRange(current + 1, history.Count - current - 1);
		history.Add(url);
		current = history.Count - 1;
	}

	/// <summary>
	/// Runs a script in the page. A failing script stops there, as in a browser, and leaves the game running.
	/// </summary>
	public void EvaluateJS(string js)
	{
		if (engine == null)
		{
			return;
		}
		try
		{
			engine.Execute(js);
		}
		catch (JintException e)
		{
			Debug.LogWarning("WebViewObject script error: " + e.Message);
		}
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left;
		marginTop = top;
		marginRight = right;
		marginBottom = bottom;
	}

	/// <summary>The page's location object as scripts see it.</summary>
	private class PageLocation
	{
		private readonly WebViewObject view;

		public PageLocation(WebViewObject view)
		{
			this.view = view;
		}

		public string href
		{
			get { return view.Url ?? "about:blank"; }
		}
	}

	/// <summary>The page's history object as scripts see it.</summary>
	private class PageHistory
	{
		private readonly WebViewObject view;

		public PageHistory(WebViewObject view)
		{
			this.view = view;
		}

		public int length
		{
			get { return view.history.Count; }
		}

		public void back()
		{
			if (view.current > 0)
			{
				view.current--;
			}
		}

		public void forward()
		{
			if (view.current < view.history.Count - 1)
			{
				view.current++;
			}
		}
	}

	/// <summary>The bridge through which a page sends a message to the game.</summary>
	private class UnityBridge
	{
		private readonly WebViewObject view;

		public UnityBridge(WebViewObject view)
		{
			this.view = view;
		}

		public void call(string message)
		{
			if (view.callback != null)
			{
				view.callback(message);
			}
		}
	}
}
