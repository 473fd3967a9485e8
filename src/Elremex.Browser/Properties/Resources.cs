/*
 * Each property looks its image up by name in the assembly's embedded
 * Elremex.Browser.Properties.Resources set on every access and casts the result to Bitmap.
 */
using System.Drawing;
using System.Resources;

namespace Elremex.Browser.Properties
{
    /// <summary>
    /// 窗口用到的图片（Resources.resx）
    /// </summary>
    internal static class Resources
    {
        private static readonly ResourceManager resourceManager = new ResourceManager("Elremex.Browser.Properties.Resources", typeof(Resources).Assembly);

        internal static Bitmap 头像扫描 => (Bitmap)resourceManager.GetObject("头像扫描");
        internal static Bitmap 指纹识别 => (Bitmap)resourceManager.GetObject("指纹识别");
        internal static Bitmap hang_128 => (Bitmap)resourceManager.GetObject("hang_128");
        internal static Bitmap phone_2_128 => (Bitmap)resourceManager.GetObject("phone_2_128");
    }
}
