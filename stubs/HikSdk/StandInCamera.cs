// The picture of a stand-in IP camera: frames showing the camera, its channel and the time
// they show, painted into a window, saved as JPEG, and recorded as an MJPEG stream
// (the frames' JPEGs one after another).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace CameraStandIn
{
    public class StandInCamera : IDisposable
    {
        private readonly string name;
        private readonly IntPtr window;
        private Thread thread;
        private volatile bool running;
        private FileStream recording;

        /// <summary>The time the current frame shows.</summary>
        public DateTime shown { get; private set; }

        /// <summary>Frames per second of the video.</summary>
        public const int Fps = 10;

        public Func<DateTime> clock { get; set; } = () => DateTime.Now;

        /// <summary>All cameras draw under this lock: libgdiplus's text drawing (pango) does not survive two threads at once.</summary>
        private static readonly object drawing = new object();

        public StandInCamera(string name, IntPtr window)
        {
            this.name = name;
            this.window = window;
        }

        public void start()
        {
            running = true;
            thread = new Thread(() =>
            {
                while (running)
                {
                    shown = clock();
                    Control target = window == IntPtr.Zero ? null : Control.FromHandle(window);
                    if (target != null && !target.IsDisposed && target.IsHandleCreated)
                    {
                        Bitmap frame = picture(name, shown);
                        target.BeginInvoke(new Action(() =>
                        {
                            Image old = target.BackgroundImage;
                            target.BackgroundImageLayout = ImageLayout.Stretch;
                            target.BackgroundImage = frame;
                            old?.Dispose();
                        }));
                    }
                    lock (this)
                    {
                        if (recording != null)
                        {
                            byte[] jpeg = jpegOf(name, shown);
                            recording.Write(jpeg, 0, jpeg.Length);
                        }
                    }
                    // Frames come somewhat slower than Fps per second, unlike a camera that sends
                    // at its set rate. The sleep starts only after the frame has been drawn,
                    // handed to the window and encoded for any recording, so that work adds to
                    // every interval.
                    Thread.Sleep(1000 / Fps);
                }
            }) { IsBackground = true, Name = name };
            thread.Start();
        }

        public static Bitmap picture(string name, DateTime time)
        {
            Bitmap frame = new Bitmap(352, 288);
            lock (drawing)
            using (Graphics g = Graphics.FromImage(frame))
            using (Font font = new Font(FontFamily.GenericSansSerif, 14))
            {
                g.Clear(Color.FromArgb(40, 60, 90));
                g.FillRectangle(Brushes.DarkOrange, time.Millisecond * 352 / 1000, 250, 20, 20);
                g.DrawString(name + "\n" + time.ToString("yyyy-MM-dd HH:mm:ss"), font, Brushes.White, 10, 10);
            }
            return frame;
        }

        public static byte[] jpegOf(string name, DateTime time)
        {
            using (Bitmap frame = picture(name, time))
            using (MemoryStream stream = new MemoryStream())
            {
                frame.Save(stream, ImageFormat.Jpeg);
                return stream.ToArray();
            }
        }

        public void record(string file)
        {
            lock (this)
            {
                recording = File.Create(file);
            }
        }

        public void stopRecord()
        {
            lock (this)
            {
                recording?.Dispose();
                recording = null;
            }
        }

        public void Dispose()
        {
            running = false;
            thread?.Join(1000);
            stopRecord();
        }
    }
}
