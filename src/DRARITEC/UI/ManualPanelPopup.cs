/*
 * Shows a page from streaming assets in a web view. The view is created as a child on the first
 * Show and reused afterwards. It slides in from the bottom once loading finishes, and a close
 * request or any received message closes the popup.
 */
using UnityEngine;

namespace DRARITEC.UI
{
    public class ManualPanelPopup : WindowPopup
    {
        /// <summary>
        /// Static, so it must be set before Show; it is a path relative to streaming assets.
        /// </summary>
        public static string Page { get; set; }

        private UniWebView _webView;


        public override void Show()
        {
            base.Show();

            if (_webView == null)
            {
                GameObject go = new GameObject("WebView");
                go.transform.SetParent(transform);
                _webView = go.AddComponent<UniWebView>();
                _webView.insets = new UniWebViewEdgeInsets(5, 5, 5, 5);

                _webView.OnLoadComplete += (view, success, message) =>
                {
                    _webView.Show(true, UniWebViewTransitionEdge.Bottom, 0.3f, null);
                };

                _webView.OnWebViewShouldClose += (view) =>
                {
                    Close();
                    return true;
                };

                _webView.OnReceivedMessage += OnReceivedMessage;
            }

           Debug.Log("Page: " + Page);

            _webView.url = UniWebViewHelper.streamingAssetURLForPath(Page);
            Debug.Log("Opening url: " + _webView.url);
            _webView.Load();
        }

        void OnReceivedMessage(UniWebView webview, UniWebViewMessage message)
        {
            Close();
        }
    }
}
