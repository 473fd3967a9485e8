namespace Elremex.Browser.Common.JsEvent.UI
{
    partial class AnswerCall
    {
        private System.ComponentModel.IContainer components = null;

        // <summary> 
        // 清理所有正在使用的资源。
        // </summary>
        // <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btReject = new Elremex.UI.CustomUI.ImageButton();
            this.btAnswer = new Elremex.UI.CustomUI.ImageButton();
            this.lbInfo = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.plMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.lbInfo);
            this.plMain.Controls.Add(this.label2);
            this.plMain.Controls.Add(this.label1);
            this.plMain.Controls.Add(this.btReject);
            this.plMain.Controls.Add(this.btAnswer);
            this.plMain.Size = new System.Drawing.Size(486, 308);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(87, 198);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 30);
            this.label1.TabIndex = 4;
            this.label1.Text = "接听";
            this.label1.Click += new System.EventHandler(this.btAnswer_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(316, 198);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 30);
            this.label2.TabIndex = 5;
            this.label2.Text = "拒接";
            this.label2.Click += new System.EventHandler(this.btReject_Click);
            // 
            // btReject
            // 
            this.btReject.BackColor = System.Drawing.Color.Transparent;
            this.btReject.BackgroundImage = global::Elremex.Browser.Properties.Resources.hang_128;
            this.btReject.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btReject.Command = null;
            this.btReject.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btReject.FlatAppearance.BorderSize = 0;
            this.btReject.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btReject.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btReject.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btReject.ForeColor = System.Drawing.Color.Transparent;
            this.btReject.Location = new System.Drawing.Point(289, 31);
            this.btReject.Name = "btReject";
            this.btReject.Selectable = true;
            this.btReject.Size = new System.Drawing.Size(128, 128);
            this.btReject.TabIndex = 3;
            this.btReject.TabStop = false;
            this.btReject.UseVisualStyleBackColor = false;
            this.btReject.Click += new System.EventHandler(this.btReject_Click);
            // 
            // btAnswer
            // 
            this.btAnswer.BackColor = System.Drawing.Color.Transparent;
            this.btAnswer.BackgroundImage = global::Elremex.Browser.Properties.Resources.phone_2_128;
            this.btAnswer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btAnswer.Command = null;
            this.btAnswer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btAnswer.FlatAppearance.BorderSize = 0;
            this.btAnswer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btAnswer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btAnswer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btAnswer.ForeColor = System.Drawing.Color.Transparent;
            this.btAnswer.Location = new System.Drawing.Point(57, 31);
            this.btAnswer.Name = "btAnswer";
            this.btAnswer.Selectable = true;
            this.btAnswer.Size = new System.Drawing.Size(128, 128);
            this.btAnswer.TabIndex = 2;
            this.btAnswer.TabStop = false;
            this.btAnswer.UseVisualStyleBackColor = false;
            this.btAnswer.Click += new System.EventHandler(this.btAnswer_Click);
            // 
            // lbInfo
            // 
            this.lbInfo.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbInfo.ForeColor = System.Drawing.Color.Silver;
            this.lbInfo.Location = new System.Drawing.Point(4, 256);
            this.lbInfo.Name = "lbInfo";
            this.lbInfo.Size = new System.Drawing.Size(478, 30);
            this.lbInfo.TabIndex = 6;
            this.lbInfo.Text = "剩余接听时间30秒";
            this.lbInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // AnswerCall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(486, 338);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnswerCall";
            this.Text = "AnswerCall";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AnswerCall_FormClosing);
            this.Load += new System.EventHandler(this.AnswerCall_Load);
            this.plMain.ResumeLayout(false);
            this.plMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Elremex.UI.CustomUI.ImageButton btReject;
        private Elremex.UI.CustomUI.ImageButton btAnswer;
        private System.Windows.Forms.Label lbInfo;
        private System.Windows.Forms.Timer timer1;
    }
}
