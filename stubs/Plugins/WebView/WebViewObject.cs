// Stand-in for the unity-webview plugin (WebViewObject): keeps the page asked for, its margins and visibility; no page is shown.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	public string url;
	public int leftMargin;
	public int topMargin;
	public int rightMargin;
	public int bottomMargin;
	public bool visibility;

	/// <summary>
	/// The callback would get the messages the page sends; no page runs here, so none come.
	/// </summary>
	public void Init(Action<string> cb)
	{
		callback = cb;
	}

	public void LoadURL(string url)
	{
		this.url = url;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		leftMargin = left;
		topMargin = top;
		rightMargin = right;
		bottomMargin = bottom;
	}

	public void SetVisibility(bool v)
	{
		visibility = v;
	}
}
