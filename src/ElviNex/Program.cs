/*
 * Copies the command-line arguments into frmChrome's static settings and then runs a new frmChrome
 * as the main window. The fields are set before the form is constructed, and when several address
 * arguments are given the last one wins.
 */
using System;
using System.Windows.Forms;

namespace ElviNex
{
    static class Program
    {
        /// <summary>
        /// 启动参数：-dev 打开开发菜单；其余参数为首页地址
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            foreach (string arg in args)
            {
                if (arg == "-dev")
                {
                    frmChrome.externDev = true;
                }
                else
                {
                    frmChrome.homeUrl = arg;
                }
            }
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmChrome());
        }
    }
}
