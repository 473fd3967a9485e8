/*
 * Holds the Ykus port's serial settings as a single shared instance loaded from an ini file. init
 * reads the YkusSerialPortConfig section once, falling back to a built-in default for each missing
 * key, and sets result, which YkusFactory checks before creating a port. reset clears that flag so
 * that the next init rereads the file. Until init succeeds, the numeric settings are zero and
 * Parity is null.
 */
using AlandCommon;
using System;
using System.IO;
using System.Text;

namespace Zallaro.Serial.Lcus
{
    public class YkusSerialPortConfig
    {
        /// <summary>
        /// 单实例模式
        /// </summary>
        public static YkusSerialPortConfig instance = new YkusSerialPortConfig();

        public string _portName;
        private YkusSerialPortConfig() { }

        /// <summary>
        /// True after a successful init; later init calls return it without reading the file again.
        /// </summary>
        public bool result { get; set; }

        /// <summary>
        /// 配置文件路径
        /// </summary>
        public string iniPath { get; set; } = string.Empty;

        /// <summary>
        /// 初始化串口配置
        /// </summary>
        /// <param name="pathConfig"></param>
        /// <returns></returns>
        public bool init(string pathConfig)
        {
            if (result)
            {
                return result;
            }

            // The path must be non-blank and end in .ini with exactly that case, since
            // Path.GetExtension keeps the file's case. Otherwise nothing is loaded and the
            // previous result is returned.
            if (!string.IsNullOrWhiteSpace(pathConfig) && ".ini".Equals(Path.GetExtension(pathConfig)))
            {
                // Values are written to the shared instance, which is this object because the
                // constructor is private. A missing key takes the default shown, for example port
                // COM13 at 57600 baud.
                instance.PortName = IniFileHelper.GetString("YkusSerialPortConfig", "PortName", "COM13", pathConfig);

                instance.BaudRate = IniFileHelper.GetInt("YkusSerialPortConfig", "BaudRate", 57600, pathConfig);

                instance.DataBits = IniFileHelper.GetInt("YkusSerialPortConfig", "DataBits", 8, pathConfig);

                instance.StopBits = IniFileHelper.GetInt("YkusSerialPortConfig", "StopBits", 1, pathConfig);

                instance.Parity = IniFileHelper.GetString("YkusSerialPortConfig", "Parity", "None", pathConfig);

                instance.ReadTimeout = IniFileHelper.GetInt("YkusSerialPortConfig", "ReadTimeout", 1000, pathConfig);

                instance.WriteTimeout = IniFileHelper.GetInt("YkusSerialPortConfig", "WriteTimeout", -1, pathConfig);

                instance.DataPackageLength = IniFileHelper.GetInt("YkusSerialPortConfig", "DataPackageLength", 256, pathConfig);

                instance.SafetyLevel = IniFileHelper.GetInt("YkusSerialPortConfig", "SafetyLevel", 3, pathConfig);

                instance.ReadBufferSize = IniFileHelper.GetInt("YkusSerialPortConfig", "ReadBufferSize", 11520, pathConfig);

                result = true;
            }

            return result;
        }
        /// <summary>
        /// 初始化结果重置
        /// </summary>
        public void reset()
        {
            // Clears only the flag; the loaded values stay until the next init overwrites them.
            result = false;
        }

        /// <summary>
        /// 串口号（例如：COM1）
        /// </summary>
        public string PortName { 
            
            get
            {

                // When no name has been stored, the name is read from the file at iniPath on every
                // access, with a blank default. init does not set iniPath.
                if (string.IsNullOrWhiteSpace(_portName))
                {
                    return IniFileHelper.GetString("YkusSerialPortConfig", "PortName", "", iniPath);
                }
                return _portName;
            }
            set {
                _portName = value;
            } 
            
        }

        /// <summary>
        /// 波特率（50 到 1152000 之间）
        /// </summary>
        public int BaudRate { get; set; }
        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { get; set; }
        /// <summary>
        /// 停止位（范围为 1-2）
        /// </summary>
        public int StopBits { get; set; }
        /// <summary>
        /// 奇偶校验（None 、Odd 、Even 、Mark 或 Space）
        /// </summary>
        public string Parity { get; set; }
        /// <summary>
        /// 接收数据超时时间（为 -1 时超时时间无效）
        /// </summary>
        public int ReadTimeout { get; set; }
        /// <summary>
        /// 发送数据超时时间（为 -1 时超时时间无效）
        /// </summary>
        public int WriteTimeout { get; set; }

        /// <summary>
        /// ReadBufferSize
        /// </summary>
        public int ReadBufferSize { get; set; }

        /// <summary>
        ///  数据包长度
        /// </summary>
        public int DataPackageLength { get; set; }

        /// <summary>
        ///  安全等级
        /// </summary>
        public int SafetyLevel { get; set; }


        /// <summary>
        ///  写入键值对
        /// </summary>
        /// <param name="section">section</param>
        /// <param name="key">键</param>
        /// <param name="val">值</param>
        /// <param name="pathConfig">配置文件</param>
        public static void writeKeyValue(string section,string key, string val, string pathConfig)
        {
            // Writes straight to the file and leaves the loaded values and result unchanged, so
            // reset and then init are needed before the instance reflects the new value.
            IniFileHelper.WriteString(section, key, val, pathConfig);
        }
    }
}
