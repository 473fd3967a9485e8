/*
 * Lays out one CameraView per config in a grid, with the info lines in a label below that is 20
 * pixels tall per line. Showing the form starts every view; closing stops them all and then raises
 * windowCloseFun with "close".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elremex.Camera.UI
{
    /// <summary>
    /// 多个摄像头的实时画面与信息，关闭时通知 windowCloseFun
    /// </summary>
    public class OpenCameras : Form
    {
        public event Action<string> windowCloseFun;

        public List<CameraView> views { get; } = new List<CameraView>();

        public OpenCameras(List<CameraConfig> cameras, List<string> infos)
        {
            Text = "监控";
            Width = 1000;
            Height = 640;
            // With 3 cameras ColumnCount is 2, so the third view wraps onto a second row; an empty
            // list sets ColumnCount to 0.
            TableLayoutPanel grid = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = Math.Min(cameras.Count, 2) };
            foreach (CameraConfig config in cameras)
            {
                CameraView view = new CameraView(config) { Dock = DockStyle.Fill, Width = 480, Height = 300 };
                views.Add(view);
                grid.Controls.Add(view);
            }
            Controls.Add(grid);
            Controls.Add(new Label { Dock = DockStyle.Bottom, Height = 20 * Math.Max(1, infos.Count), Text = string.Join(Environment.NewLine, infos), Name = "infos" });
            Shown += (s, e) => views.ForEach(v => v.play());
            FormClosed += (s, e) =>
            {
                views.ForEach(v => v.stop());
                windowCloseFun?.Invoke("close");
            };
        }
    }
}
