/*
 * Formats each message with a millisecond timestamp and its level. Under one lock it then prints
 * the message to the console and appends it to a per-day file in the log folder beside the
 * assembly, creating the folder when needed.
 */
using System;
using System.IO;

namespace AlandCommon
{
    /// <summary>
    /// 日志：写入程序目录下 log\yyyy-MM-dd.log，并输出到控制台
    /// </summary>
    public static class Logger
    {
        private static readonly object locker = new object();

        public static void Debug(object msg) { write("DEBUG", msg?.ToString()); }

        /// <summary>
        /// Throws when format is null or does not fit args.
        /// </summary>
        public static void Debug(object format, params object[] args) { write("DEBUG", string.Format(format.ToString(), args)); }

        public static void Debug(Exception ex) { write("DEBUG", ex.ToString()); }

        public static void Info(object msg) { write("INFO", msg?.ToString()); }

        public static void Error(object msg) { write("ERROR", msg?.ToString()); }

        public static void Error(Exception ex) { write("ERROR", ex.ToString()); }

        public static void Exception(Exception ex) { write("ERROR", ex.ToString()); }

        public static void Exception(string msg, Exception ex) { write("ERROR", msg + " " + ex); }

        private static void write(string level, string msg)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + msg;
            lock (locker)
            {
                Console.WriteLine(line);
                try
                {
                    string dir = Path.Combine(ApplicationFilePath.executePath, "log");
                    // Only IOException is swallowed, so a failed file write still leaves the
                    // console line; any other exception reaches the caller.
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"), line + Environment.NewLine);
                }
                catch (IOException)
                {
                }
            }
        }
    }
}
