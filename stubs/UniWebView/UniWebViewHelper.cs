// Stand-in for UniWebViewHelper (the web view plug-in is not available here): file URLs into StreamingAssets.
using System;
using System.IO;
using UnityEngine;

public static class UniWebViewHelper
{
	public static string streamingAssetURLForPath(string path)
	{
		return new Uri(Path.Combine(Application.streamingAssetsPath, path ?? "")).AbsoluteUri;
	}
}
