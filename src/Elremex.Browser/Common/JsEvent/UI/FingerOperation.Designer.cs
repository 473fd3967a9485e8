namespace Elremex.Browser.Common.JsEvent.UI
{
    partial class FingerOperation
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbInfo = new System.Windows.Forms.Label();
            this.btClose = new EASkins.Controls.MaterialRaisedButton();
            this.picFPImg = new System.Windows.Forms.PictureBox();
            this.btReScan = new EASkins.Controls.MaterialRaisedButton();
            this.materialRaisedButton1 = new EASkins.Controls.MaterialRaisedButton();
            this.plMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFPImg)).BeginInit();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.btReScan);
            this.plMain.Controls.Add(this.materialRaisedButton1);
            this.plMain.Controls.Add(this.btClose);
            this.plMain.Controls.Add(this.picFPImg);
            this.plMain.Controls.Add(this.lbInfo);
            this.plMain.Click += new System.EventHandler(this.plMain_Click);
            // 
            // lbInfo
            // 
            this.lbInfo.BackColor = System.Drawing.Color.Transparent;
            this.lbInfo.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lbInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.lbInfo.Location = new System.Drawing.Point(8, 291);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(544, 38);
            this.lbInfo.TabIndex = 18;
            this.lbInfo.Text = "请打指纹";
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btClose
            // 
            this.btClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btClose.Depth = 0;
            this.btClose.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.btClose.Icon = null;
            this.btClose.Location = new System.Drawing.Point(195, 384);
            this.btClose.MouseState = EASkins.MouseState.HOVER;
            this.btClose.Name = "btClose";
            this.btClose.Primary = true;
            this.btClose.Size = new System.Drawing.Size(167, 54);
            this.btClose.TabIndex = 20;
            this.btClose.Text = "取消";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new System.EventHandler(this.btClose_Click);
            // 
            // picFPImg
            // 
            this.picFPImg.BackColor = System.Drawing.Color.Transparent;
            this.picFPImg.BackgroundImage = global::Elremex.Browser.Properties.Resources.指纹识别;
            this.picFPImg.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picFPImg.Location = new System.Drawing.Point(195, 72);
            this.picFPImg.Name = "picFPImg";
            this.picFPImg.Size = new System.Drawing.Size(156, 184);
            this.picFPImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picFPImg.TabIndex = 19;
            this.picFPImg.TabStop = false;
            // 
            // btReScan
            // 
            this.btReScan.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btReScan.Depth = 0;
            this.btReScan.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.btReScan.Icon = null;
            this.btReScan.Location = new System.Drawing.Point(378, 202);
            this.btReScan.MouseState = EASkins.MouseState.HOVER;
            this.btReScan.Name = "btReScan";
            this.btReScan.Primary = true;
            this.btReScan.Size = new System.Drawing.Size(149, 54);
            this.btReScan.TabIndex = 21;
            this.btReScan.Text = "重新采集";
            this.btReScan.UseVisualStyleBackColor = true;
            this.btReScan.Visible = false;
            this.btReScan.Click += new System.EventHandler(this.btReScan_Click);
            // 
            // materialRaisedButton1
            // 
            this.materialRaisedButton1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.materialRaisedButton1.Depth = 0;
            this.materialRaisedButton1.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.materialRaisedButton1.Icon = null;
            this.materialRaisedButton1.Location = new System.Drawing.Point(12, 162);
            this.materialRaisedButton1.MouseState = EASkins.MouseState.HOVER;
            this.materialRaisedButton1.Name = "materialRaisedButton1";
            this.materialRaisedButton1.Primary = true;
            this.materialRaisedButton1.Size = new System.Drawing.Size(167, 54);
            this.materialRaisedButton1.TabIndex = 20;
            this.materialRaisedButton1.Text = "采集测试";
            this.materialRaisedButton1.UseVisualStyleBackColor = true;
            this.materialRaisedButton1.Visible = false;
            this.materialRaisedButton1.Click += new System.EventHandler(this.sy_test_btn_Click);
            // 
            // FingerOperation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 513);
            this.ControlBox = false;
            this.Name = "FingerOperation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "指纹操作";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FingerOperation_FormClosing);
            this.Load += new System.EventHandler(this.FingerOperation_Load);
            this.plMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picFPImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picFPImg;
        private System.Windows.Forms.Label lbInfo;
        private EASkins.Controls.MaterialRaisedButton btClose;
        private EASkins.Controls.MaterialRaisedButton btReScan;
        private EASkins.Controls.MaterialRaisedButton materialRaisedButton1;
    }
}
