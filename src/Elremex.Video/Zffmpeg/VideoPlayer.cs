/*
 * Plays one source at a time on a background thread, sending each frame to newFrame and showing a
 * separate copy as a control's BackgroundImage. play first stops any earlier playback, then
 * chooses a path. http and https URLs go to a reader that splits a multipart MJPEG response by
 * Content-Length. Any other name is opened with VideoCamera, which is polled about every 40 ms.
 * The playing flag and playThread are shared between the caller and the playback thread. Stop
 * clears the flag and waits up to two seconds for the thread to end.
 */
using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Aland.Media;
using Aland.Media.Camera;
using OpenCvSharp;

namespace Elremex.Video.Zffmpeg
{
    /// <summary>
    /// 视频播放：在控件中显示本机摄像头或视频流的画面，每帧通知 newFrame
    /// </summary>
    public class VideoPlayer
    {
        /// <summary>
        /// Handlers receive the decoded frame, which is a different Bitmap from the copy handed to
        /// the control.
        /// </summary>
        public event Action<Bitmap> newFrame;

        private Thread playThread;
        /// <summary>
        /// volatile so the playback loop sees the false written by Stop.
        /// </summary>
        private volatile bool playing;

        /// <summary>
        /// 打开本机摄像头（VideoUtils.getLocalCameras 的名称）显示在控件中
        /// </summary>
        public bool openLocalCamera(Control panel, string cameraName)
        {
            return play(panel, cameraName, false);
        }

        /// <summary>
        /// 播放：本机摄像头名称、视频文件或流地址
        /// </summary>
        public bool play(Control panel, string url, bool loop)
        {
            // Stopping first ensures only one playback thread is running.
            Stop();
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                return playHttpMjpeg(panel, new Uri(url));
            }
            VideoCamera camera = new VideoCamera(url, new CameraModel(), RotateType.NoneType);
            // If the camera failed to open, no thread is started and playing stays as Stop left
            // it.
            if (!camera.initSuccess)
            {
                return false;
            }
            camera.imageArrived += frame =>
            {
                // The control gets its own copy because show later disposes it when the next frame
                // replaces it.
                Bitmap shown = new Bitmap(frame);
                newFrame?.Invoke(frame);
                show(panel, shown);
            };
            playing = true;
            playThread = new Thread(() =>
            {
                while (playing)
                {
                    // The value read returns is disposed at once. The 40 ms sleep limits the loop
                    // to about 25 reads per second.
                    camera.read()?.Dispose();
                    Thread.Sleep(40);
                }
                // The camera is released on the playback thread once the loop ends, which is what
                // Stop's join waits for.
                camera.Dispose();
            }) { IsBackground = true, Name = "VideoPlayer" };
            playThread.Start();
            return true;
        }

        /// <summary>
        /// HTTP 上的 MJPEG 流（multipart/x-mixed-replace，每部分一张 Jpeg），地址中的用户名密码用于认证
        /// </summary>
        private bool playHttpMjpeg(Control panel, Uri url)
        {
            // The credentials are removed from the request URL and sent as a NetworkCredential
            // instead.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(new UriBuilder(url) { UserName = "", Password = "" }.Uri);
            if (!string.IsNullOrEmpty(url.UserInfo))
            {
                // The count of 2 keeps any colons in the password. For example, admin:p%40ss:x
                // becomes user admin and password p@ss:x.
                string[] user = Uri.UnescapeDataString(url.UserInfo).Split(new[] { ':' }, 2);
                request.Credentials = new NetworkCredential(user[0], user.Length > 1 ? user[1] : "");
            }
            HttpWebResponse response;
            try
            {
                // Only WebException is caught here: the failure is logged and false is returned
                // without starting a thread.
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                AlandCommon.Logger.Error("打开视频流失败：" + url.Host + " " + ex.Message);
                return false;
            }
            playing = true;
            playThread = new Thread(() =>
            {
                try
                {
                    using (response)
                    using (Stream stream = response.GetResponseStream())
                    {
                        // The identity check also ends this loop once Stop sets playThread to null
                        // or a newer play replaces it, even if Stop's join timed out.
                        while (playing && playThread == Thread.CurrentThread)
                        {
                            byte[] jpeg = nextPart(stream);
                            if (jpeg == null)
                            {
                                break;
                            }
                            Bitmap frame, shown;
                            try
                            {
                                // An ArgumentException here means the bytes are not a decodable
                                // image, so that part is skipped and reading continues.
                                frame = new Bitmap(new MemoryStream(jpeg));
                                shown = new Bitmap(frame);
                            }
                            catch (ArgumentException)
                            {
                                continue; // 无法解码的一帧
                            }
                            newFrame?.Invoke(frame);
                            show(panel, shown);
                        }
                    }
                }
                catch (IOException ex)
                {
                    // When the stream breaks, the error is logged and the thread ends.
                    AlandCommon.Logger.Error("视频流中断：" + url.Host + " " + ex.Message);
                }
            }) { IsBackground = true, Name = "VideoPlayer" };
            playThread.Start();
            return true;
        }

        /// <summary>
        /// Reads header lines until a blank line that follows a Content-Length header, then returns
        /// exactly that many body bytes. Boundary lines and other headers are ignored. For example,
        /// the lines --boundary, Content-Type: image/jpeg, Content-Length: 5120 and a blank line
        /// lead to reading 5120 bytes. The method returns null at the end of the stream.
        /// </summary>
        private static byte[] nextPart(Stream stream)
        {
            int length = -1;
            string line;
            while ((line = readLine(stream)) != null)
            {
                if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                {
                    // 15 is the length of "Content-Length:", so the text after it is parsed as the
                    // size.
                    length = int.Parse(line.Substring(15).Trim());
                }
                else if (line.Length == 0 && length >= 0)
                {
                    byte[] jpeg = new byte[length];
                    // Loops because Read can return fewer bytes than requested. A result of zero
                    // or less means the stream ended partway through a part.
                    for (int read = 0; read < length;)
                    {
                        int n = stream.Read(jpeg, read, length - read);
                        if (n <= 0)
                        {
                            return null;
                        }
                        read += n;
                    }
                    return jpeg;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads one byte at a time, turning each byte into a char and dropping CR, so both LF and
        /// CRLF endings work. It returns null only when the stream ends before any byte of the
        /// line; a last line without a terminator is still returned.
        /// </summary>
        private static string readLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
            {
                if (b != '\r')
                {
                    line.Append((char)b);
                }
            }
            return b < 0 && line.Length == 0 ? null : line.ToString();
        }

        /// <summary>
        /// 在控件的线程中显示画面（FaceManagement 也用它显示可见光画面）
        /// </summary>
        internal static void show(Control panel, Bitmap frame)
        {
            // If the control can no longer display the frame, the frame is disposed here because
            // nothing else owns it.
            if (panel.IsDisposed || !panel.IsHandleCreated)
            {
                frame.Dispose();
                return;
            }
            // BeginInvoke runs the update on the control's UI thread without blocking the playback
            // thread. The old image is disposed only after the new one is assigned.
            panel.BeginInvoke(new Action(() =>
            {
                Image old = panel.BackgroundImage;
                panel.BackgroundImageLayout = ImageLayout.Zoom;
                panel.BackgroundImage = frame;
                old?.Dispose();
            }));
        }

        public void Stop()
        {
            playing = false;
            // The check keeps a thread from joining itself. The join is limited to two seconds so
            // Stop cannot hang on a blocked read.
            if (playThread != null && playThread != Thread.CurrentThread)
            {
                playThread.Join(2000);
            }
            playThread = null;
        }
    }
}
