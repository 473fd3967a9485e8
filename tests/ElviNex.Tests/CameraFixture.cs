using System;
using System.IO;
using System.Windows.Forms;
using Cameras;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// The stand-in cameras: a colour face video as /dev/video60-RGB and its infrared picture as /dev/video61-IR,
    /// the first two local cameras. WinForms starts before the first OpenCvSharp call.
    /// </summary>
    public class CameraFixture : IDisposable
    {
        public const string RgbDevice = "/dev/video60-RGB", IrDevice = "/dev/video61-IR";
        public string dir { get; } = Path.Combine(Path.GetTempPath(), "elvinex-cameras-" + Guid.NewGuid().ToString("N"));
        public string iniPath => Path.Combine(dir, "config.ini");

        public CameraFixture()
        {
            using (Form form = new Form())
            {
                Assert.NotEqual(IntPtr.Zero, form.Handle);
            }
            Directory.CreateDirectory(dir);
            StandInCamera.write(Path.Combine(dir, "rgb.avi"), "face", 20);
            StandInCamera.write(Path.Combine(dir, "ir.avi"), "ir", 20);
            link();
            File.WriteAllText(iniPath, "[vtsfacebase]\nfloatFazhi=85\nhongwaifazhi=80\nhongwaiEnable=1\nlocation_x=10\nlocation_y=10\nlocation_width=10\nlocation_height=10\n");
        }

        public void link()
        {
            StandInCamera.link(Path.Combine(dir, "rgb.avi"), RgbDevice);
            StandInCamera.link(Path.Combine(dir, "ir.avi"), IrDevice);
        }

        public void Dispose()
        {
            File.Delete(RgbDevice);
            File.Delete(IrDevice);
        }
    }

    [CollectionDefinition("cameras")]
    public class CameraCollection : ICollectionFixture<CameraFixture> { }
}
