// Launcher: starts ElviNex.exe in this process after enabling the SerialPort and UI-thread patches.
using System;
using System.IO;

namespace MonoHost
{
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            SerialPortPatch.Enable();
            UiThreadPatch.Enable();
            return AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElviNex.exe"), args);
        }
    }
}
