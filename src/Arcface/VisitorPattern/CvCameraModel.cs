/*
 * Describes one camera: the device index passed to VideoCapture and the frame width and height
 * requested when the capture is created through createVideoCapture. Both constructors set the
 * default size of 320 by 240.
 */
namespace Arcface.VisitorPattern
{
    public class CvCameraModel
    {

        public CvCameraModel()
        {
            height = 240;
            width = 320;
        }
        public CvCameraModel(int index) :this()
        {
            this.index = index;
        }

        /// <summary>
        /// 设备编号：笔记本内置摄像头为0，（如果机子接入外接设备会照成其他摄像头为1）
        /// </summary>
        public int index { set; get; }
        /// <summary>
        /// 高度
        /// </summary>
        public int height { set; get; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int width { set; get; }

        /// <summary>
        /// 摄像头属性
        /// </summary>
        public int cameraType { set; get; }

    }
}
