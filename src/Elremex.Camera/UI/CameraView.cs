/*
 * Hosts one camera. The brand-specific camera object is created from the config at construction,
 * and the black video panel is its playback target. Camera messages replace the name label through
 * the UI thread.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Elremex.Camera.UI
{
    /// <summary>
    /// 一个摄像头的实时画面，下方显示摄像头的消息
    /// </summary>
    public class CameraView : Panel
    {
        public CameraBase camera { get; }

        public Panel video { get; } = new Panel { Dock = DockStyle.Fill, BackColor = Color.Black };

        private readonly Label message = new Label { Dock = DockStyle.Bottom, Height = 20 };

        public CameraView(CameraConfig config)
        {
            camera = config.getCameraByBrand();
            camera.recordMsg = msg => BeginInvoke(new Action(() => message.Text = msg));
            message.Text = config.name;
            Controls.Add(video);
            Controls.Add(message);
        }

        /// <summary>
        /// 登录并开始实时播放（后台进行）
        /// </summary>
        public void play()
        {
            // init and startRealPlay run on a pool thread; when init returns false, playback is
            // not started.
            ThreadPool.QueueUserWorkItem(s =>
            {
                if (camera.init())
                {
                    camera.startRealPlay(video);
                }
            });
        }

        public void stop()
        {
            camera.stopRealPlay();
            camera.logOut();
        }
    }
}
