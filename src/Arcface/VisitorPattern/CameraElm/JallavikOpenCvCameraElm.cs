/*
 * Holds a colour and an infrared OpenCV capture and opens, reopens and stops them together. accept
 * first makes sure the pair is open: it creates the captures from the two CvCameraModel settings
 * when neither exists, or reopens the existing ones. Only then does it hand itself to the visitor,
 * which starts the read loop. isOpened and stopCapture both lock on the instance, so a stop cannot
 * interleave with an open check. The visitor reads rotateType for each frame.
 */
using System;
using System.Drawing;
using OpenCvSharp;
using AlandCommon;
using System.Runtime.ExceptionServices;
using System.Security;

namespace Arcface.VisitorPattern.CameraElm
{
    public class JallavikOpenCvCameraElm : IOpenCvCameraElm
    {
        public OpenCvSharp.VideoCapture CaptureRGB { get; private set; }

        public OpenCvSharp.VideoCapture CaptureIR { get; private set; }

        public CvCameraModel cameraModelRGB { get; set; }

        public CvCameraModel cameraModelIR { get; set; }


        public Rectangle rect { get; set; }

        //rotate flip
        public RotateTypeEnum rotateType;

        public JallavikOpenCvCameraElm()
        {

        }

        /// <summary>
        /// RGB照片 + IR图片
        /// </summary>
        /// <param name="cameraModelRGB"></param>
        /// <param name="cameraModelIR"></param>
        public JallavikOpenCvCameraElm(CvCameraModel cameraModelRGB, CvCameraModel cameraModelIR)
        {

            this.cameraModelRGB = cameraModelRGB;
            this.cameraModelIR = cameraModelIR;

            #region 创建VideoCapture 视频采集器

            // Opens both devices right away through DirectShow, without applying the models' width
            // and height. createVideoCapture, which does apply them, creates captures only while
            // both fields are null.
            this.CaptureRGB = new VideoCapture(cameraModelRGB.index, VideoCaptureAPIs.DSHOW);
            this.CaptureIR = new VideoCapture(cameraModelIR.index, VideoCaptureAPIs.DSHOW);

            #endregion
        }

        #region 视频采集器操作
        /// <summary>
        /// 初始化RGB和IR两个摄像头
        /// </summary>
        /// <returns></returns>
        public bool createVideoCapture()
        {
            bool isOk = false;
            // Both models must be set and both captures absent. Otherwise nothing is created and
            // false is returned. After stopCapture both fields are null again, so a later call
            // recreates the captures with the requested frame sizes.
            if (this.cameraModelRGB != null && this.CaptureRGB == null && this.cameraModelIR != null && this.CaptureIR == null)
            {
                this.CaptureRGB = new VideoCapture(this.cameraModelRGB.index, VideoCaptureAPIs.DSHOW);
                this.CaptureRGB.Set(VideoCaptureProperties.FrameWidth, cameraModelRGB.width);
                this.CaptureRGB.Set(VideoCaptureProperties.FrameHeight, cameraModelRGB.height);

                this.CaptureIR = new VideoCapture(this.cameraModelIR.index, VideoCaptureAPIs.DSHOW);
                this.CaptureIR.Set(VideoCaptureProperties.FrameWidth, cameraModelIR.width);
                this.CaptureIR.Set(VideoCaptureProperties.FrameHeight, cameraModelIR.height);



                isOk = true;
            }

            if (this.CaptureRGB == null || this.CaptureIR == null)
            {
                isOk = false;
            }
            return isOk;
        }


        /// <summary>
        /// 摄像头是否打开状态
        /// </summary>
        public bool isOpened
        {
            get
            {
                bool isOk = false;

                // The result follows the RGB capture first. The infrared capture can turn it false
                // only when it exists, so a missing infrared capture leaves it true.
                System.Threading.Monitor.Enter(this);
                {
                    if (this.CaptureRGB != null)
                    {
                        isOk = this.CaptureRGB.IsOpened();
                    }

                    if (isOk && this.CaptureIR != null)
                    {
                        isOk = this.CaptureIR.IsOpened();
                    }
                }

                System.Threading.Monitor.Exit(this);
                return isOk;
            }
        }



        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public void stopCapture()
        {
            // Both captures are disposed and set to null, so the next accept goes through
            // createVideoCapture. Access violations from native disposal are logged instead of
            // propagating.
            try
            {
                System.Threading.Monitor.Enter(this);
                {
                    if (this.CaptureRGB != null)
                    {
                        this.CaptureRGB.Dispose();
                        this.CaptureRGB = null;
                    }

                    if (this.CaptureIR != null)
                    {
                        this.CaptureIR.Dispose();
                        this.CaptureIR = null;
                    }

                }
            }
            catch (AccessViolationException ex)
            {
                Logger.Exception("OPENCVSharp Stop的异常", ex);

            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// 重启摄像头
        /// </summary>
        /// <returns></returns>
        public int openVideoCapture()
        {
            // ret counts the two Open calls made, not the devices that actually opened. accept
            // therefore relies on its own isOpened check afterwards.
            int ret = 0; //默认错误

            //启动摄像头
            this.CaptureRGB.Open(this.cameraModelRGB.index, VideoCaptureAPIs.DSHOW);
            ret++;
            this.CaptureIR.Open(this.cameraModelIR.index, VideoCaptureAPIs.DSHOW);
            ret++;


            return ret;
        }


        /// <summary>
        /// Draws a one-pixel outline in colour (0, 157, 255) directly into the given Bitmap. A null
        /// image is ignored.
        /// </summary>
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
        #endregion


        public void accept(IVisitor visitor)
        {
            // Creates the captures when both fields are null and reopens them otherwise. visit is
            // called only if the pair then reports open, so cameras that fail to open start no
            // read thread.
            if (!this.isOpened)
            {
                if (this.CaptureRGB == null && this.CaptureIR == null)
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
