/*
 * Displays a call or chart panel: a column of key/value labels and user photos decoded from
 * base64, drawn over a full-size picture box. The picture box either shows static bitmaps or plays
 * a live stream from the camera resolved from ChartParm. imageChanged toggles between those two
 * modes, and while live it subscribes refreshMsg to the camera's recordMsg event. refreshMsg shows
 * status text in a centred label, and clear logs the camera out.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using Elremex.Camera;

namespace Elremex.Browser.Common.JsEvent.UI
{
    public class ChartPanel : UserControl
    {
        /// <summary>
        /// 摄像头实例
        /// </summary>
        private Elremex.Camera.CameraBase camera;
        /// <summary>
        /// Label font; it and imageFont are created in the constructor and disposed in Dispose.
        /// </summary>
        private Font font;
        private Font imageFont;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.PictureBox pictureBox1;

        /// <summary>
        /// True while the picture box shows static images and false during live play; refreshImage
        /// and imageChanged both read it.
        /// </summary>
        public bool showImage { get; private set; }

        public ChartPanel()
        {
            InitializeComponent();
            this.showImage = true;
            font = new Font(new FontFamily("微软雅黑"), 16, FontStyle.Regular);
            imageFont = new Font(new FontFamily("微软雅黑"), 12, FontStyle.Regular);
        }

        public void initInfo(Elremex.Browser.Common.JsEvent.Parm.ChartParm parm) {
            // With no infos nothing is built and camera stays null, so imageChanged later does
            // nothing.
            if (parm.infos != null && parm.infos.Count > 0)
            {
                int x = 20;
                int y = 20;
                int userImagesHeight = 0;//用户头像展示区域大小
                int heightItem= 40;//每个文本标签的高度
                if(parm.camera != null)
                {
                    camera = parm.camera.getCameraByBrand();
                }
                //文本标签
                for (int i = 0; i < parm.infos.Count; i++) {
                    Label label = new Label();
                    // A blank value shows only the key; otherwise the label reads key：value.
                    if (string.IsNullOrWhiteSpace(parm.infos[i].value))
                    {
                        label.Text = parm.infos[i].key;
                    }
                    else
                    {
                        label.Text = string.Format("{0}：{1}", parm.infos[i].key, parm.infos[i].value);
                    }
                    label.BackColor = System.Drawing.Color.FromArgb(1, 133, 116);
                    label.ForeColor = Color.White;
                    // Labels stack 40 px apart from y = 20, so three labels sit at 20, 60 and 100.
                    label.Location = new System.Drawing.Point(x, y + i * heightItem);
                    label.Font = font;
                    this.Controls.Add(label);
                    label.BringToFront();
                    label.AutoSize = true;
                    // Ends as the Y of the last label, for example 100 with three labels, and the
                    // photos start below it.
                    userImagesHeight = userImagesHeight < label.Location.Y ? label.Location.Y : userImagesHeight;
                }

                //用户头像
                if (parm.userImages != null && parm.userImages.Count > 0) {
                    foreach (var val in parm.userImages) {
                        if (val.extrInfo != null && val.extrInfo.Count > 0)
                        {
                            //目前只取第一个扩展数据
                            MemoryStream ms = Base64StringToImage(val.extrInfo[0].value);
                            #region 创建一个PictureBox控件
                            PictureBox pb = new PictureBox();
                            // With three labels the first photo sits at 40 + 10 + 100 = 150, and
                            // each later photo goes 170 px lower (40 + 10 + 120).
                            pb.Location = new System.Drawing.Point(x, heightItem + 10 + userImagesHeight);
                            pb.Size = new System.Drawing.Size(160, 120);
                            pb.BackColor = System.Drawing.Color.FromArgb(1, 133, 116);
                            pb.ForeColor = System.Drawing.Color.FromArgb(255, 77, 59);
                            // The Paint handler below draws this Text over the photo at the
                            // top-left corner, in ForeColor.
                            pb.Text = "       "+val.userId;//判断提示
                            // The stream is left open, which Image.FromStream needs for as long as
                            // the image is in use.
                            pb.BackgroundImage = Image.FromStream(ms);
                            pb.BackgroundImageLayout = ImageLayout.Zoom;
                            pb.Font = imageFont;
                            pb.Paint += (s, e) => TextRenderer.DrawText(e.Graphics, pb.Text, pb.Font, Point.Empty, pb.ForeColor);
                            this.Controls.Add(pb);
                            pb.BringToFront();
                            pb.AutoSize = false;
                            #endregion
                            userImagesHeight += heightItem + 10+120;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///base64编码的文本 转为Image
        /// </summary>
        /// <param name="base64Str"></param>
        /// <returns></returns>
        public MemoryStream Base64StringToImage(string base64Str)
        {
            try
            {
                // Strips the listed data-URI prefixes; any other prefix stays in the string, and
                // FromBase64String then throws a FormatException.
                base64Str = base64Str.Replace("data:image/png;base64,", "").Replace("data:image/jgp;base64,", "").Replace("data:image/jpg;base64,", "").Replace("data:image/jpeg;base64,", "");
                byte[] arr = Convert.FromBase64String(base64Str);
                MemoryStream ms = new MemoryStream(arr);
                return ms;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public void refreshMsg(string msg)
        {
            // Invoke blocks the calling thread until the UI thread runs the update; once the
            // control is disposed the message is dropped.
            if (this.InvokeRequired) {
                if (!this.IsDisposed) {
                    this.Invoke(new Action(() =>
                    {
                        refreshMsg(msg);
                    }));
                }
                
                return;
            }
            // An empty or whitespace message hides the label rather than showing blank text.
            if (string.IsNullOrWhiteSpace(msg))
            {
                lbInfo.Visible = false;
            }
            else {
                if (!lbInfo.Visible) {
                    lbInfo.Visible = true;
                }
                lbInfo.Text = msg;
            }
            
        }

        public void refreshImage(Bitmap bitmap) {
            // Ignored during live play, so pushed bitmaps don't overwrite the stream.
            if (this.showImage) {
                pictureBox1.BackgroundImage = bitmap;
            }
        }

        private void ChartPanel_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the status label full-width with its top edge at half the panel height.
            lbInfo.Width = this.Width;
            lbInfo.Location = new System.Drawing.Point(0, this.Height / 2);
        }

        public void clear()
        {
            if (camera != null)
            {
                camera.logOut();
            }
        }

        private void ChartPanel_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The first call clears the static image, subscribes to recordMsg and starts live play
        /// into pictureBox1. The next call hides the message, unsubscribes and stops play,
        /// restoring static mode.
        /// </summary>
        public void imageChanged()
        {
            if(camera == null)
            {
                return;
            }
            if (this.showImage)
            {
                this.pictureBox1.BackgroundImage = null;
                camera.recordMsg += refreshMsg;
                camera.startRealPlay(pictureBox1);
                this.showImage = false;
                return;
            }

            refreshMsg("");
            camera.recordMsg -= refreshMsg;
            camera.stopRealPlay();
            this.showImage = true;
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The fonts are disposed after the base disposal, and only on the disposing path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                font.Dispose();
                imageFont.Dispose();
            }
        }

        /// <summary>
        /// Designer layout; the picture box is docked to fill the panel, and the status label is
        /// repositioned in ChartPanel_SizeChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbInfo = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lbInfo
            // 
            this.lbInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lbInfo.ForeColor = System.Drawing.Color.White;
            this.lbInfo.Location = new System.Drawing.Point(-26, 383);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(1019, 29);
            this.lbInfo.TabIndex = 13;
            this.lbInfo.Text = "对讲连接中...";
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(960, 640);
            this.pictureBox1.TabIndex = 14;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // ChartPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.lbInfo);
            this.Controls.Add(this.pictureBox1);
            this.Name = "ChartPanel";
            this.Size = new System.Drawing.Size(960, 640);
            this.Load += new System.EventHandler(this.ChartPanel_Load);
            this.SizeChanged += new System.EventHandler(this.ChartPanel_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
