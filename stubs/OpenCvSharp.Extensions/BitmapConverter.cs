// Stand-in for OpenCvSharp.Extensions (not served for .NET Framework here): BitmapConverter
// converts between System.Drawing bitmaps and OpenCvSharp Mats by handing the picture to
// OpenCvSharp's own PNG encoder and decoder.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Mat ToMat(this Bitmap src)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                src.Save(stream, ImageFormat.Png);
                return Cv2.ImDecode(stream.ToArray(), ImreadModes.Color);
            }
        }

        public static Bitmap ToBitmap(this Mat src)
        {
            return new Bitmap(new MemoryStream(src.ToBytes(".png")));
        }
    }
}
