/*
 * Handles CefSharp downloads by proposing the user's Personal folder plus the page's suggested
 * file name and showing the save dialog. Progress updates are ignored.
 */
using CefSharp;
using System;
using System.IO;

namespace Elremex.Browser.Common.Handler
{
	/// <summary>
	/// 下载文件的事件回调
	/// </summary>
	class DownLoadFileHandler : IDownloadHandler
	{
		public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback) {

			if (!callback.IsDisposed)
			{
				// The using block disposes the callback once Continue has been called.
				using (callback)
				{
					string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), downloadItem.SuggestedFileName);
				      callback.Continue(path, showDialog: true);
				}
			}
		}

		public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callbackIn) {
		}

	}
}
