using System;
using System.Drawing;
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
        public event Action<Bitmap> newFrame;

        private VideoCamera camera;
        private Thread playThread;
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
            Stop();
            camera = new VideoCamera(url, new CameraModel(), RotateType.NoneType);
            if (!camera.initSuccess)
            {
                return false;
            }
            camera.imageArrived += frame =>
            {
                Bitmap shown = new Bitmap(frame);
                newFrame?.Invoke(frame);
                show(panel, shown);
            };
            playing = true;
            VideoCamera playingCamera = camera;
            playThread = new Thread(() =>
            {
                while (playing)
                {
                    using (Mat frame = playingCamera.read())
                    {
                        if (frame == null && !playing)
                        {
                            break;
                        }
                    }
                    Thread.Sleep(40);
                }
            }) { IsBackground = true, Name = "VideoPlayer" };
            playThread.Start();
            return true;
        }

        private static void show(Control panel, Bitmap frame)
        {
            if (panel.IsDisposed || !panel.IsHandleCreated)
            {
                frame.Dispose();
                return;
            }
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
            if (playThread != null && playThread != Thread.CurrentThread)
            {
                playThread.Join(2000);
            }
            playThread = null;
            camera?.Dispose();
        }
    }
}
