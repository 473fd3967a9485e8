using System.IO;

namespace AlandCommon
{
    /// <summary>
    /// 程序用到的目录
    /// </summary>
    public static class ApplicationFilePath
    {
        public static string excutePath { get; } = Path.GetDirectoryName(typeof(ApplicationFilePath).Assembly.Location);

        public static string configPath { get; } = Path.Combine(excutePath, "config");

        public static string audioFilePath { get; } = Path.Combine(excutePath, "audio");

        public static string fingerPath { get; } = Directory.CreateDirectory(Path.Combine(excutePath, "finger")).FullName;
    }
}
