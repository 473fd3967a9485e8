/*
 * A dialog that takes a photo from a local camera or from a screen crop and hands it back as
 * Base64 JPEG. The player's frame event keeps a frame only after the capture button sets
 * takePhoto, and it pushes that frame to the preview through BeginInvoke. Save resizes uncropped
 * frames to 240×320, encodes them, sets takeOk and currentBase64, and closes the form. Callers
 * read takeOk, currentBitMap and currentBase64 after the form closes.
 */
using Aland.Media;
using EASkins;
using EASkins.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Elremex.Browser.Properties;
using Elremex.UI;
using Elremex.Video.Zffmpeg;

namespace Elremex.Browser.Common.JsEvent.UI {
    public class TakePhotoUI : ZForm {
        private VideoPlayer player = new VideoPlayer();
        private List<string> cameras;

        /// <summary>
        /// 当前拍下来的照片,如果进行了截图的话就会导致跟摄像头画面中的长宽比例不一样
        /// </summary>
        public Bitmap currentBitMap { get; private set; }

        private bool takePhoto;

        private bool takePhotoAndClose;

        private string cameraName;

        private bool cuted;

        private Cutter cutter;

        private IContainer components;
        private ZPanel zPanel1;
        private MaterialLabel materialLabel1;
        private Ami_Separator ami_Separator1;
        private PictureBox pictureBox1;
        private MaterialRaisedButton btTakePhoto;
        private MaterialRaisedButton btOk;
        private MaterialRaisedButton materialRaisedButton2;
        private ExButtonGray exButtonGray1;
        private Emi_Label emi_Label1;
        private ToolTip toolTip1;

        public bool takeOk {
            get;
            private set;
        }
        public TakePhotoUI(List<string> cameras)
        {
            InitializeComponent();
            this.cameras = cameras;
            //把图像拼接到窗口上
            this.player.newFrame += (s) => {
                if(takePhoto) {
                    lock(this) {
                        this.currentBitMap = s;
                        BeginInvoke(new Action(() => { this.pictureBox1.Image = s; }));
                        takePhoto = false;
                        if(takePhotoAndClose) {
                            BeginInvoke(new Action(() => { btOk.PerformClick(); }));
                        }
                    }
                }
            };
        }

        private void TakePhotoUI_Load(object sender, EventArgs e) {
            // With no camera the form closes, and with one camera it is used directly. With
            // several, the first name containing RGB wins, else the first; e.g. ["USB", "Cam RGB"]
            // picks "Cam RGB".
            if(cameras.Count == 0) {
                UserMessageBox.Error("采集失败,本机未安装摄像头！");
                Close();
            } else if(cameras.Count == 1) {
                this.cameraName = cameras[0];
                this.player.openLocalCamera(zPanel1, this.cameraName);
            } else {
                foreach(var item in cameras) {
                    //如果有RGB字样的摄像头名字,默认使用RGB摄像头
                    if(item.Contains("RGB")) {
                        this.cameraName = item;
                        this.player.openLocalCamera(zPanel1, this.cameraName);
                        return;
                    }
                }
                this.cameraName = cameras[0];
                this.player.openLocalCamera(zPanel1, this.cameraName);
            }
        }

        private void btTakePhoto_Click(object sender, EventArgs e) {
            lock(this) {
                // Resetting cuted makes a later save rescale the new frame instead of keeping a
                // crop's own size.
                takePhoto = true;
                cuted = false;
            }
        }

        private void TakePhotoUI_FormClosing(object sender, FormClosingEventArgs e) {
            // Stops the camera player whenever the form closes, whether by save, cancel or the
            // window button.
            this.player.Stop();
        }

        private void materialRaisedButton1_Click(object sender, EventArgs e) {
            Close();
        }
        /// <summary>
        /// 当前的图像的base64格式
        /// </summary>
        public String currentBase64 {
            get;
            private set;
        }

        ///<summary>  
        /// 把图像缩放为指定的宽高
        /// </summary>  
        public static Bitmap KiResizeImage(Bitmap bmp, int newW, int newH) {
            // Draws the whole source onto a newW×newH canvas with bicubic interpolation, ignoring
            // aspect ratio; e.g. 640×480 is stretched to 240×320. Any failure returns null.
            try {
                Bitmap _dstbmp = new Bitmap(newW, newH);
                Graphics g = Graphics.FromImage(_dstbmp);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(bmp, new Rectangle(0, 0, newW, newH), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                //释放画布  
                g.Dispose();
                return _dstbmp;
            } catch {
                return null;
            }
        }
        /// <summary>
        /// 保存图像
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btOk_Click(object sender, EventArgs e) {
            if(this.currentBitMap == null) {
                UserMessageBox.Info("请先拍照");
                return;
            }
            this.takeOk = true;
            // Only camera frames are forced to 240×320, matching the preview box; crops keep their
            // own size.
            if(!cuted) {
                //没有截图的时候缩放为固定大小
                this.currentBitMap = KiResizeImage(this.currentBitMap, 240, 320);
            }
            // The JPEG is written into memory, rewound and copied to a byte array before Base64
            // encoding.
            using(MemoryStream ms = new MemoryStream()) {
                this.currentBitMap.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] arrImg = new byte[ms.Length];
                ms.Position = 0;
                //将内存流信息写入到字节数组
                ms.Read(arrImg, 0, (int)ms.Length);
                //将字节数组编码为base64字符串
                this.currentBase64 = System.Convert.ToBase64String(arrImg);
            }

            Close();
        }

