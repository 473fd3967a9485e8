namespace Elremex.Camera
{
    /// <summary>
    /// These are plain int constants, not an enum, so no value range is enforced.
    /// </summary>
    public class PlayBackType
    {
        /// <summary>
        /// 按时间回放
        /// </summary>
        public const int ByTime = 1;
        /// <summary>
        /// 按文件回放
        /// </summary>
        public const int ByFile = 2;
    }
}
