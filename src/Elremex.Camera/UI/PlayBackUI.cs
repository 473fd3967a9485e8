/*
 * Plays back one camera's recordings over the configured time range, by file or by time according
 * to PlayBackConfig.playType. Showing the form logs in and starts playback on a pool thread. A
 * one-second timer then mirrors the camera's position on a 0..100 trackbar unless the user is
 * dragging it, and releasing the trackbar seeks. Closing stops the timer, then the playback, then
 * the login.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Elremex.Camera.UI
{
    /// <summary>
    /// 录像回放（按时间或按文件）：暂停、继续、进度、回放抓图、停止
    /// </summary>
    public class PlayBackUI : Form
    {
        public CameraBase camera { get; }

        private readonly PlayBackConfig config;
        private readonly Panel video = new Panel { Dock = DockStyle.Fill, BackColor = System.Drawing.Color.Black };
        private readonly TrackBar position = new TrackBar { Dock = DockStyle.Bottom, Maximum = 100, TickFrequency = 10, Name = "position" };
        private readonly Label message = new Label { Dock = DockStyle.Bottom, Height = 20, Name = "message" };
        private readonly System.Windows.Forms.Timer progress = new System.Windows.Forms.Timer { Interval = 1000 };
        /// <summary>
        /// True between MouseDown and MouseUp on the trackbar, so the timer does not pull the thumb
        /// away from the user's drag.
        /// </summary>
        private bool userMoving;

        /// <summary>
        /// 回放抓图保存的文件
        /// </summary>
        public string lastPicture { get; private set; }

        public PlayBackUI(PlayBackConfig config)
        {
            this.config = config;
            Text = "录像回放 " + config.camera.name;
            Width = 800;
            Height = 600;
            camera = config.camera.getCameraByBrand();
            camera.recordMsg = msg => BeginInvoke(new Action(() => message.Text = msg));
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40 };
            buttons.Controls.Add(button("pause", "暂停", () => camera.playControl(3)));
            buttons.Controls.Add(button("resume", "继续", () => camera.playControl(4)));
            buttons.Controls.Add(button("capture", "抓图", capture));
            buttons.Controls.Add(button("stop", "停止", camera.stopPlayBack));
            position.MouseDown += (s, e) => userMoving = true;
            position.MouseUp += (s, e) =>
            {
                userMoving = false;
                // Seeks once on release, using the trackbar's 0..100 value, not while dragging.
                camera.setCurrentPlayPosition(position.Value);
            };
            progress.Tick += (s, e) =>
            {
                if (!userMoving)
                {
                    // The reported position is clamped to 0..100, so -1 shows as 0 and 130 as 100;
                    // setting Value outside the trackbar range would throw.
                    position.Value = Math.Max(0, Math.Min(100, camera.getCurrentPlayPosition()));
                }
            };
            Controls.Add(video);
            Controls.Add(position);
            Controls.Add(message);
            Controls.Add(buttons);
            Shown += (s, e) => start();
            FormClosed += (s, e) =>
            {
                progress.Stop();
                camera.stopPlayBack();
                camera.logOut();
            };
        }

        private static Button button(string name, string text, Action click)
        {
            Button button = new Button { Name = name, Text = text, AutoSize = true };
            button.Click += (s, e) => click();
            return button;
        }

        private void start()
        {
            // Handle is read on the UI thread before queuing; reading it from the pool thread
            // would be a cross-thread control access.
            IntPtr handle = video.Handle;
            ThreadPool.QueueUserWorkItem(s =>
            {
                if (!camera.init())
                {
                    return;
                }
                bool playing = config.playType == PlayBackType.ByFile
                    ? camera.playBackByFile(handle, config.startTimeDate, config.endTimeDate)
                    : camera.playBack(handle, config.startTimeDate, config.endTimeDate);
                if (playing)
                {
                    // The WinForms timer is started through BeginInvoke on the UI thread; if init
                    // or playback fails it never starts and the trackbar stays where it is.
                    BeginInvoke(new Action(progress.Start));
                }
            });
        }

        private void capture()
        {
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "回放抓图_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".jpg");
            if (camera.playBackSavePicture(file))
            {
                lastPicture = file;
                message.Text = "已保存：" + file;
            }
        }
    }
}
