// Stand-in for CefSharp's API surface that the program calls: settings, the global cookie
// manager, the handler interfaces, bound-object registration and script callbacks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace CefSharp
{
    public class CefSettings
    {
        public string CachePath { get; set; }
        public string Locale { get; set; }
        public string AcceptLanguageList { get; set; }
    }

    public static class Cef
    {
        private static readonly CookieManager cookies = new CookieManager();

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Ignores every setting and only raises the flag, so cache path, locale and accepted
        /// languages have no effect, unlike CefSharp, which applies them while starting the browser
        /// process.
        /// </summary>
        public static bool Initialize(CefSettings settings)
        {
            IsInitialized = true;
            return true;
        }

        public static ICookieManager GetGlobalCookieManager()
        {
            return cookies;
        }

        internal static CookieManager cookieManager => cookies;
    }

    public class Cookie
    {
        public string Name { get; set; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
    }

    public interface ICookieVisitor : IDisposable
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface ICookieManager
    {
        bool VisitAllCookies(ICookieVisitor visitor);
    }

    /// <summary>The cookies every page of the process shares.</summary>
    internal class CookieManager : ICookieManager
    {
        internal readonly CookieContainer container = new CookieContainer();
        private readonly List<System.Net.Cookie> known = new List<System.Net.Cookie>();

        internal void received(Uri uri)
        {
            lock (known)
            {
                foreach (System.Net.Cookie c in container.GetCookies(uri))
                {
                    known.RemoveAll(k => k.Name == c.Name && k.Domain == c.Domain && k.Path == c.Path);
                    known.Add(c);
                }
            }
        }

        /// <summary>
        /// Visits the recorded cookies synchronously on the caller's thread and finishes before
        /// returning; CefSharp visits asynchronously on its own thread, so visits may still be
        /// running after it returns.
        /// </summary>
        public bool VisitAllCookies(ICookieVisitor visitor)
        {
            List<System.Net.Cookie> all;
            lock (known)
            {
                all = known.Where(c => !c.Expired).ToList();
            }
            using (visitor)
            {
                for (int i = 0; i < all.Count; i++)
                {
                    bool delete = false;
                    bool more = visitor.Visit(new Cookie { Name = all[i].Name, Value = all[i].Value, Domain = all[i].Domain, Path = all[i].Path }, i, all.Count, ref delete);
                    if (delete)
                    {
                        all[i].Expired = true;
                    }
                    if (!more)
                    {
                        break;
                    }
                }
            }
            return true;
        }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public class JavascriptResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public object Result { get; set; }
    }

    public interface IJavascriptCallback : IDisposable
    {
        bool CanExecute { get; }
        Task<JavascriptResponse> ExecuteAsync(params object[] parms);
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null);
    }

    internal class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        internal readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        /// <summary>
        /// Ignores isAsync and options; in CefSharp, isAsync decides whether the bound methods
        /// return promises in the page.
        /// </summary>
        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            objects[name] = objectToBind;
        }
    }

    public interface IBrowser { }
    public interface IFrame { string Url { get; } }
    public interface IPopupFeatures { }
    public interface IWindowInfo { }
    public interface IBrowserSettings { }

    public enum WindowOpenDisposition
    {
        Unknown,
        CurrentTab,
        NewForegroundTab,
        NewBackgroundTab,
        NewPopup,
        NewWindow
    }

    public interface IWebBrowser
    {
        string Address { get; }
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
        IDownloadHandler DownloadHandler { get; set; }
        ILifeSpanHandler LifeSpanHandler { get; set; }
        void Load(string url);
        void ExecuteScriptAsync(string script);
    }

    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
        public bool IsComplete { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadItemCallback : IDisposable { }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface ILifeSpanHandler
    {
        bool DoClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnAfterCreated(IWebBrowser chromiumWebBrowser, IBrowser browser);
        void OnBeforeClose(IWebBrowser chromiumWebBrowser, IBrowser browser);
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, string targetFrameName,
            WindowOpenDisposition targetDisposition, bool userGesture, IPopupFeatures popupFeatures, IWindowInfo windowInfo,
            IBrowserSettings browserSettings, ref bool noJavascriptAccess, out IWebBrowser newBrowser);
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IBrowser browser, IFrame frame, int httpStatusCode)
        {
            Browser = browser;
            Frame = frame;
            HttpStatusCode = httpStatusCode;
        }

        public IBrowser Browser { get; }
        public IFrame Frame { get; }
        public string Url => Frame.Url;
        public int HttpStatusCode { get; }
    }
}
