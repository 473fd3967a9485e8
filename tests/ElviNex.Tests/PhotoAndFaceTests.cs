/*
 * Drives the photo and face-registration dialogs through the page's script objects and checks what
 * they hand back to their callbacks. Each test builds a Page on port 18091 and calls a bound
 * object with a callback that stores its argument in a window property. It then finds the dialog
 * by type, clicks its buttons on the dialog's thread, and polls the window property until it is
 * defined. Camera availability is changed by deleting the CameraFixture device files, and Dispose
 * calls cameras.link() after every test. Face data is set and read directly on
 * VTSFaceCenter.Instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Arcface;
using Aland.Media;
using AlandCommon;
using Elremex.Browser.Common.JsEvent.UI;
using Newtonsoft.Json.Linq;
using VTSFace;
using Xunit;

namespace ElviNex.Tests
{
    [Collection("cameras")]
    public class PhotoAndFaceTests : IDisposable
    {
        private readonly CameraFixture cameras;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own Page, server and UI
        /// thread on the same fixed port, freed again in Dispose.
        /// </summary>
        private readonly Page page = new Page(18091);

        public PhotoAndFaceTests(CameraFixture cameras)
        {
            this.cameras = cameras;
            VTSFaceCenter.Instance.init(cameras.iniPath);
            VTSFaceCenter.Instance.init();
        }

        public void Dispose()
        {
            page.Dispose();
            cameras.link();
        }

        /// <summary>
        /// JSON.stringify of an unset property evaluates to undefined, so waitFor polls until the
        /// callback has stored its object; a callback that never runs fails after 15 s.
        /// </summary>
        private JObject result(string name)
        {
            return JObject.Parse(page.waitFor("JSON.stringify(window." + name + ")"));
        }

        [Fact]
        public void TakePhotoReturnsTheSavedPhotoOrCancelOrNoCamera()
        {
            page.run("ztakePhoto.takePhoto(function (r) { window.photo = r; })");
            TakePhotoUI ui = Page.waitForm<TakePhotoUI>();
            // click waits until PerformClick has run on the dialog's thread; currentBitMap is then
            // polled until set before OK is clicked.
            Page.click(ui, "btTakePhoto");
            Page.waitUntil(() => ui.currentBitMap != null);
            Page.click(ui, "btOk");
            JObject photo = result("photo");
            Assert.True((bool)photo["success"]);
            Assert.Equal("获取成功", (string)photo["msg"]);
            // data is base64 image bytes that must decode to a 240 by 320 bitmap.
            using (Bitmap saved = new Bitmap(new MemoryStream(Convert.FromBase64String((string)photo["data"]))))
            {
                Assert.Equal(new Size(240, 320), saved.Size);
            }

            page.run("ztakePhoto.takePhoto(function (r) { window.cancelled = r; })");
            TakePhotoUI second = Page.waitForm<TakePhotoUI>();
            // Closing without OK must still call back, with the message asserted next.
            second.Invoke(new Action(second.Close));
            Assert.Equal("用户取消", (string)result("cancelled")["msg"]);

            // With the RGB device gone, the video file is linked under another node and the photo
            // must still succeed; finally removes that node even if an assert fails.
            File.Delete(CameraFixture.RgbDevice);
            Cameras.StandInCamera.link(Path.Combine(cameras.dir, "rgb.avi"), "/dev/video59");
            try
            {
                page.run("ztakePhoto.takePhoto(function (r) { window.noRgb = r; })");
                TakePhotoUI third = Page.waitForm<TakePhotoUI>();
                Page.click(third, "btTakePhoto");
                Page.waitUntil(() => third.currentBitMap != null);
                Page.click(third, "btOk");
                Assert.True((bool)result("noRgb")["success"]);
            }
            finally
            {
                File.Delete("/dev/video59");
            }
            // The RGB device and the extra node are already gone, so deleting the IR device leaves
            // no camera.
            File.Delete(CameraFixture.IrDevice);
            page.run("ztakePhoto.takePhoto(function (r) { window.none = r; })");
            Assert.Equal("本机未找到有效的摄像头", (string)result("none")["msg"]);
        }

        [Fact]
        public void RegistersAFaceWithTheVtsEngineAndRefusesOneRegisteredToSomeoneElse()
        {
            page.run("faceop.regesterTsUserFace({ user: '', ret: function (r) { window.noUser = r; } })");
            Assert.Equal("注册人员的人员ID不可为空", (string)result("noUser")["msg"]);

            // FacesData starts empty, so only the face planted below can collide.
            VTSFaceCenter.Instance.FacesData = new Dictionary<string, Dictionary<string, float[]>>();
            page.run("faceop.regesterTsUserFace({ user: 'carol', ret: function (r) { window.registered = r; } })");
            FaceRecognition ui = Page.waitForm<FaceRecognition>();
            Page.waitUntil(() => Page.field<object>(ui, "currentFace") != null);
            float[] face = ((Aland.Media.Face.FaceModel)Page.field<object>(ui, "currentFace")).data;

            // The dialog's own face stored under another user makes btBeginProcess refuse: the
            // dialog stays visible and the callback has not run, which can be checked at once
            // because click waits for the handler.
            VTSFaceCenter.Instance.FacesData["bob"] = new Dictionary<string, float[]> { { "f1", face } };
            Page.click(ui, "btBeginProcess");
            Assert.True(ui.Visible);
            Assert.Equal("undefined", page.run("typeof window.registered"));

            VTSFaceCenter.Instance.FacesData.Remove("bob");
            Page.click(ui, "btBeginProcess");
            JObject registered = result("registered");
            Assert.True((bool)registered["success"]);
            Assert.Equal("carol", (string)registered["data"]["tsUserId"]);
            // 2048 values of 4 bytes each give 8192 decoded feature bytes; photoData is checked
            // only by its first byte.
            Assert.Equal(2048 * 4, EncodeAndDecode.uudecode((string)registered["data"]["feature"]).Length);
            Assert.Equal(0xFF, EncodeAndDecode.uudecode((string)registered["data"]["photoData"])[0]);

            File.Delete(CameraFixture.RgbDevice);
            File.Delete(CameraFixture.IrDevice);
            page.run("faceop.regesterTsUserFace({ user: 'carol', ret: function (r) { window.noCamera = r; } })");
            Assert.Equal("请接入摄像头！", (string)result("noCamera")["msg"]);
        }

        [Fact]
        public void WithAnArcSoftKeyTheRegistrationReportsTheRefusedActivation()
        {
            // A non-empty key makes registration open ArcFaceRecognition; the key is static
            // config, so finally clears it for later tests.
            JallavikSysaniaFaceManagement.arcConfig.config.sdkKey = "any-key";
            try
            {
                page.run("faceop.regesterTsUserFace({ user: 'carol', ret: function (r) { window.arc = r; } })");
                ArcFaceRecognition ui = Page.waitForm<ArcFaceRecognition>();
                Page.waitUntil(() => Page.field<JallavikSysaniaFaceManagement>(ui, "arcInstance") != null);
                // Invoke returns only after the UI thread has run what was queued before it, here
                // the form's Load.
                ui.Invoke(new Action(() => { })); // the form's Load has ended
                Assert.Null(Page.field<object>(ui, "combine"));
                Assert.Equal(IntPtr.Zero, Page.field<JallavikSysaniaFaceManagement>(ui, "arcInstance").arcFaceEngine.arcEngineHandle);
                // Closing this dialog must not call back, so window.arc stays undefined.
                ui.Invoke(new Action(ui.Close));
                Assert.Equal("undefined", page.run("typeof window.arc"));
            }
            finally
            {
                JallavikSysaniaFaceManagement.arcConfig.config.sdkKey = "";
            }
        }
    }
}
