using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlandCommon;
using AlandCommon.Serializ;
using Landevia.Model;
using Landevia.Model.Acc;
using Landevia.Model.Monitor;
using Xunit;

namespace ElviNex.Tests
{
    public class CommonTests
    {
        /// <summary>
        /// Each call gets its own directory, so the files written next to config.ini by one test
        /// never meet those of another.
        /// </summary>
        private static string tempIni(string text)
        {
            string dir = Path.Combine(Path.GetTempPath(), "elvinex-ini-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string ini = Path.Combine(dir, "config.ini");
            File.WriteAllText(ini, text);
            return ini;
        }

        [Fact]
        public void UuencodeRoundTripsATemplate()
        {
            // (i * 31 + 5) wraps at 256, so i = 1 gives 36 and i = 9 gives 284 - 256 = 28. Because
            // 31 is odd, every byte value occurs, twice over 512 bytes.
            byte[] template = Enumerable.Range(0, 512).Select(i => (byte)(i * 31 + 5)).ToArray();
            string text = EncodeAndDecode.uuencode(template);
            // Encoded text may hold only characters 0x20 to 0x60, plus the newlines between lines.
            Assert.DoesNotContain(text, c => c > 0x60 || (c < 0x20 && c != '\n'));
            Assert.Equal(template, EncodeAndDecode.uudecode(text));
            // One byte is shorter than a 3-byte group, and it must still decode to exactly one
            // byte.
            Assert.Equal(new byte[] { 1 }, EncodeAndDecode.uudecode(EncodeAndDecode.uuencode(new byte[] { 1 })));
        }

        [Fact]
        public void IniValuesFallBackToTheirDefaultsAndWritesKeepOtherSections()
        {
            // BaudRate is commented out with ';', so reads must fall back to the default. The
            // [other] section must survive the writes below.
            string ini = tempIni("[YkusSerialPortConfig]\nPortName=/dev/ttyX\n; BaudRate=9600\n\n[other]\nkey=1\n");
            Assert.Equal(57600, IniFileHelper.GetInt("YkusSerialPortConfig", "BaudRate", 57600, ini));
            Assert.Equal("", IniFileHelper.GetString("missing", "PortName", "", ini));

            IniFileHelper.WriteInt("YkusSerialPortConfig", "BaudRate", 9600, ini);
            IniFileHelper.WriteBool("new", "flag", true, ini);
            Assert.Equal(9600, IniFileHelper.GetInt("YkusSerialPortConfig", "BaudRate", 57600, ini));
            Assert.True(IniFileHelper.GetBool("new", "flag", false, ini));
            Assert.Equal(1, IniFileHelper.GetInt("other", "key", 0, ini));
            Assert.Equal("/dev/ttyX", IniFileHelper.GetString("YkusSerialPortConfig", "PortName", "", ini));
        }

        [Fact]
        public void AnHttpStreamPartThatIsNoPictureIsSkipped()
        {
            // The fixed port 18097 must be free. The listener serves a single multipart response.
            System.Net.HttpListener listener = new System.Net.HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:18097/");
            listener.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                System.Net.HttpListenerContext context = listener.GetContext();
                context.Response.ContentType = "multipart/x-mixed-replace; boundary=frame";
                MemoryStream jpeg = new MemoryStream();
                using (System.Drawing.Bitmap picture = new System.Drawing.Bitmap(8, 8))
                {
                    picture.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                // The 3-byte part comes first and claims to be a JPEG. An 8-pixel-wide frame can
                // then only mean the player skipped it and went on to the real picture.
                foreach (byte[] part in new[] { new byte[] { 1, 2, 3 }, jpeg.ToArray() })
                {
                    byte[] head = System.Text.Encoding.ASCII.GetBytes("--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + part.Length + "\r\n\r\n");
                    context.Response.OutputStream.Write(head, 0, head.Length);
                    context.Response.OutputStream.Write(part, 0, part.Length);
                }
                context.Response.Close();
            });
            Elremex.Video.Zffmpeg.VideoPlayer player = new Elremex.Video.Zffmpeg.VideoPlayer();
            System.Drawing.Bitmap frame = null;
            player.newFrame += f => frame = f;
            Assert.True(player.play(new System.Windows.Forms.Panel(), "http://127.0.0.1:18097/", false));
            Page.waitUntil(() => frame != null, 5000);
            Assert.Equal(8, frame.Width);
            player.Stop();
            listener.Stop();
        }

        [Fact]
        public void LandeviaConfigLoadsItsSettingsAndDeviceFiles()
        {
            // The password is stored encrypted in the ini, and init must hand back the plain text.
            string ini = tempIni("[landevia]\nserverUrl=http://127.0.0.1:8080\nautoMonitor=0\nserverPassword=" + EncodeAndDecode.ConfigEncrypt("s3cret") + "\n");
            string dir = Path.GetDirectoryName(ini);
            // These files sit in the ini's own directory, and the asserts below expect init to
            // load them from there.
            SerializObject.Serialize(Path.Combine(dir, "camera.i"), new Dictionary<string, CameraVo> { { "c1", new CameraVo() } });
            SerializObject.Serialize(Path.Combine(dir, "accdev.i"), new Dictionary<string, AccDevVo> { { "d1", new AccDevVo { deviceName = "door" } } });

            LandeviaConfig.Instance.init(ini);

            Assert.Equal("http://127.0.0.1:8080", LandeviaConfig.Instance.serverUrl);
            Assert.Equal("s3cret", LandeviaConfig.Instance.serverPassword);
            // Encrypting the same text twice gives different output, so only the decrypted value
            // can be compared.
            Assert.NotEqual(EncodeAndDecode.ConfigEncrypt("s3cret"), EncodeAndDecode.ConfigEncrypt("s3cret"));
            Assert.False(LandeviaConfig.Instance.autoMonitor);
            // audioMentionUser is not in the ini, so true is its default.
            Assert.True(LandeviaConfig.Instance.audioMentionUser);
            Assert.Equal("door", LandeviaConfig.Instance.accDevDic["d1"].deviceName);
            Assert.True(LandeviaConfig.Instance.monitorDic.ContainsKey("c1"));
        }
    }
}
