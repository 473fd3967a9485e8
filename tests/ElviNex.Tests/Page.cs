using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AlandCommon;
using Elremex.Browser;
using WebApp;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// A page of the web app stand-in in ZChrome, with the bound objects as initChrome registers them, on its own UI thread,
    /// which also shows the bound objects' dialogs (as the launcher has it).
    /// </summary>
    public class Page : IDisposable
    {
        public WebAppServer server { get; }
        public ZChrome browser { get; private set; }
        private Form form;

        public Page(int port)
        {
            // Each page gets its own copy of data.json, so one test's changes never reach another
            // page's server.
            string data = Path.Combine(Path.GetTempPath(), "elvinex-web-" + Guid.NewGuid().ToString("N") + ".json");
            File.Copy(Path.Combine(ApplicationFilePath.executePath, "data.json"), data);
            server = new WebAppServer(port, data);
            // Set before the browser exists so the bound objects call this page's server.
            BrowserConfig.Instance.apiUrl = server.baseUrl;
            MonoHost.UiThreadPatch.Enable();
            ManualResetEvent loaded = new ManualResetEvent(false);
            // The form and browser are created on the thread that runs their message loop.
            // WinForms needs STA there. IsBackground keeps a hung loop from holding the test
            // process open.
            Thread ui = new Thread(() =>
            {
                form = new Form { Width = 800, Height = 600 };
                browser = new ZChrome(server.baseUrl + "jallavikLogin.do?login");
                browser.FrameLoadEnd += (s, e) => loaded.Set();
                form.Controls.Add(browser);
                browser.initChrome();
                Application.Run(form);
            }) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            // Fails the test if no frame has loaded within 20 s.
            Assert.True(loaded.WaitOne(20000));
        }

        /// <summary>Runs script in the page; returns what it evaluates to.</summary>
        public string run(string script)
        {
            return browser.run(script);
        }

        /// <summary>Waits until the script expression is defined, and returns it.</summary>
        public string waitFor(string expression, int ms = 15000)
        {
            string value = null;
            // run returns the text "undefined" until the page's callback has set the expression.
            waitUntil(() => (value = run(expression)) != "undefined", ms);
            return value;
        }

        public static void waitUntil(Func<bool> condition, int ms = 15000)
        {
            // Polls every 50 ms, so 15000 ms gives 300 tries. The assert evaluates once more, so a
            // condition met right at the deadline still passes.
            for (int i = 0; i < ms / 50 && !condition(); i++)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        /// <summary>Waits for the open form of type T.</summary>
        public static T waitForm<T>() where T : Form
        {
            T found = null;
            waitUntil(() => (found = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
            return found;
        }

        public static T field<T>(object target, string name)
        {
            // Finds only non-public instance fields declared on the runtime type itself. A private
            // field of a base class is not found.
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>Runs the action on the form's thread, failing when the form's thread does not run it.</summary>
        public static void onThreadOf(Form owner, Action action)
        {
            IAsyncResult done = owner.BeginInvoke(action);
            Assert.True(done.AsyncWaitHandle.WaitOne(10000), owner.Name + " does not answer");
        }

        /// <summary>Clicks a button of the form on the form's thread.</summary>
        public static void click(Form owner, string button)
        {
            onThreadOf(owner, () => field<Button>(owner, button).PerformClick());
        }

        public void Dispose()
        {
            // Closing the form on its own thread ends Application.Run, and with it the UI thread.
            form.Invoke(new Action(form.Close));
            server.Dispose();
        }
    }
}
