/*
 * Expands packed 4-bit gray pixels into a Bitmap 256 pixels wide, drawing the pixels one by one
 * with SetPixel.
 */
using System.Drawing;

namespace Elremex.Browser.Common
{
    public static class ImageHelper
    {
        /// <summary>
        /// 指纹模块上传的图像（256 像素宽，每字节两个 4 位灰度像素）转为 Bitmap
        /// </summary>
        public static Bitmap CreateBitmap(byte[] imageData)
        {
            // The height counts only whole rows: 200 bytes give 400 pixels and a height of 1, so
            // only the first 128 bytes are drawn. Empty data still gives one row, left unset.
            int width = 256, height = System.Math.Max(1, imageData.Length * 2 / width);
            Bitmap bitmap = new Bitmap(width, height);
            for (int i = 0; i < imageData.Length && i * 2 / width < height; i++)
            {
                // Multiplying by 17 spreads 0..15 over 0..255, so 15 becomes 255. The high nibble
                // is drawn as the left pixel of each pair.
                int high = (imageData[i] >> 4) * 17, low = (imageData[i] & 0x0F) * 17;
                bitmap.SetPixel(i * 2 % width, i * 2 / width, Color.FromArgb(high, high, high));
                bitmap.SetPixel((i * 2 + 1) % width, i * 2 / width, Color.FromArgb(low, low, low));
            }
            return bitmap;
        }
    }
}
