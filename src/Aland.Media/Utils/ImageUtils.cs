using System.Drawing;

namespace Aland.Media.Utils
{
    public static class ImageUtils
    {
        /// <summary>
        /// Bitmap 转 Jpeg 字节数组
        /// </summary>
        public static byte[] getBitMapData(Bitmap image)
        {
            // Delegates to Arcface.ImageUtils, which encodes as Jpeg.
            return Arcface.ImageUtils.getBitMapData(image);
        }
    }
}
