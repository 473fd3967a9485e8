// Stand-in for the local USB cameras (none exist on a build machine): a short MJPEG .avi written
// with OpenCvSharp's VideoWriter and linked as /dev/videoN, which VideoCapture opens by that name.
//   Cameras.exe <file.avi> face|face2|ir [seconds] [/dev/videoN]
// "face" and "face2" are two different people in colour, "ir" is face's near-infrared picture.
using System;
using System.Diagnostics;
using System.IO;
using OpenCvSharp;

namespace Cameras
{
    public static class StandInCamera
    {
        public const int Width = 320, Height = 240, Fps = 25;

        public static Mat picture(string kind)
        {
            bool ir = kind == "ir", other = kind == "face2";
            Mat m = new Mat(Height, Width, MatType.CV_8UC3, ir ? new Scalar(30, 30, 30) : new Scalar(90, 90, 90));
            Scalar skin = ir ? new Scalar(200, 200, 200) : other ? new Scalar(110, 150, 205) : new Scalar(140, 170, 220);
            Scalar dark = ir ? new Scalar(60, 60, 60) : new Scalar(30, 30, 40);
            if (other)
            {
                Cv2.Ellipse(m, new Point(160, 125), new Size(70, 85), 0, 0, 360, skin, -1);
                Cv2.Rectangle(m, new Rect(95, 45, 130, 35), dark, -1);
                Cv2.Circle(m, new Point(130, 125), 12, dark, -1);
                Cv2.Circle(m, new Point(190, 125), 12, dark, -1);
                Cv2.Rectangle(m, new Rect(120, 165, 80, 14), dark, -1);
            }
            else
            {
                Cv2.Ellipse(m, new Point(160, 120), new Size(60, 80), 0, 0, 360, skin, -1);
                Cv2.Circle(m, new Point(135, 100), 8, dark, -1);
                Cv2.Circle(m, new Point(185, 100), 8, dark, -1);
                Cv2.Ellipse(m, new Point(160, 160), new Size(25, 8), 0, 0, 360, dark, -1);
            }
            return m;
        }

        public static void write(string file, string kind, int seconds)
        {
            using (Mat frame = picture(kind))
            using (VideoWriter writer = new VideoWriter(file, FourCC.MJPG, Fps, new Size(Width, Height)))
            {
                for (int i = 0; i < seconds * Fps; i++)
                {
                    writer.Write(frame);
                }
            }
        }

        public static void link(string file, string device)
        {
            if (File.Exists(device))
            {
                File.Delete(device);
            }
            using (Process ln = Process.Start(new ProcessStartInfo("ln", "-s " + Path.GetFullPath(file) + " " + device) { UseShellExecute = false }))
            {
                ln.WaitForExit();
            }
        }

        public static void Main(string[] args)
        {
            write(args[0], args[1], args.Length > 2 ? int.Parse(args[2]) : 60);
            if (args.Length > 3)
            {
                link(args[0], args[3]);
            }
        }
    }
}
