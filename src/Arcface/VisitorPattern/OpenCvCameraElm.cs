/*
 * Wraps one OpenCV capture device described by a CvCameraModel and gets it open before handing it
 * to a visitor. accept creates the capture when none exists, or reopens the existing one, and
 * calls visit only if the device then reports open. The visitor's read loop keeps polling isOpened
 * and reads under the same instance lock that stopCapture takes. Once stopCapture has disposed the
 * capture and set it to null, the next accept builds a new one with the model's frame size.
 */
using System;
using System.Drawing;
using Arcface.VisitorPattern;
using OpenCvSharp;
using AlandCommon;
using System.Runtime.ExceptionServices;
using System.Security;
using OpenCvSharp.Extensions;

namespace Arcface.VisitorPattern
{
    public class OpenCvCameraElm : IOpenCvCameraElm
    {
        public OpenCvSharp.VideoCapture Capture { get; private set; }

        public CvCameraModel cameraModel { get; set; }

        public Rectangle rect { get; set; }

        //rotate flip
        public RotateTypeEnum rotateType;

        public void drawRectangle(Rectangle rectangle, System.Drawing.Bitmap image)
        {
            if (image != null)
            {
                //绘制边框
                using (Pen pen = new Pen(System.Drawing.Color.FromArgb(0, 157, 255)))
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.DrawRectangle(pen, rectangle);
                }
            }
        }
        public OpenCvCameraElm()
        {

        }

        public OpenCvCameraElm(CvCameraModel cameraModel)
        {

            #region 创建VideoCapture 视频采集器

            this.cameraModel = cameraModel;
            // Opens the device immediately without applying the model's width and height. Because
            // Capture is then non-null, createVideoCapture leaves it alone.
            this.Capture = new VideoCapture(cameraModel.index, VideoCaptureAPIs.DSHOW);

            #endregion
        }

        #region 视频采集器操作
        public bool createVideoCapture()
        {
            bool isOk = false;
            // Creates a capture only when a model is set and none exists, then requests the
            // model's frame size, 320 by 240 unless changed. It returns false when a capture was
            // already present.
            if (this.cameraModel != null && this.Capture == null)
            {
                this.Capture = new VideoCapture(this.cameraModel.index, VideoCaptureAPIs.DSHOW);
                this.Capture.Set(VideoCaptureProperties.FrameWidth, cameraModel.width);
                this.Capture.Set(VideoCaptureProperties.FrameHeight, cameraModel.height);

                isOk = true;
            }

            if (this.Capture == null)
            {
                isOk = false;
            }
            return isOk;
        }

        /// <summary>
        /// 重新启动相机
        /// </summary>
        /// <returns></returns>
        public int openVideoCapture()
        {
            // Reopens the existing capture with the stored index. The method returns -1 whatever
            // happens, so accept checks isOpened afterwards instead of this value.
            int ret = -1; //默认错误

            //启动摄像头
            this.Capture.Open(this.cameraModel.index, VideoCaptureAPIs.DSHOW);
            
            


            return ret;
        }



        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void stopCapture()
        {
            try
            {
                System.Threading.Monitor.Enter(this);
                // The capture is disposed and cleared only while it is open. A capture that exists
                // but is closed stays in the field, and a later accept reopens it through
                // openVideoCapture.
                if (this.Capture != null && this.Capture.IsOpened())
                {
                    this.Capture.Dispose();
                    this.Capture = null;
                }
            }
            catch(AccessViolationException ex)
            {
                Logger.Exception("OPENCVSharp Stop的异常", ex);
                
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
        #endregion




        /// <summary>
        /// 摄像头是否打开状态
        /// </summary>
        public bool isOpened
        {
            get
            {
                bool isOk = false;
                // Locked on the instance, like stopCapture and the visitor's Read, so this check
                // does not run while another of them holds the lock.
                System.Threading.Monitor.Enter(this);
                if (this.Capture != null)
                {
                    isOk = this.Capture.IsOpened();
                }
                System.Threading.Monitor.Exit(this);
                return isOk;
            }
        }

        /// <summary>
        /// 访问者模式（摄像头）
        /// </summary>
        /// <param name="visitor"></param>
        public void accept(IVisitor visitor)
        {
            if (!this.isOpened)
            {
                if (this.Capture == null)
                {
                    this.createVideoCapture();
                }
                else
                {
                    this.openVideoCapture();
                }
            }


            //如果重启过相机，Capture == null
            if (this.isOpened)
            {
                visitor.visit(this);
            }
        }
    }
}
