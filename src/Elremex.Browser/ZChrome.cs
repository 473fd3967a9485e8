/*
 * Sets up the CefSharp browser. initSetting initializes CEF once per process, with a cache folder
 * under the executable path and the zh-CN locale. initChrome, called on a ZChrome instance, binds
 * page-callable objects and installs the download and popup handlers.
 */
using System;
using System.IO;
using System.Reflection;
using AlandCommon;
using CefSharp;
using CefSharp.WinForms;
using Elremex.Browser.Common;
using Elremex.Browser.Common.Handler;

namespace Elremex.Browser
{
    /// <summary>
    /// 主窗口的浏览器：注册页面调用的 C# 对象、下载与弹窗处理
    /// </summary>
    public class ZChrome : ChromiumWebBrowser
    {
        public ZChrome(string url) : base(url)
        {
        }

        public void initChrome()
        {
            // Each type in this assembly that carries JSBoundAttr gets one instance from its
            // parameterless constructor, registered under the attribute's name. A type without
            // such a constructor makes Activator throw.
            foreach (Type type in typeof(ZChrome).Assembly.GetTypes())
            {
                JSBoundAttr bound = type.GetCustomAttribute<JSBoundAttr>();
                if (bound != null)
                {
                    JavascriptObjectRepository.Register(bound.name, Activator.CreateInstance(type), bound.async, bound.option);
                    Logger.Debug("注册页面对象：" + bound.name + " " + type.FullName);
                }
            }
            DownloadHandler = new DownLoadFileHandler();
            LifeSpanHandler = new OpenPageSelf();
        }
    }

    public static class ChromeInitSetting
    {
        public static void initSetting()
        {
            if (!Cef.IsInitialized)
            {
                Cef.Initialize(new CefSettings
                {
                    CachePath = Path.Combine(ApplicationFilePath.executePath, "Chrome", "Cache"),
                    Locale = "zh-CN",
                    AcceptLanguageList = "zh-CN"
                });
            }
        }
    }
}
