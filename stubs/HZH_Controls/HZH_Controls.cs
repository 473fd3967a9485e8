// Stand-in for HZH_Controls: the wait panel over a form, background work with a wait panel,
// and short tip windows. Each tip is also written to standard output.
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace HZH_Controls
{
    public static class ControlHelper
    {
        public const string ProcessPanelName = "HZH_ProcessPanel";

        /// <summary>Covers the control with a panel showing the message until CloseProcessPanel.</summary>
        public static void ShowProcessPanel(Control parent, string message, int intSplashScreenDelayTime = 0)
        {
            if (parent.InvokeRequired)
            {
                parent.BeginInvoke(new Action(() => ShowProcessPanel(parent, message, intSplashScreenDelayTime)));
                return;
            }
            Console.WriteLine("[panel] " + message);
            Control panel = parent.Controls[ProcessPanelName];
            if (panel == null)
            {
                panel = new Label { Name = ProcessPanelName, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, BackColor = Color.WhiteSmoke };
                parent.Controls.Add(panel);
            }
            panel.Text = message;
            panel.BringToFront();
        }

        public static void CloseProcessPanel(Control parent)
        {
            if (parent.InvokeRequired)
            {
                parent.BeginInvoke(new Action(() => CloseProcessPanel(parent)));
                return;
            }
            Control panel = parent.Controls[ProcessPanelName];
            if (panel != null)
            {
                parent.Controls.Remove(panel);
                panel.Dispose();
            }
        }

        /// <summary>Runs func on a worker thread behind a wait panel, then callback with null (or the exception).</summary>
        public static void ThreadRunExt(Form frm, Action func, Action<object> callback, Control control = null, bool blnShowSplashScreen = true, string strMsg = null, int intSplashScreenDelayTime = 200)
        {
            Control target = control ?? frm;
            if (blnShowSplashScreen)
            {
                ShowProcessPanel(target, strMsg ?? "正在处理，请稍候...", intSplashScreenDelayTime);
            }
            new Thread(() =>
            {
                object error = null;
                try
                {
                    func();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                if (blnShowSplashScreen)
                {
                    CloseProcessPanel(target);
                }
                callback?.Invoke(error);
            }) { IsBackground = true }.Start();
        }

        public static void ThreadInvokerControl(Control control, Action action)
        {
            if (control.InvokeRequired)
            {
                control.BeginInvoke(action);
            }
            else
            {
                action();
            }
        }
    }
}

namespace HZH_Controls.Forms
{
    public class FrmTips : Form
    {
        private FrmTips(string message, Color color)
        {
            Text = message;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Size = new Size(300, 50);
            BackColor = color;
            Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, ForeColor = Color.White });
            System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 3000 };
            close.Tick += (s, e) => { close.Stop(); Close(); };
            close.Start();
        }

        private static FrmTips show(Form owner, string message, Color color, string kind)
        {
            Console.WriteLine("[tip " + kind + "] " + message);
            FrmTips tips = new FrmTips(message, color);
            if (owner != null && owner.InvokeRequired)
            {
                owner.BeginInvoke(new Action(() => tips.Show()));
            }
            else
            {
                tips.Show();
            }
            return tips;
        }

        public static FrmTips ShowTipsSuccess(Form frm, string strMsg)
        {
            return show(frm, strMsg, Color.FromArgb(76, 175, 80), "success");
        }

        public static FrmTips ShowTipsWarning(Form frm, string strMsg)
        {
            return show(frm, strMsg, Color.FromArgb(255, 152, 0), "warning");
        }
    }
}

namespace HZH_Controls.Controls
{
    /// <summary>A check box with a text; CheckedChangeEvent when Checked changes.</summary>
    public class UCCheckBox : UserControl
    {
        private readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public event EventHandler CheckedChangeEvent;

        public UCCheckBox()
        {
            Controls.Add(box);
            box.CheckedChanged += (s, e) => CheckedChangeEvent?.Invoke(this, e);
        }

        public bool Checked
        {
            get { return box.Checked; }
            set { box.Checked = value; }
        }

        public string TextValue
        {
            get { return box.Text; }
            set { box.Text = value; }
        }
    }
}
