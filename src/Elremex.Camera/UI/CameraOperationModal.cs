/*
 * Shows one camera's live view above a row of buttons built from opList; a null list simply gives
 * no buttons. Showing the form starts playback, and closing it stops playback and logs out.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elremex.Camera.UI
{
    /// <summary>
    /// 摄像头画面与操作按钮：按下按钮通知 buttonCallBack(callbackFlag)，clickClose 的按钮同时关闭窗口
    /// </summary>
    public class CameraOperationModal : Form
    {
        public event Action<string> buttonCallBack;

        public CameraView view { get; }

        public CameraOperationModal(string title, CameraConfig camera, List<CameraOperationModel> opList)
        {
            Text = title;
            Width = 720;
            Height = 560;
            view = new CameraView(camera) { Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 44, Name = "buttons" };
            foreach (CameraOperationModel op in opList ?? new List<CameraOperationModel>())
            {
                Button button = new Button { Text = op.buttonName, AutoSize = true, Name = op.callbackFlag };
                button.Click += (s, e) =>
                {
                    // Listeners receive the flag before the form closes, so they run even when
                    // clickClose is set; Close then raises FormClosed, which stops the view.
                    buttonCallBack?.Invoke(op.callbackFlag);
                    if (op.clickClose)
                    {
                        Close();
                    }
                };
                buttons.Controls.Add(button);
            }
            Controls.Add(view);
            Controls.Add(buttons);
            Shown += (s, e) => view.play();
            FormClosed += (s, e) => view.stop();
        }
    }
}
