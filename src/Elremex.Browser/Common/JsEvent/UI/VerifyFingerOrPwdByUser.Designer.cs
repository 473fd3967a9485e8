namespace Elremex.Browser.Common.JsEvent.UI
{
    partial class VerifyFingerOrPwdByUser
    {
        private System.ComponentModel.IContainer components = null;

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
            this.btClose = new EASkins.Controls.MaterialRaisedButton();
            this.picFPImg = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.btCheckPwd = new EASkins.Controls.MaterialRaisedButton();
            this.label2 = new System.Windows.Forms.Label();
            this.remember_pwd_cbox = new HZH_Controls.Controls.UCCheckBox();
            this.plMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFPImg)).BeginInit();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.remember_pwd_cbox);
            this.plMain.Controls.Add(this.btCheckPwd);
            this.plMain.Controls.Add(this.txtPwd);
            this.plMain.Controls.Add(this.label2);
            this.plMain.Controls.Add(this.label1);
            this.plMain.Controls.Add(this.btClose);
            this.plMain.Controls.Add(this.picFPImg);
            this.plMain.Size = new System.Drawing.Size(680, 522);
            this.plMain.Click += new System.EventHandler(this.plMain_Click);
            // 
            // btClose
            // 
            this.btClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btClose.Depth = 0;
            this.btClose.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.btClose.Icon = null;
            this.btClose.Location = new System.Drawing.Point(239, 400);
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
            this.picFPImg.Location = new System.Drawing.Point(250, 159);
            this.picFPImg.Name = "picFPImg";
            this.picFPImg.Size = new System.Drawing.Size(156, 184);
            this.picFPImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picFPImg.TabIndex = 19;
            this.picFPImg.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.label1.Location = new System.Drawing.Point(50, 68);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(164, 25);
            this.label1.TabIndex = 21;
            this.label1.Text = "请输入登录密码：";
            // 
            // txtPwd
            // 
            this.txtPwd.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.txtPwd.Location = new System.Drawing.Point(220, 65);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Size = new System.Drawing.Size(217, 32);
            this.txtPwd.TabIndex = 22;
            this.txtPwd.UseSystemPasswordChar = true;
            // 
            // btCheckPwd
            // 
            this.btCheckPwd.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btCheckPwd.Depth = 0;
            this.btCheckPwd.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.btCheckPwd.Icon = null;
            this.btCheckPwd.Location = new System.Drawing.Point(457, 61);
            this.btCheckPwd.MouseState = EASkins.MouseState.HOVER;
            this.btCheckPwd.Name = "btCheckPwd";
            this.btCheckPwd.Primary = true;
            this.btCheckPwd.Size = new System.Drawing.Size(176, 39);
            this.btCheckPwd.TabIndex = 23;
            this.btCheckPwd.Text = "验证";
            this.btCheckPwd.UseVisualStyleBackColor = true;
            this.btCheckPwd.Click += new System.EventHandler(this.btCheckPwd_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.label2.Location = new System.Drawing.Point(107, 112);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(107, 25);
            this.label2.TabIndex = 21;
            this.label2.Text = "记住密码：";
            // 
            // remember_pwd_cbox
            // 
            this.remember_pwd_cbox.BackColor = System.Drawing.Color.Transparent;
            this.remember_pwd_cbox.Checked = false;
            this.remember_pwd_cbox.Location = new System.Drawing.Point(220, 112);
            this.remember_pwd_cbox.Name = "remember_pwd_cbox";
            this.remember_pwd_cbox.Padding = new System.Windows.Forms.Padding(1);
            this.remember_pwd_cbox.Size = new System.Drawing.Size(113, 30);
            this.remember_pwd_cbox.TabIndex = 24;
            this.remember_pwd_cbox.TextValue = "";
            this.remember_pwd_cbox.CheckedChangeEvent += new System.EventHandler(this.remember_pwd_cbox_CheckedChangeEvent);
            // 
            // VerifyFingerOrPwdByUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(680, 552);
            this.ControlBox = false;
            this.Name = "VerifyFingerOrPwdByUser";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "指纹操作";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FingerOperation_FormClosing);
            this.Load += new System.EventHandler(this.FingerOperation_Load);
            this.plMain.ResumeLayout(false);
            this.plMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFPImg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.PictureBox picFPImg;
        private EASkins.Controls.MaterialRaisedButton btClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPwd;
        private EASkins.Controls.MaterialRaisedButton btCheckPwd;
        private System.Windows.Forms.Label label2;
        private HZH_Controls.Controls.UCCheckBox remember_pwd_cbox;
    }
}
