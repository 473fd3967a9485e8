/*
 * Lists the video device nodes under /dev as full paths.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Elremex.Video
{
    public static class VideoUtils
    {
        /// <summary>
        /// 本机摄像头（/dev/videoN，名称可带后缀如 /dev/videoN-RGB），按编号排序；打开摄像头时使用这里的名称
        /// </summary>
        public static List<string> getLocalCameras()
        {
            // When there is no /dev directory, as on Windows, the result is an empty list.
            if (!Directory.Exists("/dev"))
            {
                return new List<string>();
            }
            // Sorts by the parsed number, so video2 comes before video10. Names that do not start
            // with video plus digits are dropped. For example, video10, video2-RGB and video0 come
            // back as video0, video2-RGB, video10.
            return Directory.GetFiles("/dev", "video*")
                .Select(f => new { name = f, number = Regex.Match(Path.GetFileName(f), "^video(\\d+)") })
                .Where(f => f.number.Success)
                .OrderBy(f => int.Parse(f.number.Groups[1].Value))
                .Select(f => f.name)
                .ToList();
        }
    }
}
