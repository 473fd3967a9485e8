// Stand-in for CefSharp.WinForms' embedded Chromium: a WinForms control that loads pages over
// HTTP (sharing Cef's cookies), shows the page's title and text, runs the page's inline scripts in
// Jint and raises FrameLoadEnd with the real status code (0 when the server cannot be reached).
// Objects registered in JavascriptObjectRepository are reachable from script by name: their
// methods run off the page's thread as CefSharp's async binding does; a script object argument is
// converted to the parameter's type (functions become IJavascriptCallback). console.log goes to
// standard output; window.open goes through the LifeSpanHandler; an attachment response goes
// through the DownloadHandler. ShowDevTools opens a console window that runs typed script.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Json;
using Jint.Runtime.Interop;
using Newtonsoft.Json;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser, IBrowser
    {
        private readonly JavascriptObjectRepository repository = new JavascriptObjectRepository();
        private Engine engine;
        private string title = "", text = "";
        private int generation;

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public ChromiumWebBrowser(string address)
        {
            Address = address;
            Dock = DockStyle.Fill;
            BackColor = Color.White;
            HandleCreated += (s, e) => Load(Address);
        }

        public string Address { get; private set; }
        public IJavascriptObjectRepository JavascriptObjectRepository => repository;
        public IDownloadHandler DownloadHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }

        private class Frame : IFrame
        {
            public string Url { get; set; }
        }

        private class DownloadCallback : IBeforeDownloadCallback
        {
            public bool IsDisposed { get; private set; }
            public string path;
            public bool showDialog;

            public void Continue(string downloadPath, bool showDialog)
            {
                path = downloadPath;
                this.showDialog = showDialog;
            }

            public void Dispose()
            {
                IsDisposed = true;
            }
        }

        public void Load(string url)
        {
            Address = url;
            int loading = Interlocked.Increment(ref generation);
            new Thread(() => navigate(url, loading)) { IsBackground = true, Name = "Chromium load" }.Start();
        }

        private void navigate(string url, int loading)
        {
            int status = 0;
            string html = "";
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.CookieContainer = Cef.cookieManager.container;
                using (HttpWebResponse response = getResponse(request))
                {
                    status = (int)response.StatusCode;
                    Cef.cookieManager.received(response.ResponseUri);
                    string disposition = response.Headers["Content-Disposition"] ?? "";
                    Match attachment = Regex.Match(disposition, "attachment;\\s*filename=\"?([^\";]+)\"?");
                    if (attachment.Success)
                    {
                        download(response, attachment.Groups[1].Value);
                        return;
                    }
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        html = reader.ReadToEnd();
                    }
                }
            }
            catch (WebException ex)
            {
                Console.WriteLine("Chromium: " + url + " " + ex.Message);
            }
            try
            {
                if (loading != generation || IsDisposed)
                {
                    return; // another page was asked for, or the browser is gone
                }
                if (IsHandleCreated)
                {
                    Invoke(new Action(() => showPage(html)));
                }
                FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(this, new Frame { Url = url }, status));
            }
            catch (Exception ex) when (IsDisposed || ex is ObjectDisposedException)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            Interlocked.Increment(ref generation);
            base.Dispose(disposing);
        }

        private static HttpWebResponse getResponse(HttpWebRequest request)
        {
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex) when (ex.Response is HttpWebResponse response)
            {
                return response;
            }
        }

        private void download(HttpWebResponse response, string fileName)
        {
            DownloadItem item = new DownloadItem { Url = response.ResponseUri.ToString(), SuggestedFileName = fileName };
            DownloadCallback callback = new DownloadCallback();
            DownloadHandler?.OnBeforeDownload(this, this, item, callback);
            if (callback.path == null)
            {
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(callback.path));
            using (FileStream file = File.Create(callback.path))
            {
                response.GetResponseStream().CopyTo(file);
            }
            item.FullPath = callback.path;
            item.IsComplete = true;
            // The handler hears of the download only once, after the whole file is written, and
            // gets a null callback. CefSharp calls OnDownloadUpdated repeatedly with progress and
            // a live callback for pausing or cancelling.
            DownloadHandler?.OnDownloadUpdated(this, this, item, null);
        }

        private void showPage(string html)
        {
            title = Regex.Match(html, "<title>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase).Groups[1].Value;
            string body = Regex.Replace(html, "<(script|style|title)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(body, "<[^>]+>", " "), "\\s+", " ").Trim());
            Invalidate();
            engine = createEngine();
            // Only inline script bodies run, in document order. A script's src is not fetched and
            // there is no document object, unlike Chromium, which loads external scripts and
            // exposes the DOM.
            foreach (Match script in Regex.Matches(html, "<script[^>]*>(.*?)</script>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                run(script.Groups[1].Value);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawString(title + "\n" + Address + "\n\n" + text, Font, Brushes.Black, new RectangleF(8, 8, Width - 16, Height - 16));
        }

        private Engine createEngine()
        {
            Engine page = new Engine();
            // console.log prints only its first argument in this stub, while a browser's
            // console.log prints every argument it is given.
            page.SetValue("console", new { log = new Action<object>(o => Console.WriteLine(o)) });
            // Here window.open returns undefined and ignores any further arguments. A browser's
            // returns the new window's proxy, or null when the popup is blocked.
            page.SetValue("open", new Action<string>(popup));
            page.Execute("var window = this;");
            foreach (var bound in repository.objects)
            {
                page.SetValue(bound.Key, bind(page, bound.Value));
            }
            return page;
        }

        private void popup(string url)
        {
            url = new Uri(new Uri(Address), url).ToString(); // as Chromium, against the page's address
            bool noJavascriptAccess = false;
            if (LifeSpanHandler == null || !LifeSpanHandler.OnBeforePopup(this, this, new Frame { Url = Address }, url, "", WindowOpenDisposition.NewForegroundTab,
                true, null, null, null, ref noJavascriptAccess, out IWebBrowser newBrowser))
            {
                // With no LifeSpanHandler, or one that returns false, the stub loads the popup
                // address into this same browser. CefSharp would instead let Chromium open it in a
                // separate popup window.
                Load(url);
            }
        }

        /// <summary>
        /// Runs script in the page; returns what it evaluates to as text, or the error.
        /// </summary>
        public string run(string script)
        {
            if (InvokeRequired)
            {
                return (string)Invoke(new Func<string, string>(run), script);
            }
            try
            {
                return engine?.Evaluate(script).ToString();
            }
            catch (Exception ex)
            {
                Console.WriteLine("Uncaught " + ex.Message);
                return "Uncaught " + ex.Message;
            }
        }

        public void ExecuteScriptAsync(string script)
        {
            BeginInvoke(new Func<string, string>(run), script);
        }

        private JsValue bind(Engine page, object target)
        {
            JsValue bound = page.Evaluate("({})");
            foreach (string name in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Select(m => m.Name).Distinct())
            {
                MethodInfo method = target.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                bound.AsObject().Set(name, new ClrFunction(page, name, (self, args) =>
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    object[] values = parameters.Select((p, i) => convert(page, i < args.Length ? args[i] : JsValue.Undefined, p.ParameterType)).ToArray();
                    // as CefSharp's async binding: the method runs off the page's thread and its result resolves a promise
                    JsValue pending = page.Evaluate("(function () { var settle = {}; settle.promise = new Promise(function (resolve) { settle.resolve = resolve; }); return settle; })()");
                    Callback resolve = new Callback(this, page, (Function)pending.AsObject().Get("resolve"));
                    Task.Run(() =>
                    {
                        object result = null;
                        try
                        {
                            result = method.Invoke(target, values);
                        }
                        catch (TargetInvocationException ex)
                        {
                            Console.WriteLine("Bound method " + name + ": " + ex.InnerException);
                        }
                        // A bound method that throws resolves the promise with null here, whereas
                        // CefSharp's async binding rejects the promise with the exception's
                        // message.
                        resolve.ExecuteAsync(result);
                    });
                    return pending.AsObject().Get("promise");
                }));
            }
            return bound;
        }

        private object convert(Engine page, JsValue value, Type type)
        {
            if (typeof(IJavascriptCallback).IsAssignableFrom(type))
            {
                return value is Function function ? new Callback(this, page, function) : null;
            }
            if (value.IsNull() || value.IsUndefined())
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (value.IsObject() && !value.IsArray() && type.IsClass && type != typeof(string) && !typeof(IEnumerable).IsAssignableFrom(type))
            {
                object result = Activator.CreateInstance(type);
                foreach (PropertyInfo property in type.GetProperties().Where(p => p.CanWrite))
                {
                    JsValue v = value.AsObject().Get(property.Name);
                    if (!v.IsUndefined())
                    {
                        property.SetValue(result, convert(page, v, property.PropertyType));
                    }
                }
                foreach (FieldInfo field in type.GetFields())
                {
                    JsValue v = value.AsObject().Get(field.Name);
                    if (!v.IsUndefined())
                    {
                        field.SetValue(result, convert(page, v, field.FieldType));
                    }
                }
                return result;
            }
            return JsonConvert.DeserializeObject(new Jint.Native.Json.JsonSerializer(page).Serialize(value).ToString(), type);
        }

        private class Callback : IJavascriptCallback
        {
            private readonly ChromiumWebBrowser browser;
            private readonly Engine page;
            private readonly Function function;

            public Callback(ChromiumWebBrowser browser, Engine page, Function function)
            {
                this.browser = browser;
                this.page = page;
                this.function = function;
            }

            public bool CanExecute => browser.engine == page && !browser.IsDisposed;

            public Task<JavascriptResponse> ExecuteAsync(params object[] parms)
            {
                TaskCompletionSource<JavascriptResponse> done = new TaskCompletionSource<JavascriptResponse>();
                if (!CanExecute)
                {
                    done.SetResult(new JavascriptResponse { Success = false, Message = "page gone" });
                    return done.Task;
                }
                browser.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        JsValue parse = page.GetValue("JSON").AsObject().Get("parse");
                        JsValue[] args = parms.Select(p => page.Invoke(parse, JsonConvert.SerializeObject(p))).ToArray();
                        JsValue result = page.Invoke(function, args);
                        page.Advanced.ProcessTasks();
                        done.SetResult(new JavascriptResponse { Success = true, Result = result.ToObject() });
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Uncaught " + ex.Message);
                        done.SetResult(new JavascriptResponse { Success = false, Message = ex.Message });
                    }
                }));
                return done.Task;
            }

            /// <summary>
            /// Disposing does nothing here, so the callback stays usable. CefSharp's releases the
            /// function held by the page, after which the callback can no longer run.
            /// </summary>
            public void Dispose()
            {
            }
        }

        public void ShowDevTools()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowDevTools));
                return;
            }
            Form devTools = new Form { Text = "DevTools - " + Address, Width = 640, Height = 400, Name = "DevTools" };
            TextBox output = new TextBox { Multiline = true, ReadOnly = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical, Name = "output" };
            TextBox input = new TextBox { Dock = DockStyle.Bottom, Name = "input" };
            input.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                {
                    output.AppendText("> " + input.Text + Environment.NewLine + run(input.Text) + Environment.NewLine);
                    input.Clear();
                }
            };
            devTools.Controls.Add(output);
            devTools.Controls.Add(input);
            devTools.Show();
        }
    }
}
