/*
 * Builds simple settings dialogs from lists of INI entries. Each subclass constructor calls add
 * once per entry, which loads the current value from config.ini into a labelled text box and
 * remembers its section and key. The save button writes every box back, trimmed, then reloads
 * BrowserConfig from the same file. BasicSetting and ChartSetting differ only in their title and
 * entries.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using AlandCommon;
using Elremex.Browser;

namespace ElviNex.Setting
{
    /// <summary>
    /// 配置对话框：显示 config.ini 中一组配置项，保存后写回 config.ini
    /// </summary>
    public class SettingForm : Form
    {
        private readonly string iniPath = Path.Combine(ApplicationFilePath.configPath, "config.ini");
        private readonly List<KeyValuePair<string[], TextBox>> items = new List<KeyValuePair<string[], TextBox>>();
        /// <summary>
        /// With two columns, each label and text box pair added by add fills one row, in the order
        /// the entries are added.
        /// </summary>
        private readonly TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };

        protected SettingForm(string title)
        {
            Text = title;
            Width = 480;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;
            // DialogResult OK closes a dialog opened with ShowDialog, but the Click handler still
            // runs first, so the values are saved before the form closes.
            Button save = new Button { Text = "保存", Name = "save", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            save.Click += (s, e) => this.save();
            // The fill-docked table is added before the bottom-docked button, so the button takes
            // its strip first and the table fills only the space that is left.
            Controls.Add(table);
            Controls.Add(save);
        }

        /// <summary>
        /// 增加一项：[section] key
        /// </summary>
        protected void add(string label, string section, string key, string def = "")
        {
            TextBox box = new TextBox { Name = key, Text = IniFileHelper.GetString(section, key, def, iniPath), Width = 280 };
            table.Controls.Add(new Label { Text = label, AutoSize = true });
            table.Controls.Add(box);
            // Section and key are kept as a two-element array that save reads back by index, 0 for
            // the section and 1 for the key.
            items.Add(new KeyValuePair<string[], TextBox>(new[] { section, key }, box));
        }

        private void save()
        {
            foreach (var item in items)
            {
                // An emptied box writes an empty string, because the text is only trimmed and
                // never skipped.
                IniFileHelper.WriteString(item.Key[0], item.Key[1], item.Value.Text.Trim(), iniPath);
            }
            // Reloading after writing keeps the running configuration in step with the file just
            // saved.
            BrowserConfig.Instance.init(iniPath);
            if (string.IsNullOrWhiteSpace(BrowserConfig.Instance.apiUrl))
            {
                BrowserConfig.Instance.apiUrl = frmChrome.homeUrl; // as at start: the home URL when no interface address is set
            }
            Logger.Info(Text + " 已保存");
        }
    }

    /// <summary>
    /// 基本设置：浏览器与设备
    /// </summary>
    public class BasicSetting : SettingForm
    {
        public BasicSetting() : base("基本设置")
        {
            add("软件名称", "BrowserConfig", "softName");
            add("首页地址", "BrowserConfig", "homeUrl");
            add("接口地址", "BrowserConfig", "apiUrl");
            add("开机启动(1/0)", "BrowserConfig", "autoStart", "0");
            add("验证失败次数", "BrowserConfig", "VerifyTheNumber", "3");
            add("指纹比对分数", "BrowserConfig", "fingerPoint", "80");
            add("指纹模块串口", "SerialPortConfig", "PortName");
            add("指纹模块波特率", "SerialPortConfig", "BaudRate", "57600");
        }
    }

    /// <summary>
    /// 对讲设置
    /// </summary>
    public class ChartSetting : SettingForm
    {
        public ChartSetting() : base("对讲设置")
        {
            add("来电等待接听(秒)", "BrowserConfig", "answerCallWatingTime", "0");
            add("对讲继电器串口", "YkusSerialPortConfig", "PortName");
            add("对讲继电器波特率", "YkusSerialPortConfig", "BaudRate", "57600");
        }
    }
}
