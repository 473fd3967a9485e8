// Stand-in for Windows' windows on several threads: Mono's WinForms serves every window over one X
// connection, and two threads each running a window's message loop block each other on it. A dialog
// that another thread opens (a bound method, which CefSharp runs off the page's thread, or the
// program's own workers) is shown on the thread of the running main window instead; the thread that
// opened it waits for its result as before.
// Mono's WinForms also knows a menu item's ShortcutKeys only when the item is added to its menu with
// them or is already laid out there, not in the designer's order (items added, their keys set, then
// the layout); as on Windows, an item's shortcut keys work whenever they are set.
using System;
using System.Collections;
using System.Reflection;
using System.Windows.Forms;
using HarmonyLib;

namespace MonoHost
{
    public static class UiThreadPatch
    {
        private static Form main;

        private static readonly IList shortcutItems = (IList)typeof(ToolStripManager).GetField("menu_items", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

        private static bool enabled;

        public static void Enable()
        {
            if (enabled)
            {
                return;
            }
            enabled = true;
            Harmony harmony = new Harmony("elvinex.monohost.uithread");
            harmony.Patch(typeof(Application).GetMethod("Run", new[] { typeof(Form) }), prefix: patch(nameof(Running)));
            harmony.Patch(typeof(Form).GetMethod("ShowDialog", new[] { typeof(IWin32Window) }), prefix: patch(nameof(ShowingDialog)));
            harmony.Patch(typeof(ToolStripMenuItem).GetProperty("ShortcutKeys").GetSetMethod(), postfix: patch(nameof(ShortcutKeysSet)));
        }

        private static HarmonyMethod patch(string name)
        {
            return new HarmonyMethod(typeof(UiThreadPatch).GetMethod(name, BindingFlags.Static | BindingFlags.NonPublic));
        }

        private static void Running(Form __0)
        {
            main = __0;
        }

        private static void ShortcutKeysSet(ToolStripMenuItem __instance)
        {
            lock (shortcutItems)
            {
                if (!shortcutItems.Contains(__instance))
                {
                    shortcutItems.Add(__instance);
                }
            }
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
