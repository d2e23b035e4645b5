// Stand-in for UniWebView (the web view plug-in is not available here): shows nothing; Load reports
// OnLoadComplete on the next frame with whether the page file of a file:// url exists.
using System;
using System.IO;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);

	public event LoadCompleteDelegate OnLoadComplete;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;
	public event ReceivedMessageDelegate OnReceivedMessage;

	public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
	public string url;

	private bool _loading;
	internal bool Shown { get; private set; }

	public void Load()
	{
		_loading = true;
	}

	public void Show(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		Shown = true;
		if (finishAction != null)
			finishAction();
	}

	public void Hide(bool fade = false, UniWebViewTransitionEdge direction = UniWebViewTransitionEdge.None, float duration = 0.4f, Action finishAction = null)
	{
		Shown = false;
		if (finishAction != null)
			finishAction();
	}

	private void Update()
	{
		if (!_loading)
			return;
		_loading = false;
		Uri uri;
		bool exists = Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile && File.Exists(uri.LocalPath);
		if (OnLoadComplete != null)
			OnLoadComplete(this, exists, exists ? null : "Page not found: " + url);
	}

	// What the native view sends: a "uniwebview://" link the page opened, and the back button.
	internal void BackButtonPressed()
	{
		if (OnWebViewShouldClose == null || OnWebViewShouldClose(this))
		{
			Hide();
			Destroy(this);
		}
	}
}
