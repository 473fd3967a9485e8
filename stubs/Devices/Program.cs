// Runs a device simulator on one end of a serial line (a pty made by socat):
//   Devices.exe sy <pty> [finger-file]   SY fingerprint module; each press presents the finger file's bytes
//   Devices.exe lcus <pty>               LCUS relay board
using System;
using System.IO;

namespace Devices
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args[0] == "sy")
            {
                string fingerFile = args.Length > 2 ? args[2] : null;
                new SyModule(args[1]) { press = () => fingerFile != null && File.Exists(fingerFile) ? File.ReadAllBytes(fingerFile) : null }.run();
            }
            else
            {
                new LcusBoard(args[1]).run();
            }
        }
    }
}
