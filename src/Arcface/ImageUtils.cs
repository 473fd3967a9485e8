/*
 * Converts images between encoded byte arrays, GDI+ Bitmaps and OpenCV Mats, and rotates or flips
 * camera frames. bytesToMat and matToBytes both go through a Bitmap. bytesToMat decodes with
 * BytesToBitmap and then calls bitmapToMat. matToBytes calls matToBitmap and then getBitMapData,
 * which always re-encodes the image as JPEG. Both chains dispose the intermediate Bitmap, so the
 * caller owns only the returned object. mirrorMap changes the Mat it is given, and the camera
 * visitors apply it to every frame before handlers see it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Security;
using AlandCommon;
using Arcface.VisitorPattern;
using OpenCvSharp;
using OpenCvSharp.Extensions;

namespace Arcface
{
    public class ImageUtils
    {
        /// <summary>
        /// 字节数组转Bitmap
        /// </summary>
        /// <param name="Bytes"></param>
        /// <returns></returns>
        public static Bitmap BytesToBitmap(byte[] Bytes)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream(Bytes);
                // A Bitmap built from a stream needs that stream for its whole lifetime. The
                // decoded image is therefore copied into a new Bitmap that does not depend on the
                // stream. The temporary Bitmap is disposed and the stream is closed in finally.
                using (Bitmap decoded = new Bitmap(stream))
                {
                    return new Bitmap(decoded);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Bitmap转字节数组（Jpeg格式）
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static byte[] getBitMapData(Bitmap image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                // Save leaves the stream position at the end, so the Seek back to 0 is needed.
                // Without it, Read would copy nothing into the buffer, which is sized to the
                // encoded length.
                byte[] data = new byte[stream.Length];
                stream.Seek(0, SeekOrigin.Begin);
                stream.Read(data, 0, Convert.ToInt32(stream.Length));
                return data;
            }
        }

        /// <summary>
        /// 水平翻转图片
        /// </summary>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static Bitmap mirrorBitmap(Bitmap bit)
        {
            // On success the argument is disposed and a flipped copy is returned, so the caller
            // must stop using the Bitmap it passed in. On null, or when an exception is logged,
            // the argument itself is returned.
            if (bit != null)
            {
                try
                {
                    Bitmap mirrored = new Bitmap(bit);
                    mirrored.RotateFlip(RotateFlipType.RotateNoneFlipX);
                    bit.Dispose();
                    return mirrored;
                }
                catch (Exception ex)
                {
                    Logger.Exception("翻转图片异常", ex);
                }
            }
            return bit;
        }

        /// <summary>
        /// 按旋转类型翻转Mat
        /// </summary>
        /// <param name="src"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static Mat mirrorMap(Mat src, RotateTypeEnum type)
        {
            if (src != null)
            {
                try
                {
                    // Every branch writes back into src, so the returned Mat is the argument with
                    // changed contents. Transpose swaps rows and columns: with Rotate270,
                    // Rotate270WithNoMirror or Rotate90, a 320x240 frame comes out 240x320.
                    // RotateMirror flips around the vertical axis, and Rotate180 applies
                    // FlipMode.X only. Any other value leaves the frame unchanged.
                    if (type != RotateTypeEnum.RotateNone)
                    {
                        if (type == RotateTypeEnum.Rotate270)
                        {
                            Cv2.Transpose(src, src);
                        }
                        else if (type == RotateTypeEnum.Rotate270WithNoMirror)
                        {
                            Cv2.Transpose(src, src);
                            Cv2.Flip(src, src, FlipMode.Y);
                        }
                        else if (type == RotateTypeEnum.RotateMirror)
                        {
                            Cv2.Flip(src, src, FlipMode.Y);
                        }
                        else if (type == RotateTypeEnum.Rotate90)
                        {
                            Cv2.Transpose(src, src);
                            Cv2.Flip(src, src, FlipMode.XY);
                        }
                        else if (type == RotateTypeEnum.Rotate180)
                        {
                            Cv2.Flip(src, src, FlipMode.X);
                        }
                    }
                    return src;
                }
                catch (Exception ex)
                {
                    // After an exception the Mat is returned as left by whichever operations had
                    // already run. Only a log entry records the failure.
                    Logger.Exception("Mat翻转异常", ex);
                }
            }
            return src;
        }

        /// <summary>
        /// Mat转字节数组
        /// </summary>
        /// <param name="mat"></param>
        /// <returns></returns>
        public static byte[] matToBytes(Mat mat)
        {
            if (mat != null)
            {
                // matToBitmap returns null when conversion fails, and this method then returns
                // null too. It also returns null for a null Mat.
                Bitmap bitmap = matToBitmap(mat);
                if (bitmap != null)
                {
                    using (bitmap)
                    {
                        return getBitMapData(bitmap);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 字节数组转Mat
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static Mat bytesToMat(byte[] data)
        {
            if (data != null)
            {
                // BytesToBitmap throws on data that cannot be decoded rather than returning null.
                // The Bitmap is disposed once bitmapToMat has built the Mat from it.
                Bitmap bitmap = BytesToBitmap(data);
                if (bitmap != null)
                {
                    using (bitmap)
                    {
                        return bitmapToMat(bitmap);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike matToBitmap, this method catches nothing, so conversion errors reach the caller.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static Mat bitmapToMat(Bitmap bitmap)
        {
            return BitmapConverter.ToMat(bitmap);
        }

        /// <summary>
        /// 深拷贝Bitmap
        /// </summary>
        /// <param name="bitmap"></param>
        /// <returns></returns>
        public static Bitmap DeepClone(Bitmap bitmap)
        {
            // Cloning the full rectangle with the same pixel format gives a second Bitmap of
            // identical size and format. Each Bitmap has to be disposed on its own.
            return bitmap.Clone(new Rectangle(0, 0, bitmap.Width, bitmap.Height), bitmap.PixelFormat);
        }

        [HandleProcessCorruptedStateExceptions]
        [SecurityCritical]
        public static Bitmap matToBitmap(Mat mat)
        {
            try
            {
                // Failures are logged and turned into null. HandleProcessCorruptedStateExceptions
                // lets this catch also receive access violations raised by native code on .NET
                // Framework.
                return BitmapConverter.ToBitmap(mat);
            }
            catch (Exception ex)
            {
                Logger.Exception("mat转BitMap异常", ex);
            }
            return null;
        }
    }
}