        /// <summary>
        /// Captures the first screen in Screen.AllScreens into a bitmap and lets the user crop it
        /// in a modal Cutter dialog. It keeps the crop only if the dialog reports success.
        /// </summary>
        private void materialRaisedButton2_Click(object sender, EventArgs e) {
            //选择屏幕并拷贝至图片框中
            Bitmap b = new Bitmap(Screen.AllScreens[0].Bounds.Width, Screen.AllScreens[0].Bounds.Height);
            Graphics g = Graphics.FromImage(b);
            g.CopyFromScreen(new Point(0, 0), new Point(0, 0), new Size(Screen.AllScreens[0].Bounds.Width, Screen.AllScreens[0].Bounds.Height));
            g.Dispose();
            this.cutter = new Cutter();
            this.cutter.BackgroundImage = b;
            this.cutter.ShowDialog();
            //取得剪切后的图像
            if(cutter.cutOk && cutter.saveBitMap != null) {
                this.cuted = true;
                // Cloned so the image is independent of the Cutter, which is disposed below.
                this.currentBitMap = (Bitmap)cutter.saveBitMap.Clone();
                this.pictureBox1.Image = currentBitMap;
            }
            this.cutter.Dispose();
            b.Dispose();
        }

        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a 640×480 camera panel, a 240×320 preview box, and capture, crop, save and
        /// cancel buttons wired to the handlers above.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TakePhotoUI));
            this.zPanel1 = new ZPanel();
            this.ami_Separator1 = new Ami_Separator();
            this.materialLabel1 = new MaterialLabel();
            this.btTakePhoto = new MaterialRaisedButton();
            this.btOk = new MaterialRaisedButton();
            this.materialRaisedButton2 = new MaterialRaisedButton();
            this.exButtonGray1 = new ExButtonGray();
            this.emi_Label1 = new Emi_Label();
            this.toolTip1 = new ToolTip(this.components);
            this.pictureBox1 = new PictureBox();
            this.plMain.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.emi_Label1);
            this.plMain.Controls.Add(this.exButtonGray1);
            this.plMain.Controls.Add(this.materialRaisedButton2);
            this.plMain.Controls.Add(this.btOk);
            this.plMain.Controls.Add(this.btTakePhoto);
            this.plMain.Controls.Add(this.materialLabel1);
            this.plMain.Controls.Add(this.ami_Separator1);
            this.plMain.Controls.Add(this.pictureBox1);
            this.plMain.Controls.Add(this.zPanel1);
            this.plMain.Size = new Size(987, 555);
            // 
            // zPanel1
            // 
            this.zPanel1.BackgroundImageLayout = ImageLayout.None;
            this.zPanel1.Location = new Point(4, 3);
            this.zPanel1.Name = "zPanel1";
            this.zPanel1.Size = new Size(640, 480);
            this.zPanel1.TabIndex = 0;
            // 
            // ami_Separator1
            // 
            this.ami_Separator1.Location = new Point(4, 489);
            this.ami_Separator1.Name = "ami_Separator1";
            this.ami_Separator1.Size = new Size(979, 10);
            this.ami_Separator1.TabIndex = 2;
            this.ami_Separator1.Text = "ami_Separator1";
            // 
            // materialLabel1
            // 
            this.materialLabel1.AutoSize = true;
            this.materialLabel1.Depth = 0;
            this.materialLabel1.Font = new Font("Microsoft Sans Serif", 11F);
            this.materialLabel1.ForeColor = Color.FromArgb(222, 0, 0, 0);
            this.materialLabel1.Location = new Point(650, 12);
            this.materialLabel1.MouseState = MouseState.HOVER;
            this.materialLabel1.Name = "materialLabel1";
            this.materialLabel1.Size = new Size(83, 18);
            this.materialLabel1.TabIndex = 3;
            this.materialLabel1.Text = "拍照预览：";
            // 
            // btTakePhoto
            // 
            this.btTakePhoto.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btTakePhoto.Depth = 0;
            this.btTakePhoto.Font = new Font("微软雅黑", 12F);
            this.btTakePhoto.Icon = null;
            this.btTakePhoto.Location = new Point(716, 443);
            this.btTakePhoto.MouseState = MouseState.HOVER;
            this.btTakePhoto.Name = "btTakePhoto";
            this.btTakePhoto.Primary = true;
            this.btTakePhoto.Size = new Size(179, 40);
            this.btTakePhoto.TabIndex = 5;
            this.btTakePhoto.Text = "拍照";
            this.btTakePhoto.UseVisualStyleBackColor = true;
            this.btTakePhoto.Click += new EventHandler(this.btTakePhoto_Click);
            // 
            // btOk
            // 
            this.btOk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btOk.Depth = 0;
            this.btOk.Font = new Font("微软雅黑", 12F);
            this.btOk.Icon = null;
            this.btOk.Location = new Point(371, 507);
            this.btOk.MouseState = MouseState.HOVER;
            this.btOk.Name = "btOk";
            this.btOk.Primary = true;
            this.btOk.Size = new Size(125, 36);
            this.btOk.TabIndex = 6;
            this.btOk.Text = "保存";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new EventHandler(this.btOk_Click);
            // 
            // materialRaisedButton2
            // 
            this.materialRaisedButton2.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.materialRaisedButton2.Depth = 0;
            this.materialRaisedButton2.Font = new Font("微软雅黑", 12F);
            this.materialRaisedButton2.Icon = null;
            this.materialRaisedButton2.Location = new Point(716, 381);
            this.materialRaisedButton2.MouseState = MouseState.HOVER;
            this.materialRaisedButton2.Name = "materialRaisedButton2";
            this.materialRaisedButton2.Primary = true;
            this.materialRaisedButton2.Size = new Size(179, 40);
            this.materialRaisedButton2.TabIndex = 8;
            this.materialRaisedButton2.Text = "裁剪图片";
            this.toolTip1.SetToolTip(this.materialRaisedButton2, "右键或者双击选定");
            this.materialRaisedButton2.UseVisualStyleBackColor = true;
            this.materialRaisedButton2.Click += new EventHandler(this.materialRaisedButton2_Click);
            // 
            // exButtonGray1
            // 
            this.exButtonGray1.AutoSize = true;
            this.exButtonGray1.BackColor = Color.Silver;
            this.exButtonGray1.BackgroundImageLayout = ImageLayout.Center;
            this.exButtonGray1.Command = null;
            this.exButtonGray1.ExActiveBackColor = Color.Gray;
            this.exButtonGray1.ExActiveForeColor = Color.Black;
            this.exButtonGray1.ExBackColor = Color.Silver;
            this.exButtonGray1.ExDisableBackColor = Color.Transparent;
            this.exButtonGray1.ExForeColor = Color.Black;
            this.exButtonGray1.ExHoverBackColor = Color.FromArgb(224, 224, 224);
            this.exButtonGray1.ExHoverForeColor = Color.Black;
            this.exButtonGray1.FlatAppearance.BorderSize = 0;
            this.exButtonGray1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.exButtonGray1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.exButtonGray1.FlatStyle = FlatStyle.Flat;
            this.exButtonGray1.Font = new Font("微软雅黑", 10F);
            this.exButtonGray1.ForeColor = Color.Black;
            this.exButtonGray1.ImageSize = new Size(16, 16);
            this.exButtonGray1.Location = new Point(582, 508);
            this.exButtonGray1.Name = "exButtonGray1";
            this.exButtonGray1.Selectable = true;
            this.exButtonGray1.Size = new Size(118, 36);
            this.exButtonGray1.TabIndex = 9;
            this.exButtonGray1.Text = "取消";
            this.exButtonGray1.UseVisualStyleBackColor = false;
            this.exButtonGray1.Click += new EventHandler(this.materialRaisedButton1_Click);
            // 
            // emi_Label1
            // 
            this.emi_Label1.AutoSize = true;
            this.emi_Label1.BackColor = Color.Transparent;
            this.emi_Label1.Font = new Font("Segoe UI", 8F);
            this.emi_Label1.ForeColor = Color.FromArgb(142, 142, 142);
            this.emi_Label1.Location = new Point(695, 365);
            this.emi_Label1.Name = "emi_Label1";
            this.emi_Label1.Size = new Size(0, 13);
            this.emi_Label1.TabIndex = 10;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.头像扫描;
            this.pictureBox1.Location = new Point(687, 33);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(240, 320);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // TakePhotoUI
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(987, 585);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TakePhotoUI";
            this.Text = "拍照";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.TakePhotoUI_FormClosing);
            this.Load += new EventHandler(this.TakePhotoUI_Load);
            this.plMain.ResumeLayout(false);
            this.plMain.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
