/*
 * Settings for one camera: its index in the local camera list, the requested frame size
 * (non-positive keeps the device default) and an optional display box.
 */
using System.Windows.Forms;

namespace Aland.Media.Camera
{
    /// <summary>
    /// 摄像头参数：本机摄像头序号、画面大小、显示控件
    /// </summary>
    public class CameraModel
    {
        public int index { get; set; }
        public int width { get; set; }
        public int height { get; set; }
        public PictureBox pictureBox { get; set; }
    }
}
