/*
 * Runs a face-registration dialog on the VTS face engine. On load it starts a liveness capture
 * drawn into pictureBoxShow and subscribes to FaceManagement's frame and face events. Those
 * handlers keep the latest frame copy and the latest accepted face under one static lock. Pressing
 * 注册 takes a snapshot of both and runs the checks, then hands the encoded feature and photo to the
 * page callback. Closing stops capture and removes both subscriptions.
 */
namespace Elremex.Browser.Common.JsEvent.UI
{
    using Aland.Media;
    using Aland.Media.Face;
    using AlandCommon;
    using AlandCommon.Network;
    using BCSpeaker;
    using CefSharp;
    using EASkins.Controls;
    using Elremex.Browser.Model;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using VTSFace;

    /// <summary>
    /// 人脸注册（VTS 人脸引擎）：显示摄像头画面，采集人脸特征，已注册给其他人员的人脸不允许注册
    /// </summary>
    public class FaceRecognition : ZForm
    {
        public static FaceRecognition Instance = null;
        /// <summary>
        /// Static, so every dialog shares one lock; it guards both currentFace and currentFrame,
        /// which the event handlers write and the click handler reads.
        /// </summary>
        private static readonly object theMutex = new object();
        private readonly List<string> cameras;
        private FaceModel currentFace;
        private Bitmap currentFrame;

        public IJavascriptCallback ret { get; set; }

        /// <summary>
        /// 注册的人员ID
        /// </summary>
        public string registeredId { get; set; } = "";

        private PictureBox pictureBoxShow;
        private PictureBox pictureBox1;
        private EASkins.Controls.MaterialRaisedButton btBeginProcess;

        public FaceRecognition(List<string> cameras, string registeredId, IJavascriptCallback ret)
        {
            this.InitializeComponent();
            this.cameras = cameras;
            this.registeredId = registeredId;
            this.ret = ret;
            Instance = this;
        }

        private void FaceRecognition_Load(object sender, EventArgs e)
        {
            currentFace = null;
            // Any non-zero return ends the load before the subscriptions below, so currentFace
            // stays null and the button can only answer 未检测到人脸.
            int iret = VTSFaceCenter.Instance.startCaptureWithLiveness(pictureBoxShow, -1, -1, pictureBoxShow.Width, pictureBoxShow.Height);
            if (iret != 0)
            {
                Logger.Info("人脸注册打开摄像头失败：" + iret);
                playVoice("设备打开失败");
                return;
            }
            FaceManagement.Instance.camera.imageArrived += camera_imageArrived;
            FaceManagement.Instance.faceDataGeted += Instance_faceDataGeted;
        }

        private void playVoice(string msg)
        {
            VoiceManagement.Instance.play(msg, true);
        }

        private void camera_imageArrived(Bitmap frame)
        {
            lock (theMutex)
            {
                // The old copy is disposed first, and new Bitmap(frame) copies the pixels, so the
                // stored frame does not depend on the object the event passed in.
                currentFrame?.Dispose();
                currentFrame = new Bitmap(frame);
            }
        }

        private void Instance_faceDataGeted(FaceModel face)
        {
            // Only faces whose detection rectangle and liveness rectangle agree under
            // sameRectangle are kept; any other face leaves the previous currentFace in place.
            if (VTSFaceCenter.Instance.sameRectangle(face.rectangle, face.liveRect))
            {
                lock (theMutex)
                {
                    currentFace = face;
                }
            }
        }

        /// <summary>
        /// 提交注册人脸
        /// </summary>
        private void btBeginProcess_Click(object sender, EventArgs e)
        {
            FaceModel face;
            byte[] photo;
            lock (theMutex)
            {
                face = currentFace;
                // The frame is converted to bytes inside the lock, so camera_imageArrived cannot
                // dispose and replace it during the conversion.
                photo = currentFrame == null ? null : Arcface.ImageUtils.getBitMapData(currentFrame);
            }
            if (face == null || photo == null || string.IsNullOrWhiteSpace(registeredId) || ret == null)
            {
                playVoice("未检测到人脸");
                return;
            }
            if (VTSFaceCenter.Instance.huotiCheckEnable && !VTSFaceCenter.Instance.hongWaiCheck())
            {
                playVoice("活体检测失败");
                return;
            }
            // compareFace returns a map keyed by person ID. Any key other than registeredId blocks
            // registration. A null result, an empty map, or a map that holds only registeredId
            // lets registration go ahead.
            Dictionary<string, float> same = VTSFaceCenter.Instance.compareFace("", face.data);
            if (same != null && same.Keys.Any(user => user != registeredId))
            {
                playVoice("人员已注册");
                return;
            }
            // Copies face.data raw at four bytes per element, so a 512-element feature becomes
            // 2048 bytes; ServiceCenter.toFloats undoes this after uudecode.
            byte[] feature = new byte[face.data.Length * 4];
            Buffer.BlockCopy(face.data, 0, feature, 0, feature.Length);
            RegisterTsUserFaceInfo info = new RegisterTsUserFaceInfo
            {
                tsUserId = registeredId,
                faceId = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"),
                feature = EncodeAndDecode.uuencode(feature),
                photoData = EncodeAndDecode.uuencode(photo),
                dataSources = 0
            };
            playVoice("操作成功");
            ret.ExecuteAsync(new AjaxJsonData { success = true, data = info, msg = "注册完成" });
            Close();
        }

        private void FaceRecognition_FormClosed(object sender, FormClosedEventArgs e)
        {
            VTSFaceCenter.Instance.stopCapture();
            FaceManagement.Instance.faceDataGeted -= Instance_faceDataGeted;
            if (FaceManagement.Instance.camera != null)
            {
                FaceManagement.Instance.camera.imageArrived -= camera_imageArrived;
            }
        }

        private void InitializeComponent()
        {
            this.pictureBoxShow = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.btBeginProcess = new EASkins.Controls.MaterialRaisedButton();
            this.plMain.SuspendLayout();
            this.SuspendLayout();
            this.plMain.Controls.Add(this.pictureBoxShow);
            this.plMain.Controls.Add(this.pictureBox1);
            this.plMain.Controls.Add(this.btBeginProcess);
            this.pictureBoxShow.Location = new Point(127, 87);
            this.pictureBoxShow.Name = "pictureBoxShow";
            this.pictureBoxShow.Size = new Size(320, 240);
            this.pictureBox1.Image = Properties.Resources.头像扫描;
            this.pictureBox1.Location = new Point(655, 7);
            this.pictureBox1.Size = new Size(240, 320);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.btBeginProcess.Font = new Font("微软雅黑", 12F);
            this.btBeginProcess.Location = new Point(679, 398);
            this.btBeginProcess.Name = "btBeginProcess";
            this.btBeginProcess.Primary = true;
            this.btBeginProcess.Size = new Size(179, 40);
            this.btBeginProcess.Text = "注册";
            this.btBeginProcess.Click += new EventHandler(this.btBeginProcess_Click);
            this.ClientSize = new Size(900, 520);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaceRecognition";
            this.Text = "人脸注册";
            this.TopMost = true;
            this.FormClosed += new FormClosedEventHandler(this.FaceRecognition_FormClosed);
            this.Load += new EventHandler(this.FaceRecognition_Load);
            this.plMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
