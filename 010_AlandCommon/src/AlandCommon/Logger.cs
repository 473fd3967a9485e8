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

        public static void Debug(string msg) { write("DEBUG", msg); }

        public static void Debug(Exception ex) { write("DEBUG", ex.ToString()); }

        public static void Info(string msg) { write("INFO", msg); }

        public static void Error(string msg) { write("ERROR", msg); }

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
                    string dir = Path.Combine(ApplicationFilePath.excutePath, "log");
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
