/*
 * Paths under the directory that holds this assembly. The finger directory is created when the
 * class is first initialized; the other paths are only composed.
 */
using System.IO;

namespace AlandCommon
{
    /// <summary>
    /// 程序用到的目录
    /// </summary>
    public static class ApplicationFilePath
    {
        public static string executePath { get; } = Path.GetDirectoryName(typeof(ApplicationFilePath).Assembly.Location);

        public static string configPath { get; } = Path.Combine(executePath, "config");

        public static string audioFilePath { get; } = Path.Combine(executePath, "audio");

        public static string fingerPath { get; } = Directory.CreateDirectory(Path.Combine(executePath, "finger")).FullName;
    }
}
