/*
 * Logs the message at the matching level, then shows a modal OK box with an error or information
 * icon and a Chinese caption.
 */
using System.Windows.Forms;
using AlandCommon;

namespace Elremex.UI
{
    /// <summary>
    /// 提示框
    /// </summary>
    public static class UserMessageBox
    {
        public static void Error(string msg)
        {
            Logger.Error(msg);
            MessageBox.Show(msg, "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void Info(string msg)
        {
            Logger.Info(msg);
            MessageBox.Show(msg, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
