// Stand-in for Windows' windows on several threads: Mono's WinForms serves every window over one X
// connection, and two threads each running a window's message loop block each other on it. A dialog
// that another thread opens (a bound method, which CefSharp runs off the page's thread, or the
// program's own workers) is shown on the thread of the running main window instead; the thread that
// opened it waits for its result as before.
using System;
using System.Reflection;
using System.Windows.Forms;
using HarmonyLib;

namespace MonoHost
{
    public static class UiThreadPatch
    {
        private static Form main;

        private static bool enabled;

        public static void Enable()
        {
            if (enabled)
            {
                return;
            }
            enabled = true;
            Harmony harmony = new Harmony("elvinex.monohost.uithread");
            harmony.Patch(typeof(Application).GetMethod("Run", new[] { typeof(Form) }), prefix: prefix(nameof(Running)));
            harmony.Patch(typeof(Form).GetMethod("ShowDialog", new[] { typeof(IWin32Window) }), prefix: prefix(nameof(ShowingDialog)));
        }

        private static HarmonyMethod prefix(string name)
        {
            return new HarmonyMethod(typeof(UiThreadPatch).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic));
        }

        private static void Running(Form __0)
        {
            main = __0;
        }

        private static bool ShowingDialog(Form __instance, IWin32Window __0, ref DialogResult __result)
        {
            Form ui = main;
            if (ui == null || ui.IsDisposed || !ui.IsHandleCreated || !ui.InvokeRequired)
            {
                return true;
            }
            __result = (DialogResult)ui.Invoke(new Func<DialogResult>(() => __instance.ShowDialog(__0)));
            return false;
        }
    }
}
