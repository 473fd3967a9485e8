/*
 * Drives the page's finger JavaScript object through a Page on port 18092 and checks three things:
 * the result each callback stores in a window global, the effects on the simulated serial lines
 * (lines.sy for the fingerprint module, lines.board for the relay board), and the web app data
 * read through page.server. The constructor decodes the first server user's fingerprint template
 * into admin, seeds it as module slot 1 and makes the module report no finger. Only then does it
 * initialise ServiceCenter, so each test starts from one known template. Tests that need a finger
 * on the reader swap lines.sy.press for a delegate returning a template. Dispose undoes that,
 * closes visible modal dialogs and puts FingerprintModule back to 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aland.Media;
using AlandCommon;
using Cameras;
using Elremex.Browser;
using Elremex.Browser.Common.JsEvent.Lkus;
using Elremex.Browser.Common.JsEvent.UI;
using Elremex.Browser.Services;
using FingerReader;
using Newtonsoft.Json.Linq;
using OpenCvSharp;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// The page's finger object, with the fingerprint module and relay board simulators, the stand-in cameras and the web app.
    /// </summary>
    [Collection("serial")]
    public class FingerJobsTests : IClassFixture<CameraFixture>, IDisposable
    {
        private readonly SerialLines lines;
        /// <summary>
        /// Port 18092 differs from the other test classes' servers (18090, 18095, 18096), so their
        /// web apps do not collide.
        /// </summary>
        private readonly Page page = new Page(18092);
        /// <summary>
        /// Decoded template of the first server user; it seeds module slot 1 and is also returned
        /// as the pressed finger when a test needs a match.
        /// </summary>
        private readonly byte[] admin;

        public FingerJobsTests(SerialLines lines, CameraFixture cameras)
        {
            this.lines = lines;
            VTSFace.VTSFaceCenter.Instance.init(cameras.iniPath);
            VTSFace.VTSFaceCenter.Instance.init();
            // 1 selects the serial fingerprint module; tests that set 0 switch to the USB reader
            // path.
            BrowserConfig.Instance.FingerprintModule = 1;
            // Three allowed attempts; the password test relies on the dialog closing after its
            // third wrong entry.
            BrowserConfig.Instance.VerifyTheNumber = 3;
            // Key "1" of fingerInfoList is the finger index, which is why the template goes into
            // module slot 1 below.
            admin = EncodeAndDecode.uudecode((string)page.server.read()["users"][0]["fingerInfoList"]["1"]);
            // Cleared first so templates enrolled by an earlier test on the shared serial lines do
            // not leak into this one.
            lines.sy.templates.Clear();
            lines.sy.templates[1] = admin;
            // A null press means no finger on the reader, so a dialog that waits for a finger
            // stays open until a test acts on it.
            lines.sy.press = () => null;
            lines.quiet();
            // Initialised after the module and server data are set, so it starts from this test's
            // state.
            ServiceCenter.Instance.init();
        }

        public void Dispose()
        {
            lines.sy.press = () => null;
            // ToList snapshots the open forms before any is closed. BeginInvoke posts Close to
            // each form's own thread without blocking on its modal loop.
            foreach (Form open in Application.OpenForms.OfType<Form>().Where(f => f.Visible && f.Modal).ToList())
            {
                open.BeginInvoke(new Action(open.Close));
            }
            page.Dispose();
            // Some tests switch to the USB reader (0); restoring 1 keeps the next test on the
            // serial module.
            BrowserConfig.Instance.FingerprintModule = 1;
        }

        private JObject result(string name)
        {
            // Each callback stores its result in window.<name>; this polls the stringified global
            // for up to 30 000 ms and parses it.
            return JObject.Parse(page.waitFor("JSON.stringify(window." + name + ")", 30000));
        }

        private static void type(Form form, string box, string text, string button)
        {
            // The text is set on the form's own thread before the button is clicked, so the click
            // sees the new value.
            Page.onThreadOf(form, () => Page.field<TextBox>(form, box).Text = text);
            Page.click(form, button);
        }

        [Fact]
        public void VerifyUserByFingerprintReturnsTheUser()
        {
            // The pressed template equals slot 1's, so opType '0' resolves the finger to "admin"
            // without any dialog.
            lines.sy.press = () => admin;
            page.run("finger.verifyUser({ assignedUsers: [], opType: '0', businessTypeInfo: '开门', ret: function (r) { window.byFinger = r; } })");
            JObject verified = result("byFinger");
            Assert.True((bool)verified["success"]);
            Assert.Equal("admin", (string)verified["data"]);
        }

        [Fact]
        public void VerifyUserByFaceReturnsTheAssignedUserWhoseFaceTheServerHolds()
        {
            float[] face;
            using (Mat picture = StandInCamera.picture("face"))
            {
                face = FaceManagement.Instance.getFaceModel(Arcface.ImageUtils.matToBytes(picture)).data;
            }
            // Four bytes per float; for example, a 512-float model gives a 2048-byte feature, and
            // BlockCopy counts in bytes.
            byte[] feature = new byte[face.Length * 4];
            Buffer.BlockCopy(face, 0, feature, 0, feature.Length);
            JObject data = page.server.read();
            // The second server user gets this face so that verification can match the camera
            // picture.
            data["users"][1]["faceInfoList"] = new JObject { ["f1"] = EncodeAndDecode.uuencode(feature) };
            page.server.write(data);
            // Re-initialised so the face just written to the server data is loaded.
            ServiceCenter.Instance.init();

            page.run("finger.verifyUser({ assignedUsers: ['guard'], opType: '2', businessTypeInfo: '开门', ret: function (r) { window.byFace = r; } })");
            FacesAndFingerAndPwd ui = Page.waitForm<FacesAndFingerAndPwd>();
            // Waits for the face camera to initialise before starting the process.
            Page.waitUntil(() => FaceManagement.Instance.camera != null && FaceManagement.Instance.camera.initSuccess);
            Page.click(ui, "btBeginProcess");
            Assert.Equal("guard", (string)result("byFace")["data"]);
        }

        [Fact]
        public void VerifyUserByPasswordUploadsTheScreenshotOfAFailureAndClosesAfterTheLimit()
        {
            page.run("finger.verifyUser({ assignedUsers: ['guard'], opType: '1', businessTypeInfo: '开门', ret: function (r) { window.byPwd = r; } })");
            FacesAndFingerAndPwd ui = Page.waitForm<FacesAndFingerAndPwd>();
            // Only guard is assigned, and 123456 is the password accepted for admin in the last
            // test, so this entry fails and uploads one screenshot.
            type(ui, "txtPwd", "123456", "btCheckPwd");
            Page.waitUntil(() => ((JArray)page.server.read()["screenshots"]).Count == 1);
            JObject shot = (JObject)page.server.read()["screenshots"][0];
            Assert.Equal(20, (int)shot["busType"]);
            // The subtitle is the businessTypeInfo followed by the failure suffix.
            Assert.Equal("开门 错误！", (string)shot["mediaData"][0]["subTitle"]);
            // The password that passes for guard; it ends the first call with guard as the result.
            type(ui, "txtPwd", "654321", "btCheckPwd");
            Assert.Equal("guard", (string)result("byPwd")["data"]);

            page.run("finger.verifyUser({ assignedUsers: ['guard'], opType: '1', businessTypeInfo: '开门', ret: function (r) { window.never = r; } })");
            ui = Page.waitForm<FacesAndFingerAndPwd>();
            // Three wrong entries reach VerifyTheNumber = 3, so the dialog closes and ret is never
            // called, leaving window.never undefined.
            for (int i = 0; i < 3; i++)
            {
                type(ui, "txtPwd", "wrong", "btCheckPwd");
            }
            Page.waitUntil(() => !ui.Visible);
            Assert.Equal("undefined", page.run("typeof window.never"));
        }

        [Fact]
        public void VerifyUserByPwdOrFingerPassesAListedUserAndFailsOthers()
        {
            // An empty userlist is refused at once with a message; no dialog opens.
            page.run("finger.verifyUserByPwdOrFinger({ userlist: [], opType: '1', ret: function (r) { window.empty = r; } })");
            Assert.Equal("指定人员的ID不可为空", (string)result("empty")["msg"]);

            lines.sy.press = () => admin;
            page.run("finger.verifyUserByPwdOrFinger({ userlist: ['admin'], opType: '1', ret: function (r) { window.listed = r; } })");
            Assert.Equal("admin", (string)result("listed")["data"]);

            // With no finger pressed the dialog opens. 654321 is guard's password, not the listed
            // admin's, so closing the dialog yields the failure message.
            lines.sy.press = () => null;
            page.run("finger.verifyUserByPwdOrFinger({ userlist: ['admin'], opType: '1', ret: function (r) { window.wrong = r; } })");
            VerifyFingerOrPwdByUser ui = Page.waitForm<VerifyFingerOrPwdByUser>();
            type(ui, "txtPwd", "654321", "btCheckPwd");
            ui.Invoke(new Action(ui.Close));
            Assert.Equal("验证失败", (string)result("wrong")["msg"]);
        }

        [Fact]
        public void RegisterFingerEnrolsAtTheIndexAndDeletingRemovesIt()
        {
            // 400 deterministic bytes; the cast wraps modulo 256, e.g. i = 30 gives 337, stored as
            // 81.
            byte[] carol = Enumerable.Range(0, 400).Select(i => (byte)(i * 11 + 7)).ToArray();
            lines.sy.press = () => carol;
            page.run("finger.registerFinger({ user: 'carol', fingerIndex: 7, ret: function (r) { window.enrolled = r; } })");
            JObject enrolled = result("enrolled");
            Assert.True((bool)enrolled["success"]);
            Assert.Equal("carol", (string)enrolled["data"]["user"]);
            Assert.Equal(carol, EncodeAndDecode.uudecode((string)enrolled["data"]["data"]));
            // The module slot is the fingerIndex, 7.
            Assert.Equal(carol, lines.sy.templates[7]);
            // 80 is the match threshold passed to the lookup; the new template maps back to its
            // user.
            Assert.Equal("carol", Aland.Device.DeviceCenter.Instance.getUserByFinger(carol, 80));

            page.run("finger.delTheTemplateByFingerID({ fingerIndex: 7, ret: function (r) { window.deleted = r; } })");
            Assert.True((bool)result("deleted")["success"]);
            Assert.False(lines.sy.templates.ContainsKey(7));

            // Switching to the USB reader (0) and clearing the cached FingerOperation makes the
            // delete run outside the serial module, which answers with a message.
            BrowserConfig.Instance.FingerprintModule = 0;
            Elremex.Browser.Common.JsEvent.UI.FingerOperation.Instance = null;
            page.run("finger.delTheTemplateByFingerID({ fingerIndex: 7, ret: function (r) { window.notSy = r; } })");
            Assert.Equal("非送检模块", (string)result("notSy")["msg"]);
        }

        [Fact]
        public void RegisterFingerWithTheUsbReaderCombinesThreeCaptures()
        {
            BrowserConfig.Instance.FingerprintModule = 0;
            Elremex.Browser.Common.JsEvent.UI.FingerOperation.Instance = null;
            // A unique temp file; UsbFingerReader.fingerFile makes the reader's captures come from
            // this file.
            string file = Path.Combine(Path.GetTempPath(), "elvinex-finger-" + Guid.NewGuid().ToString("N"));
            byte[] dave = Enumerable.Range(0, 300).Select(i => (byte)(i * 13 + 1)).ToArray();
            File.WriteAllBytes(file, dave);
            UsbFingerReader.fingerFile = file;
            try
            {
                page.run("finger.registerFinger({ user: 'dave', fingerIndex: 8, ret: function (r) { window.usb = r; } })");
                JObject enrolled = result("usb");
                Assert.True((bool)enrolled["success"]);
                // Every capture reads the same bytes, so the enrolled template equals the file
                // content.
                Assert.Equal(dave, EncodeAndDecode.uudecode((string)enrolled["data"]["data"]));

                // The file now holds admin's template, which the system already has, so enrolment
                // is refused with the lbInfo message.
                File.WriteAllBytes(file, admin);
                page.run("finger.registerFinger({ user: 'eve', fingerIndex: 9, ret: function (r) { window.taken = r; } })");
                Elremex.Browser.Common.JsEvent.UI.FingerOperation ui = Page.waitForm<Elremex.Browser.Common.JsEvent.UI.FingerOperation>();
                Page.waitUntil(() => Page.field<Label>(ui, "lbInfo").Text == "该指纹已经存储于系统中,请更换手指");
                System.Threading.Thread.Sleep(1000);
                Page.click(ui, "btClose");
                // Closing the dialog returns the cancel message instead of a template.
                Assert.Equal("取消", (string)result("taken")["msg"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void OpenAndCloseTheRelayBoard()
        {
            page.run("finger.openYkus({ openType: 1, ret: function (r) { window.coupleOpen = r; } })");
            // openType 1 answers with data "1" for both open and close.
            Assert.Equal("1", (string)result("coupleOpen")["data"]);
            page.run("finger.closeYkus({ openType: 1, ret: function (r) { window.coupleClose = r; } })");
            Assert.Equal("1", (string)result("coupleClose")["data"]);
            page.run("finger.openYkus({ openType: 0, ret: function (r) { window.plainOpen = r; } })");
            Assert.True((bool)result("plainOpen")["success"]);
            // openType 0 switches the simulated board's relay on.
            Page.waitUntil(() => lines.board.relayOn);

            LkusBusiness board = LkusBusiness.Instance;
            // With no LkusBusiness instance, closing is refused; the instance is put back in
            // finally so later tests keep the board.
            LkusBusiness.Instance = null;
            try
            {
                page.run("finger.closeYkus({ openType: 0, ret: function (r) { window.noBoard = r; } })");
                Assert.Equal("不允许操作", (string)result("noBoard")["msg"]);
            }
            finally
            {
                LkusBusiness.Instance = board;
            }
        }

        [Fact]
        public void VerifyFingerOrPwdVerifiesAPasswordWithTheUsersRights()
        {
            VerifyFingerOrPwd ui = null;
            // ShowDialog blocks until the dialog closes, so it runs on its own thread while the
            // test thread types into it.
            System.Threading.Thread dialog = new System.Threading.Thread(() =>
            {
                ui = new VerifyFingerOrPwd(new List<string> { "admin", "guard" }, 2);
                ui.ShowDialog();
            });
            dialog.Start();
            Page.waitUntil(() => ui != null && ui.Visible);
            type(ui, "txtPwd", "654321", "btCheckPwd");
            // 654321 passes for guard but not with the rights this dialog checks, so the dialog
            // stays open.
            Assert.True(ui.Visible);
            type(ui, "txtPwd", "123456", "btCheckPwd");
            // 123456 is accepted; the dialog closes, its thread ends within 10 s, and verifyUser
            // names admin.
            Assert.True(dialog.Join(10000));
            Assert.Equal("admin", ui.verifyUser);
        }
    }
}
