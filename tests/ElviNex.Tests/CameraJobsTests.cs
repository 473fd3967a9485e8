using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Elremex.Camera;
using Elremex.Camera.UI;
using Newtonsoft.Json.Linq;
using OnvifCamera;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// zplayCamera and zCamera with the Hikvision and Dahua stand-ins and the ONVIF camera stand-in.
    /// </summary>
    [Collection("cameras")]
    public class CameraJobsTests : IDisposable
    {
        private readonly Page page = new Page(18093);
        private readonly OnvifCameraServer onvif = new OnvifCameraServer(18094, "admin", "onvif-pass");
        private const string hik = "{ name: 'hik', IP: '127.0.0.1', Port: 8000, Tunnel: 1, Username: 'admin', Password: '12345', Brand: 1 }";
        private const string dahua = "{ name: 'dahua', IP: '127.0.0.1', Port: 37777, Tunnel: 1, Username: 'admin', Password: '12345', Brand: 2 }";
        private const string onvifCamera = "{ name: 'onvif', IP: '127.0.0.1', Port: 18094, Tunnel: 1, Username: 'admin', Password: 'onvif-pass', Brand: 3 }";

        public void Dispose()
        {
            foreach (Form open in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                open.BeginInvoke(new Action(open.Close));
            }
            page.Dispose();
            onvif.Dispose();
        }

        private JObject result(string expression)
        {
            return JObject.Parse(page.waitFor("JSON.stringify(" + expression + ")"));
        }

        [Fact]
        public void PlayShowsEveryBrandLiveAndClosingAnswersClose()
        {
            page.run("zplayCamera.play({ cameras: [], ret: function (r) { window.none = r; } })");
            Assert.Equal("监控数据不可为空", (string)result("window.none")["msg"]);

            page.run("window.played = []; zplayCamera.play({ cameras: [" + hik + ", " + dahua + ", " + onvifCamera + "], infos: [{ key: '地点', value: '大门' }], ret: function (r) { window.played.push(r); } })");
            Assert.Equal("操作成功", (string)result("window.played[0]")["msg"]);
            OpenCameras ui = Page.waitForm<OpenCameras>();
            Assert.Equal("地点：大门", ui.Controls["infos"].Text);
            foreach (CameraView view in ui.views)
            {
                Page.waitUntil(() => view.video.BackgroundImage != null);
            }
            ui.Invoke(new Action(ui.Close));
            JObject closed = result("window.played[1]");
            Assert.True((bool)closed["success"]);
            Assert.Equal("close", (string)closed["data"]["data"]);
            Assert.Equal("", (string)closed["data"]["user"]);
        }

        [Fact]
        public void PlayWithOperationReturnsThePressedButtonsFlag()
        {
            page.run("zplayCamera.playWithOperation({ title: '开门确认', camera: " + hik + ", opList: [{ buttonName: '开门', callbackFlag: 'open', clickClose: true }], ret: function (r) { window.pressed = r; } })");
            CameraOperationModal ui = Page.waitForm<CameraOperationModal>();
            ui.Invoke(new Action(() => ((Button)ui.Controls.Find("open", true)[0]).PerformClick()));
            Assert.Equal("open", (string)result("window.pressed")["data"]);
            Page.waitUntil(() => !ui.Visible);
        }

        [Fact]
        public void PlayBackHikvisionByTimeAndByFileWithItsControls()
        {
            page.run("zCamera.playBack({ camera: " + hik + ", startTime: '2026-12-01 10:00:00', endTime: '2026-12-01 08:00:00', playType: 1, ret: function (r) { window.backwards = r; } })");
            Assert.Equal("结束时间不能小于起始时间", (string)result("window.backwards")["msg"]);
            page.run("zCamera.playBack({ camera: " + hik + ", startTime: 'yesterday', endTime: '2026-12-01 08:00:00', playType: 1, ret: function (r) { window.unparsed = r; } })");
            Assert.Equal("起始时间解析失败", (string)result("window.unparsed")["msg"]);

            page.run("zCamera.playBack({ camera: " + hik + ", startTime: '2026-12-01 08:00:00', endTime: '2026-12-01 09:30:00', playType: 1, ret: function (r) { window.byTime = r; } })");
            Assert.True((bool)result("window.byTime")["success"]);
            PlayBackUI ui = Page.waitForm<PlayBackUI>();
            TrackBar position = Page.field<TrackBar>(ui, "position");
            Page.waitUntil(() => (int)ui.Invoke(new Func<int>(() => position.Value)) > 0);
            ui.Invoke(new Action(() => ((Button)ui.Controls.Find("pause", true)[0]).PerformClick()));
            int paused = ui.camera.getCurrentPlayPosition();
            System.Threading.Thread.Sleep(1500);
            Assert.Equal(paused, ui.camera.getCurrentPlayPosition());
            ui.Invoke(new Action(() => ((Button)ui.Controls.Find("capture", true)[0]).PerformClick()));
            Assert.Equal(0xFF, File.ReadAllBytes(ui.lastPicture)[0]);
            File.Delete(ui.lastPicture);
            ui.Invoke(new Action(ui.Close));

            page.run("zCamera.playBack({ camera: " + hik + ", startTime: '2026-12-01 08:00:00', endTime: '2026-12-01 09:30:00', playType: 2, ret: function (r) { window.byFile = r; } })");
            ui = Page.waitForm<PlayBackUI>();
            Page.waitUntil(() => ui.camera.getCurrentPlayPosition() > 0);
            ui.Invoke(new Action(ui.Close));
            Assert.Empty((System.Collections.IDictionary)typeof(Elremex.Camera.Hik.CHCNetSDK).GetField("finds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null));
        }

        [Fact]
        public void TwoCamerasOfABrandKeepTheirOwnSnapshotsAndVoiceSessions()
        {
            string picture = Path.Combine(Path.GetTempPath(), "elvinex-camera-" + Guid.NewGuid().ToString("N") + ".jpg");
            CameraBase[] dahuas = new[] { 37777, 37778 }.Select(port => new CameraConfig { IP = "127.0.0.1", Port = port, Tunnel = 1, Username = "admin", Password = "12345", Brand = 2 }.getCameraByBrand()).ToArray();
            Assert.All(dahuas, camera => Assert.True(camera.init()));
            dahuas[1].savePicture(picture);
            Assert.True(File.Exists(picture));
            File.Delete(picture);

            var voices = (System.Collections.Generic.HashSet<int>)typeof(Elremex.Camera.Hik.CHCNetSDK).GetField("voiceComs", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            int open = voices.Count;
            CameraBase[] hiks = new[] { 8000, 8001 }.Select(port => new CameraConfig { IP = "127.0.0.1", Port = port, Tunnel = 1, Username = "admin", Password = "12345", Brand = 1 }.getCameraByBrand()).ToArray();
            Assert.All(hiks, camera => Assert.True(camera.startRealPlay(IntPtr.Zero)));
            Assert.Equal(open + 2, voices.Count);
            hiks[0].logOut();
            hiks[1].logOut();
            Assert.Equal(open, voices.Count);
        }

        [Fact]
        public void DahuaAndOnvifPlayBackIsNotSupported()
        {
            foreach (string camera in new[] { dahua, onvifCamera })
            {
                page.run("zCamera.playBack({ camera: " + camera + ", startTime: '2026-12-01 08:00:00', endTime: '2026-12-01 09:00:00', playType: 1, ret: function (r) { window.other = r; } })");
                PlayBackUI ui = Page.waitForm<PlayBackUI>();
                Page.waitUntil(() => (ui.camera.config.Message ?? "").Contains("不支持"));
                ui.Invoke(new Action(ui.Close));
                Page.waitUntil(() => !ui.Visible);
            }
        }

        [Fact]
        public void SnapshotsAndRecordingsOfEachBrand()
        {
            string dir = Path.Combine(Path.GetTempPath(), "elvinex-camera-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (int brand in new[] { 1, 2, 3 })
            {
                CameraBase camera = new CameraConfig { name = "c" + brand, IP = "127.0.0.1", Port = brand == 3 ? 18094 : 8000, Tunnel = 1, Username = "admin", Password = brand == 3 ? "onvif-pass" : "12345", Brand = brand }.getCameraByBrand();
                Assert.True(camera.init());
                string picture = Path.Combine(dir, brand + ".jpg");
                camera.savePicture(picture);
                Assert.Equal(0xD8FF, BitConverter.ToUInt16(File.ReadAllBytes(picture), 0));
                if (brand != 3)
                {
                    string video = Path.Combine(dir, brand + ".mjpg");
                    camera.startRecordVideo(video);
                    System.Threading.Thread.Sleep(1000);
                    camera.stopRecordVideo();
                    Assert.True(new FileInfo(video).Length > 1000);
                }
                camera.logOut();
            }
            CameraBase refused = new CameraConfig { IP = "127.0.0.1", Port = 18094, Username = "admin", Password = "wrong", Brand = 3 }.getCameraByBrand();
            refused.savePicture(Path.Combine(dir, "refused.jpg"));
            Assert.StartsWith("Onvif:", refused.config.Message);
            Assert.False(File.Exists(Path.Combine(dir, "refused.jpg")));
            Assert.Throws<NotSupportedException>(() => refused.startRecordVideo(Path.Combine(dir, "x.mjpg")));
        }
    }
}
