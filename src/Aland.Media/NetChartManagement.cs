/*
 * Created lazily on first access to Instance. It opens the first local camera with no rotation at
 * the device's default size, then starts a background thread that keeps reading frames so that
 * imageArrived subscribers receive them.
 */
using System.Threading;
using Aland.Media.Camera;
using Elremex.Video;
using OpenCvSharp;

namespace Aland.Media
{
    /// <summary>
    /// 对讲：本机摄像头（第一个）的画面，通话状态
    /// </summary>
    public class NetChartManagement
    {
        private static NetChartManagement instance;

        public static NetChartManagement Instance => instance ?? (instance = new NetChartManagement());

        /// <summary>
        /// 本机摄像头
        /// </summary>
        public VideoCamera camera { get; }

        /// <summary>
        /// 摄像头是否打开
        /// </summary>
        public bool initSuccess => camera.initSuccess;

        /// <summary>
        /// 是否正在通话
        /// </summary>
        public bool talking { get; set; }

        private NetChartManagement()
        {
            var cameras = VideoUtils.getLocalCameras();
            camera = new VideoCamera(cameras.Count > 0 ? cameras[0] : null, new CameraModel(), RotateType.NoneType);
            new Thread(() =>
            {
                // The loop ends when the camera was never opened or once it is disposed. Each
                // frame is released immediately, because only the event is used.
                while (camera.initSuccess)
                {
                    camera.read()?.Dispose();
                    Thread.Sleep(40);
                }
            }) { IsBackground = true, Name = "NetChartManagement" }.Start();
        }
    }
}
