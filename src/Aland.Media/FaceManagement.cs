/*
 * Loads the 3D face engine once. A background thread then reads the infrared and visible cameras
 * in step and publishes each infrared frame. It runs detection on the visible frame and, when a
 * face is found, on the infrared frame as well, filling liveRect before raising faceDataGeted. The
 * capture thread and getFaceModel share engineLock and one result buffer. liveness checks the most
 * recent infrared bytes, and sameRectangle compares the two boxes. init must succeed before
 * compare or liveness is called. stopCapture ends the thread, and the thread disposes its own
 * cameras.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using AlandCommon;
using Aland.Media.Camera;
using Aland.Media.Face;
using Elremex.Video;
using Elremex.Video.Zffmpeg;
using OpenCvSharp;
using V3DFaceSDK;

namespace Aland.Media
{
    /// <summary>
    /// VTS 人脸识别：可见光与红外两路摄像头采集，检测人脸、提取特征、比对、活体检测
    /// </summary>
    public class FaceManagement
    {
        public static FaceManagement Instance { get; } = new FaceManagement();

        /// <summary>
        /// 检测到人脸
        /// </summary>
        public event Action<FaceModel> faceDataGeted;

        /// <summary>
        /// 红外画面（Jpeg）
        /// </summary>
        public event Action<byte[]> hongwaiImageGeted;

        /// <summary>
        /// 显示用的可见光摄像头
        /// </summary>
        public VideoCamera camera { get; private set; }

        private VideoCamera irCamera;
        private V3DFace v3dFace;
        /// <summary>
        /// Output buffer sized by the engine in init and reused by every detect call; engineLock
        /// guards it.
        /// </summary>
        private byte[] result;
        /// <summary>
        /// Latest infrared frame bytes, written by the capture thread and read by liveness.
        /// </summary>
        private byte[] irImage;
        private Thread captureThread;
        /// <summary>
        /// Volatile, so the capture thread sees a stop request without taking a lock.
        /// </summary>
        private volatile bool capturing;
        private readonly object engineLock = new object();

        private FaceManagement() { }

        /// <summary>
        /// 加载人脸识别引擎，返回引擎的初始化结果（0 成功）
        /// </summary>
        public int init()
        {
            // After a successful load, repeated calls return 0 without loading the engine again.
            if (v3dFace != null)
            {
                return 0;
            }
            V3DFace face = new V3DFace(Path.Combine(ApplicationFilePath.executePath, "3dfaceSdk.dll"));
            int ret = face.VTS_Init();
            if (ret == 0)
            {
                result = new byte[face.iSizeR];
                // The engine is stored only on success, so a failed init can be retried.
                v3dFace = face;
            }
            return ret;
        }

        /// <summary>
        /// 打开两路摄像头开始采集：0 成功，1 红外摄像头打开失败，2 可见光摄像头打开失败
        /// </summary>
        public int startCaptureWithLiveness(CameraModel show, CameraModel hongwai, RotateType rotateType)
        {
            // Any running capture is stopped first, so each start leaves a single capture thread
            // of its own.
            stopCapture();
            List<string> cameras = VideoUtils.getLocalCameras();
            // An index past the end of the camera list gives a null name; the camera then reports
            // initSuccess false and the method returns 1.
            irCamera = new VideoCamera(hongwai.index < cameras.Count ? cameras[hongwai.index] : null, hongwai, rotateType);
            if (!irCamera.initSuccess)
            {
                irCamera.Dispose();
                return 1;
            }
            camera = new VideoCamera(show.index < cameras.Count ? cameras[show.index] : null, show, rotateType);
            if (!camera.initSuccess)
            {
                camera.Dispose();
                irCamera.Dispose();
                return 2;
            }
            PictureBox box = show.pictureBox;
            if (box != null)
            {
                // The handler copies the frame into a new Bitmap before showing it. It is attached
                // only to the newly created camera, so restarts do not stack handlers.
                camera.imageArrived += frame => VideoPlayer.show(box, new Bitmap(frame));
            }
            capturing = true;
            // These locals pin this run's cameras, so a later start that reassigns the fields does
            // not change what this thread reads or disposes.
            VideoCamera rgbCamera = camera, infraredCamera = irCamera;
            captureThread = new Thread(() => capture(rgbCamera, infraredCamera)) { IsBackground = true, Name = "FaceManagement" };
            captureThread.Start();
            return 0;
        }

        /// <summary>
        /// 采集线程：读取两路画面直到停止，然后关闭摄像头
        /// </summary>
        private void capture(VideoCamera camera, VideoCamera irCamera)
        {
            while (capturing)
            {
                try
                {
                    using (Mat ir = irCamera.read())
                    using (Mat rgb = camera.read())
                    {
                        // A frame pair is used only when both reads return an image; otherwise the
                        // loop just waits and tries again.
                        if (ir != null && rgb != null)
                        {
                            irImage = Arcface.ImageUtils.matToBytes(ir);
                            hongwaiImageGeted?.Invoke(irImage);
                            FaceModel face = detect(rgb);
                            if (face != null)
                            {
                                face.liveRect = detect(ir)?.rectangle ?? Rectangle.Empty;
                                faceDataGeted?.Invoke(face);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(ex);
                }
                // A 40 ms pause per iteration limits the loop to about 25 frame pairs per second,
                // before processing time is counted.
                Thread.Sleep(40);
            }
            camera.Dispose();
            irCamera.Dispose();
        }

        private FaceModel detect(Mat image)
        {
            if (v3dFace == null)
            {
                return null;
            }
            // Gray frames are converted to three-channel BGR and colour frames are cloned. Either
            // way the using statement disposes its own Mat and never the caller's.
            using (Mat bgr = image.Channels() == 3 ? image.Clone() : image.CvtColor(ColorConversionCodes.GRAY2BGR))
            {
                lock (engineLock)
                {
                    // No face is reported when the task is rejected or the result count is below
                    // 1.
                    if (!v3dFace.VTS_Task(0, bgr.Data, (uint)bgr.Width, (uint)bgr.Height) || v3dFace.VTS_Result(ref result, 1, 1000) < 1)
                    {
                        return null;
                    }
                    float[] feature = new float[2048];
                    v3dFace.VTS_3dface_Feature(result, ref feature, out Rectangle rect, 0);
                    return new FaceModel { data = feature, rectangle = rect };
                }
            }
        }

        /// <summary>
        /// 图片（Jpeg 等）中的人脸，没有人脸时返回 null
        /// </summary>
        public FaceModel getFaceModel(byte[] image)
        {
            using (Mat mat = Arcface.ImageUtils.bytesToMat(image))
            {
                return mat == null || mat.Empty() ? null : detect(mat);
            }
        }

        /// <summary>
        /// 两个人脸特征的相似度（0-100）
        /// </summary>
        public float compare(float[] face1, float[] face2)
        {
            // Needs a successful init, because the engine field is not checked here.
            return v3dFace.VTS_Detect(face1, face2);
        }

        /// <summary>
        /// 最近一帧红外画面的活体检测，threshold 为百分比
        /// </summary>
        public bool liveness(int threshold)
        {
            byte[] image = irImage;
            // The threshold is a percentage, so 75 is passed as 0.75. The field is read once into
            // a local, so a concurrent stopCapture that clears it cannot affect this call.
            return image != null && v3dFace.VTS_Live(image, threshold / 100.0);
        }

        /// <summary>
        /// 人脸位置是否在红外人脸位置内：红外位置向左上扩展 define.X/Y，向右下扩展 define.Width/Height
        /// </summary>
        public bool sameRectangle(Rectangle face, Rectangle live, Rectangle define)
        {
            if (live.IsEmpty)
            {
                return false;
            }
            // Example: live (100,100,50,50) and define (10,20,30,40) give allowed edges of left
            // 90, top 80, right 180 and bottom 190. A face at (95,90,60,60) ends at 155,150, lies
            // fully inside, and so returns true.
            Rectangle allowed = Rectangle.FromLTRB(live.Left - define.X, live.Top - define.Y, live.Right + define.Width, live.Bottom + define.Height);
            return allowed.Contains(face);
        }

        public void stopCapture()
        {
            capturing = false;
            // Joining from the capture thread itself, for example from an event handler, would
            // wait on itself forever, so that case is skipped. The join waits at most 2 s, and the
            // thread still disposes its cameras whenever it exits.
            if (captureThread != null && captureThread != Thread.CurrentThread)
            {
                captureThread.Join(2000);
            }
            captureThread = null;
            irImage = null;
        }
    }
}
