/*
 * Keeps popups inside the existing browser. A popup request loads the target URL into the
 * requesting control instead of opening a window. A close request only records that closing began.
 */
using CefSharp;
using CefSharp.WinForms;

namespace Elremex.Browser.Common.Handler {
    class OpenPageSelf : ILifeSpanHandler
    {
        public bool closed { get; private set; }

        public bool DoClose(IWebBrowser browserControl, IBrowser browser)
        {
            closed = true;
            // Returning false lets CefSharp carry on with its default close handling.
            return false;
        }

        public void OnAfterCreated(IWebBrowser browserControl, IBrowser browser)
        {
        }

        public void OnBeforeClose(IWebBrowser browserControl, IBrowser browser)
        {
        }

        // 弹出窗口的地址在当前浏览器中打开
        public bool OnBeforePopup(IWebBrowser browserControl, IBrowser browser, IFrame frame
           , string targetUrl, string targetFrameName, WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures
           , IWindowInfo windowInfo, IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            ((ChromiumWebBrowser) browserControl).Load(targetUrl);
            // Returning true cancels the popup, so newBrowser stays null.
            return true;
        }
    }
}
