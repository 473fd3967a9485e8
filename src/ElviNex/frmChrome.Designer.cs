namespace ElviNex
{
    partial class frmChrome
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChrome));
            this.menuStrip = new EASkins.Controls.MaterialMenuStrip();
            this.基本设置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.basicSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.chartSetting = new System.Windows.Forms.ToolStripMenuItem();
            this.toolF5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolDev = new System.Windows.Forms.ToolStripMenuItem();
            this.tool_Sy_Dev = new System.Windows.Forms.ToolStripMenuItem();
            this.zPanel1 = new System.Windows.Forms.Panel();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关闭联动报警ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plMain.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.zPanel1);
            this.plMain.Controls.Add(this.menuStrip);
            this.plMain.Size = new System.Drawing.Size(1080, 770);
            // 
            // menuStrip
            // 
            this.menuStrip.BackColor = System.Drawing.Color.FromArgb(55, 71, 79);
            this.menuStrip.Depth = 0;
            this.menuStrip.Font = new System.Drawing.Font("Roboto", 10F);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.基本设置ToolStripMenuItem,
            this.toolF5,
            this.toolDev,
            this.tool_Sy_Dev,
            this.帮助ToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(1, 0);
            this.menuStrip.MouseState = EASkins.MouseState.HOVER;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(0);
            this.menuStrip.Size = new System.Drawing.Size(1078, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "materialMenuStrip1";
            // 
            // 基本设置ToolStripMenuItem
            // 
            this.基本设置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.basicSetting,
            this.chartSetting});
            this.基本设置ToolStripMenuItem.Name = "基本设置ToolStripMenuItem";
            this.基本设置ToolStripMenuItem.Size = new System.Drawing.Size(48, 24);
            this.基本设置ToolStripMenuItem.Text = "设置";
            // 
            // basicSetting
            // 
            this.basicSetting.Name = "basicSetting";
            this.basicSetting.Size = new System.Drawing.Size(152, 22);
            this.basicSetting.Text = "基本设置";
            this.basicSetting.Click += new System.EventHandler(this.basicSetting_Click);
            // 
            // chartSetting
            // 
            this.chartSetting.Name = "chartSetting";
            this.chartSetting.Size = new System.Drawing.Size(152, 22);
            this.chartSetting.Text = "对讲设置";
            this.chartSetting.Click += new System.EventHandler(this.chartSetting_Click);
            // 
            // toolF5
            // 
            this.toolF5.Name = "toolF5";
            this.toolF5.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.toolF5.Size = new System.Drawing.Size(48, 24);
            this.toolF5.Text = "刷新";
            this.toolF5.Click += new System.EventHandler(this.f5ToolStripMenuItem_Click);
            // 
            // toolDev
            // 
            this.toolDev.Name = "toolDev";
            this.toolDev.ShortcutKeys = System.Windows.Forms.Keys.F12;
            this.toolDev.Size = new System.Drawing.Size(48, 24);
            this.toolDev.Text = "开发";
            this.toolDev.Click += new System.EventHandler(this.toolStripLabel1_Click);
            // 
            // tool_Sy_Dev
            // 
            this.tool_Sy_Dev.Name = "tool_Sy_Dev";
            this.tool_Sy_Dev.Size = new System.Drawing.Size(92, 24);
            this.tool_Sy_Dev.Text = "清空SY模板";
            this.tool_Sy_Dev.Click += new System.EventHandler(this.tool_Sy_Dev_Click);
            // 
            // zPanel1
            // 
            this.zPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.zPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zPanel1.Location = new System.Drawing.Point(1, 24);
            this.zPanel1.Name = "zPanel1";
            this.zPanel1.Size = new System.Drawing.Size(1078, 745);
            this.zPanel1.TabIndex = 1;
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.关闭联动报警ToolStripMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            this.帮助ToolStripMenuItem.Size = new System.Drawing.Size(48, 24);
            this.帮助ToolStripMenuItem.Text = "帮助";
            // 
            // 关闭联动报警ToolStripMenuItem
            // 
            this.关闭联动报警ToolStripMenuItem.Name = "关闭联动报警ToolStripMenuItem";
            this.关闭联动报警ToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.关闭联动报警ToolStripMenuItem.Text = "关闭联动报警";
            this.关闭联动报警ToolStripMenuItem.Click += new System.EventHandler(this.关闭联动报警ToolStripMenuItem_Click);
            // 
            // frmChrome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1080, 800);
            this.FullScreen = false;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MaximumSize = new System.Drawing.Size(1920, 1040);
            this.MinimumSize = new System.Drawing.Size(261, 65);
            this.Name = "frmChrome";
            this.Text = "示例安防客户端";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmChrome_FormClosing);
            this.plMain.ResumeLayout(false);
            this.plMain.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private EASkins.Controls.MaterialMenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolDev;
        private System.Windows.Forms.Panel zPanel1;
        private System.Windows.Forms.ToolStripMenuItem toolF5;
        private System.Windows.Forms.ToolStripMenuItem 基本设置ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem basicSetting;
        private System.Windows.Forms.ToolStripMenuItem chartSetting;
        private System.Windows.Forms.ToolStripMenuItem tool_Sy_Dev;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 关闭联动报警ToolStripMenuItem;
    }
}
