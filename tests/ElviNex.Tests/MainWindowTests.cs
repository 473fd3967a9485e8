/*
 * Starts frmChrome the way the program does, on a background STA thread running Application.Run.
 * It runs against a WebAppServer on port 18090 that serves a per-test copy of data.json, and
 * config.ini is rewritten from a saved shipped copy before each start. Tests watch the
 * FrameLoadEnd events gathered in loads, the simulated serial lines and the ini file. When a page
 * has loaded with status 200, close waits for the fingerprint module's port to close before
 * closing the window. Dispose closes any open window, stops the server and restores the shipped
 * config.ini.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlandCommon;
using Aland.Device;
using CefSharp;
using Elremex.Browser;
using Elremex.Browser.Services;
using HZH_Controls;
using Newtonsoft.Json.Linq;
using WebApp;
using Xunit;
using Zallaro.Serial;

namespace ElviNex.Tests
{
    /// <summary>
    /// frmChrome as Program starts it, on its own UI thread, against the web app stand-in and the device simulators.
    /// </summary>
    [Collection("serial")]
    public class MainWindowTests : IDisposable
    {
        private readonly SerialLines lines;
        private readonly WebAppServer server;
        /// <summary>
        /// The shipped copy is saved next to it as config.ini.shipped in the constructor; start and
        /// Dispose copy it back.
        /// </summary>
        private readonly string iniPath = Path.Combine(ApplicationFilePath.configPath, "config.ini");
        /// <summary>
        /// A unique copy, so the server's writes never touch the data.json beside the executable.
        /// </summary>
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), "elvinex-web-" + Guid.NewGuid().ToString("N") + ".json");
        private frmChrome window;
        private ZChrome browser;
        /// <summary>
        /// Filled on the browser's thread and read on the test thread, so every access takes a lock
        /// on the list.
        /// </summary>
        private readonly List<FrameLoadEndEventArgs> loads = new List<FrameLoadEndEventArgs>();

        public MainWindowTests(SerialLines lines)
        {
            this.lines = lines;
            File.Copy(Path.Combine(ApplicationFilePath.executePath, "data.json"), dataFile);
            server = new WebAppServer(18090, dataFile);
            // Overwrite is on because an earlier run may have left a .shipped file behind.
            File.Copy(Path.Combine(ApplicationFilePath.executePath, "config", "config.ini"), iniPath + ".shipped", true);
        }

        private void start(bool dev, string autoStart = "0")
        {
            // Restored before the edits, so settings written by an earlier test do not carry over.
            File.Copy(iniPath + ".shipped", iniPath, true);
            IniFileHelper.WriteString("BrowserConfig", "homeUrl", server.baseUrl + "jallavikLogin.do?login", iniPath);
            IniFileHelper.WriteString("BrowserConfig", "autoStart", autoStart, iniPath);
            // The app's port is set to the simulated serial line's name.
            IniFileHelper.WriteString("SerialPortConfig", "PortName", SerialPortConfig.instance.PortName, iniPath);
            // a fresh start: no fingerprint module open yet, the window's static semaphores new
            foreach (string name in new[] { "semaphore", "useWaiting" })
            {
                // Fresh private static semaphores, so a window closed by an earlier test cannot
                // leave one taken. A renamed field would make GetField return null and SetValue
                // throw.
                typeof(frmChrome).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new Semaphore(1, 1));
            }
            DeviceCenter.Instance.syFinger?.close();
            // Cleared by reflection, so downloaded() stays false until this start creates a new
            // module.
            typeof(DeviceCenter).GetProperty("syFinger").SetValue(DeviceCenter.Instance, null);
            frmChrome.homeUrl = "";
            frmChrome.externDev = dev;
            MonoHost.UiThreadPatch.Enable();
            ManualResetEvent shown = new ManualResetEvent(false);
            Thread ui = new Thread(() =>
            {
                window = new frmChrome();
                browser = field<ZChrome>("chromeBrowser");
                // The handler runs off the UI thread, hence the lock shared with waitLoad and
                // close.
                browser.FrameLoadEnd += (s, e) => { lock (loads) loads.Add(e); };
                window.Shown += (s, e) => shown.Set();
                Application.Run(window);
            });
            // WinForms and the browser control need an STA thread. IsBackground keeps a window
            // left open from holding the test process alive.
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(shown.WaitOne(20000));
        }

        private T field<T>(string name)
        {
            return Page.field<T>(window, name);
        }

        private void click(string menuItem)
        {
            // PerformClick runs on the window's thread through Invoke.
            window.Invoke(new Action(() => field<ToolStripMenuItem>(menuItem).PerformClick()));
        }

        /// <summary>
        /// Polls 200 times at 50 ms, about 10 s, and returns the count-th load (1-based);
        /// waitLoad(2) returns loads[1].
        /// </summary>
        private FrameLoadEndEventArgs waitLoad(int count)
        {
            for (int i = 0; i < 200; i++)
            {
                lock (loads)
                {
                    if (loads.Count >= count)
                    {
                        return loads[count - 1];
                    }
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("page load " + count);
        }

        private static void waitUntil(Func<bool> condition, int ms = 10000)
        {
            Page.waitUntil(condition, ms);
        }

        /// <summary>
        /// The login page's template download into the module has ended (the module's line is closed again).
        /// </summary>
        private bool downloaded()
        {
            // False until the module object exists, then true once its serial port has closed
            // again after the download.
            return DeviceCenter.Instance.syFinger != null && !DeviceCenter.Instance.syFinger.iFingerFactory.serialPort.IsOpen;
        }

        /// <summary>
        /// Closes the window once the login page's template download into the module has ended.
        /// </summary>
        private void close()
        {
            bool loggedIn;
            lock (loads)
            {
                // Only a 200 load starts the download; after a 503 nothing would close the port
                // and the wait would time out.
                loggedIn = loads.Any(l => l.HttpStatusCode == 200);
            }
            if (loggedIn)
            {
                waitUntil(downloaded, 20000);
            }
            window.Invoke(new Action(window.Close));
        }

        public void Dispose()
        {
            try
            {
                if (window != null && !window.IsDisposed)
                {
                    close();
                }
            }
            finally
            {
                // Runs even if closing throws, so the port is freed and config.ini is restored for
                // the next test.
                server.Dispose();
                File.Copy(iniPath + ".shipped", iniPath, true);
            }
        }

        [Fact]
        public void StartsLoadsTheLoginPageAndDownloadsTheUsersFingerprintsIntoTheModule()
        {
            // Cleared so that slot 1 matching admin proves the download wrote it.
            lines.sy.templates.Clear();
            start(false);
            Assert.Equal("ElviNex_" + typeof(frmChrome).Assembly.GetName().Version, (string)window.Invoke(new Func<string>(() => window.Text)));
            FrameLoadEndEventArgs login = waitLoad(1);
            Assert.Equal(200, login.HttpStatusCode);
            Assert.EndsWith("jallavikLogin.do?login", login.Url);
            Assert.Equal(new[] { "admin", "guard" }, ServiceCenter.Instance.sysUsers.Keys.OrderBy(k => k));
            Assert.True(ServiceCenter.hasCallGetUserFun);

            byte[] admin = EncodeAndDecode.uudecode((string)server.read()["users"][0]["fingerInfoList"]["1"]);
            waitUntil(downloaded, 20000);
            Assert.Equal(admin, lines.sy.templates[1]);
            Assert.Equal(6, lines.sy.registers[4]);

            browser.run("cef.doTest(function (m) { window.got = m; }); cef.doTest1({ msg: 'hi' });");
            // doTest's callback stores the message; polling waits for the round trip through the
            // bound object.
            waitUntil(() => browser.run("window.got") == "测试");
        }

        [Fact]
        public void ServerErrorsShowTheWaitPanelUntilTheLoginPageLoadsAgainOnRefresh()
        {
            JObject data = server.read();
            // The maintenance flag makes the server answer the login page with 503.
            data["maintenance"] = true;
            server.write(data);
            start(false);
            Assert.Equal(503, waitLoad(1).HttpStatusCode);
            // The wait panel is looked up by name across all child controls, on the UI thread.
            waitUntil(() => (bool)window.Invoke(new Func<bool>(() => window.Controls.Find(ControlHelper.ProcessPanelName, true).Any())));

            data["maintenance"] = false;
            server.write(data);
            // The refresh menu reloads; with maintenance off the second load returns 200.
            click("toolF5");
            Assert.Equal(200, waitLoad(2).HttpStatusCode);
            waitUntil(() => !(bool)window.Invoke(new Func<bool>(() => window.Controls.Find(ControlHelper.ProcessPanelName, true).Any())));
        }

        [Fact]
        public void ClosingDeletesTheSessionCookiesAndKeepsTheOthers()
        {
            start(false);
            waitLoad(1);
            // Cookies are read only after the window's close has run.
            close();
            var names = new List<string>();
            Cef.GetGlobalCookieManager().VisitAllCookies(new Visitor(names));
            Assert.Contains("language", names);
            Assert.DoesNotContain("JSESSIONID", names);
            Assert.DoesNotContain("ZTOEKN", names);
        }

        private class Visitor : ICookieVisitor
        {
            private readonly List<string> names;
            public Visitor(List<string> names) { this.names = names; }
            /// <summary>
            /// Returning true keeps the visit going over every cookie; deleteCookie stays false so
            /// nothing is removed.
            /// </summary>
            public bool Visit(CefSharp.Cookie cookie, int count, int total, ref bool deleteCookie) { names.Add(cookie.Name); return true; }
            public void Dispose() { }
        }

        [Fact]
        public void DeveloperMenusOpenTheConsoleAndEmptyTheModuleAndTheHelpMenuStopsTheAlarm()
        {
            start(false);
            // Started with dev false, the developer menu is not available.
            Assert.False((bool)window.Invoke(new Func<bool>(() => field<ToolStripMenuItem>("toolDev").Available)));
            waitLoad(1);
            close();
            // Cleared so waitLoad(1) counts the second window's first load, not the first
            // window's.
            loads.Clear();
            start(true, "1");
            Assert.True(ApplicationInfo.isSeted);
            waitLoad(1);
            waitUntil(downloaded, 20000);

            click("toolDev");
            Form devTools = null;
            waitUntil(() => (devTools = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Name == "DevTools")) != null);
            devTools.Invoke(new Action(() =>
            {
                TextBox input = (TextBox)devTools.Controls["input"];
                input.Text = "cef.doTest(function (m) { window.fromConsole = m; })";
                // OnKeyDown is protected, so Enter is simulated by invoking it through reflection.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(input, new object[] { new KeyEventArgs(Keys.Enter) });
                devTools.Close();
            }));
            waitUntil(() => browser.run("window.fromConsole") == "测试");

            // A template in slot 5 makes the emptying visible as a count of 0.
            lines.sy.templates[5] = new byte[] { 1, 2, 3 };
            click("tool_Sy_Dev");
            waitUntil(() => lines.sy.templates.Count == 0);

            // Cleared so that finding 0x04 shows this menu sent it.
            lines.board.commands.Clear();
            click("关闭联动报警ToolStripMenuItem");
            waitUntil(() => lines.board.commands.Contains(0x04));
        }

        [Fact]
        public void SettingsDialogsSaveToConfigIni()
        {
            // No window is started here; the dialogs are created directly against the restored
            // config.ini.
            File.Copy(iniPath + ".shipped", iniPath, true);
            frmChrome.homeUrl = server.baseUrl + "jallavikLogin.do?login";
            using (Setting.BasicSetting basic = new Setting.BasicSetting())
            {
                basic.Show();
                basic.Controls.Find("softName", true)[0].Text = "值守端";
                ((Button)basic.Controls["save"]).PerformClick();
            }
            // no interface address set: the platform is still the home URL's, as at start
            Assert.Equal(frmChrome.homeUrl, BrowserConfig.Instance.apiUrl);
            using (Setting.ChartSetting chart = new Setting.ChartSetting())
            {
                chart.Show();
                chart.Controls.Find("answerCallWatingTime", true)[0].Text = "15";
                ((Button)chart.Controls["save"]).PerformClick();
            }
            Assert.Equal("值守端", IniFileHelper.GetString("BrowserConfig", "softName", "", iniPath));
            Assert.Equal(15, IniFileHelper.GetInt("BrowserConfig", "answerCallWatingTime", 0, iniPath));
            // Saving updates the in-memory BrowserConfig as well as the ini file.
            Assert.Equal(15, BrowserConfig.Instance.answerCallWatingTime);
            Assert.Equal(frmChrome.homeUrl, BrowserConfig.Instance.apiUrl);
        }

        [Fact]
        public void WindowOpenLoadsInTheSameBrowserAndDownloadsGoToDocuments()
        {
            start(false);
            waitLoad(1);
            // The popup loads in the same browser, so it shows up as the second FrameLoadEnd.
            browser.run("window.open('/loginController.do?login')");
            Assert.EndsWith("loginController.do?login", waitLoad(2).Url);
            // Personal is the user's Documents folder, where the download is expected to land.
            string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "report-" + Guid.NewGuid().ToString("N") + ".txt");
            browser.Load(server.baseUrl + "download/" + Path.GetFileName(file));
            waitUntil(() => File.Exists(file));
            File.Delete(file);
        }
    }
}
