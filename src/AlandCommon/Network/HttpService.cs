/*
 * Downloads a URL to a file using the given user name and password, retrying when a download
 * fails.
 */
using System;
using System.Net;

namespace AlandCommon.Network
{
    public static class HttpService
    {
        /// <summary>
        /// 带认证下载文件，失败时最多尝试 n 次
        /// </summary>
        public static bool downloadFile(string url, string file, string user, string password, int n)
        {
            // With n of 0 or less nothing is attempted and the method returns false. Retries
            // follow at once, with no delay between attempts.
            for (int i = 0; i < n; i++)
            {
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Credentials = new NetworkCredential(user, password);
                        client.DownloadFile(url, file);
                        return true;
                    }
                }
                catch (WebException ex)
                {
                    // Only a WebException is logged and retried; any other exception propagates to
                    // the caller.
                    Logger.Error("下载失败 " + url + " " + ex.Message);
                }
            }
            return false;
        }
    }
}
