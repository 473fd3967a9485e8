/*
 * Process-wide settings filled by init from the BrowserConfig section of the given ini file
 * through IniFileHelper. A missing file or key leaves each property at the default passed here.
 */
using AlandCommon;

namespace Elremex.Browser
{
    /// <summary>
    /// 浏览器配置（config.ini 的 [BrowserConfig]）
    /// </summary>
    public class BrowserConfig
    {
        public static BrowserConfig Instance { get; } = new BrowserConfig();

        private BrowserConfig() { }

        public string softName { get; set; }
        public string homeUrl { get; set; }
        public string apiUrl { get; set; }
        public bool autoStart { get; set; }

        /// <summary>
        /// 1：使用串口 SY 指纹模块，否则使用 USB 指纹仪
        /// </summary>
        public int FingerprintModule { get; set; }

        /// <summary>
        /// 对讲来电等待接听的秒数，0 为直接接听
        /// </summary>
        public int answerCallWatingTime { get; set; }

        /// <summary>
        /// 验证失败多少次后上传截图并关闭
        /// </summary>
        public int VerifyTheNumber { get; set; }

        /// <summary>
        /// 指纹比对通过的分数
        /// </summary>
        public int fingerPoint { get; set; }

        /// <summary>
        /// The defaults are empty strings for the three text settings, autoStart false, no waiting
        /// time, 3 failed verifications and a finger score of 80. A value that is not a number also
        /// falls back to its default.
        /// </summary>
        public void init(string ini)
        {
            softName = IniFileHelper.GetString("BrowserConfig", "softName", "", ini);
            homeUrl = IniFileHelper.GetString("BrowserConfig", "homeUrl", "", ini);
            apiUrl = IniFileHelper.GetString("BrowserConfig", "apiUrl", "", ini);
            autoStart = IniFileHelper.GetBool("BrowserConfig", "autoStart", false, ini);
            answerCallWatingTime = IniFileHelper.GetInt("BrowserConfig", "answerCallWatingTime", 0, ini);
            VerifyTheNumber = IniFileHelper.GetInt("BrowserConfig", "VerifyTheNumber", 3, ini);
            fingerPoint = IniFileHelper.GetInt("BrowserConfig", "fingerPoint", 80, ini);
        }
    }
}
