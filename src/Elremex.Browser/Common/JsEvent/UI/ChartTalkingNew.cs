/*
 * Builds a fixed-size topmost call window with a ChartPanel filling the main area, filled from the
 * ChartParm, and a bottom row holding one button per entry of parm.opList. Showing the window
 * first sets NetChartManagement.Instance.talking and then refreshes the panel image. Closing it
 * clears the panel before resetting the flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Aland.Media;
using EASkins.Controls;
using Elremex.Browser.Common.JsEvent.Parm;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.UI
{
    /// <summary>
    /// 对讲通话：来电信息与人员照片、对讲方摄像头画面、操作按钮；通话期间 NetChartManagement.talking 为真
    /// </summary>
    public class ChartTalkingNew : ZForm
    {
        /// <summary>
        /// 按下操作按钮：(操作人员, callbackFlag)
        /// </summary>
        public event Action<string, string> buttonCallBack;

        public ChartPanel chartPanel { get; } = new ChartPanel { Dock = DockStyle.Fill, Name = "chartPanel" };

        public ChartTalkingNew(ChartParm parm)
        {
            Text = parm.title;
            Width = 900;
            Height = 620;
            TopMost = true;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 50, Name = "buttons" };
            foreach (CameraOperationModel op in parm.opList)
            {
                // The button's Name holds its callbackFlag, so the control can be told apart by
                // flag as well as by its click handler.
                MaterialRaisedButton button = new MaterialRaisedButton { Text = op.buttonName, Name = op.callbackFlag, AutoSize = true, Primary = true, Font = new Font("微软雅黑", 12F) };
                button.Click += (s, e) =>
                {
                    // The operator argument is always an empty string here; only the flag differs
                    // between buttons, and the event fires before any Close.
                    buttonCallBack?.Invoke("", op.callbackFlag);
                    if (op.clickClose)
                    {
                        Close();
                    }
                };
                buttons.Controls.Add(button);
            }
            plMain.Controls.Add(chartPanel);
            plMain.Controls.Add(buttons);
            chartPanel.initInfo(parm);
            Shown += (s, e) =>
            {
                NetChartManagement.Instance.talking = true;
                chartPanel.imageChanged();
            };
            FormClosed += (s, e) =>
            {
                chartPanel.clear();
                NetChartManagement.Instance.talking = false;
            };
        }
    }
}
