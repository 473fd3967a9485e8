/*
 * Turns start-at-login on or off through a value in the current user's Run key, named after the
 * entry assembly, and checks whether that value points at the running executable.
 */
using System.Reflection;
using Microsoft.Win32;

namespace AlandCommon
{
    /// <summary>
    /// 开机自启动：当前用户的 Run 项
    /// </summary>
    public static class ApplicationInfo
    {
        private const string runKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// Falls back to a fixed name when there is no entry assembly.
        /// </summary>
        private static string name => Assembly.GetEntryAssembly()?.GetName().Name ?? "ElviNex";

        private static string exePath => Assembly.GetEntryAssembly()?.Location ?? "";

        public static bool isSeted
        {
            get
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(runKey))
                {
                    // True only when the stored value equals this executable's path exactly, so a
                    // moved executable reads as not set. A missing key gives null and therefore
                    // false.
                    return exePath.Equals(key?.GetValue(name));
                }
            }
        }

        public static void SetAutoStart(bool autoStart)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(runKey))
            {
                if (autoStart)
                {
                    key.SetValue(name, exePath);
                }
                else
                {
                    // Passing false suppresses the exception when the value is already absent.
                    key.DeleteValue(name, false);
                }
            }
        }
    }
}
