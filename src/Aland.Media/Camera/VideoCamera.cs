/*
 * Opens a capture device by name. On each read it rotates or flips the frame in place, raises
 * imageArrived with a Bitmap of the frame and returns the Mat, which the caller must dispose. A
 * null name or a failed open leaves initSuccess false, so every read returns null. Dispose clears
 * the flag, which ends loops that poll it.
 */
using System;
using System.Drawing;
using OpenCvSharp;
using OpenCvSharp.Extensions;

namespace Aland.Media.Camera
{
    /// <summary>
    /// 本机摄像头：按名称打开，读取的每帧按旋转方式处理后通知 imageArrived
    /// </summary>
    public class VideoCamera : IDisposable
    {
        public event Action<Bitmap> imageArrived;

        public bool initSuccess { get; private set; }

        private readonly VideoCapture capture;
        private readonly RotateType rotateType;

        public VideoCamera(string name, CameraModel model, RotateType rotateType)
        {
            this.rotateType = rotateType;
            // With no name, capture stays null; initSuccess guards every later use of it.
            if (name != null)
            {
                capture = new VideoCapture(name);
                initSuccess = capture.IsOpened();
                // The size is requested only when both values are positive; model must not be null
                // when a name is given.
                if (initSuccess && model.width > 0 && model.height > 0)
                {
                    capture.Set(VideoCaptureProperties.FrameWidth, model.width);
                    capture.Set(VideoCaptureProperties.FrameHeight, model.height);
                }
            }
        }

        /// <summary>
        /// 读取一帧，没有画面时返回 null
        /// </summary>
        public Mat read()
        {
            Mat frame = new Mat();
            if (!initSuccess || !capture.Read(frame) || frame.Empty())
            {
                // A failed read disposes the empty Mat, so no native buffer is left behind on each
                // tick.
                frame.Dispose();
                return null;
            }
            switch (rotateType)
            {
                case RotateType.Rotate_90:
                    Cv2.Rotate(frame, frame, RotateFlags.Rotate90Clockwise);
                    break;
                case RotateType.Rotate_180:
                    Cv2.Rotate(frame, frame, RotateFlags.Rotate180);
                    break;
                case RotateType.Rotate_270:
                    Cv2.Rotate(frame, frame, RotateFlags.Rotate90Counterclockwise);
                    break;
                case RotateType.FlipVertical:
                    Cv2.Flip(frame, frame, FlipMode.X);
                    break;
                case RotateType.FlipHorizontal:
                    Cv2.Flip(frame, frame, FlipMode.Y);
                    break;
            }
            imageArrived?.Invoke(frame.ToBitmap());
            return frame;
        }

        public void Dispose()
        {
            // Clearing the flag first makes read return null instead of touching the disposed
            // capture.
            initSuccess = false;
            capture?.Dispose();
        }
    }
}
