using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Elremex.Video
{
    public static class VideoUtils
    {
        /// <summary>
        /// 本机摄像头（/dev/video*），按编号排序；打开摄像头时使用这里的名称
        /// </summary>
        public static List<string> getLocalCameras()
        {
            if (!Directory.Exists("/dev"))
            {
                return new List<string>();
            }
            return Directory.GetFiles("/dev", "video*")
                .Where(f => int.TryParse(Path.GetFileName(f).Substring(5), out _))
                .OrderBy(f => int.Parse(Path.GetFileName(f).Substring(5)))
                .ToList();
        }
    }
}
