/*
 * Holds general serial settings as a single shared instance loaded from the SerialPortConfig
 * section of an ini file. Unlike the Ykus variant, every property starts with a default value, and
 * loading stops when the file gives no port name.
 */
using System;
using System.Text;
using AlandCommon;
using System.IO;
namespace Zallaro.Serial
{
    /// <summary>
    /// 串口配置
    /// </summary>
    public class SerialPortConfig
    {
        /// <summary>
        /// 单实例模式
        /// </summary>
        public static SerialPortConfig instance = new SerialPortConfig();

        private string _portName;

        private SerialPortConfig() { }

        public bool result { get; set; } = false;

        public string iniPath { get; set; } = string.Empty;

        public bool init(string pathConfig)
        {
            if (result)
            {
                return result;
            }

            // Rejects a blank path, or one that does not end in .ini with exactly that case,
            // leaving result false.
            if (string.IsNullOrWhiteSpace(pathConfig) || !".ini".Equals(Path.GetExtension(pathConfig)))
            {
                return result;
            }

            // The port name has a blank default, so a file without one ends init here with false.
            // The other properties keep their current values and result stays false.
            instance.PortName = IniFileHelper.GetString("SerialPortConfig", "PortName", "", pathConfig);

            if (string.IsNullOrWhiteSpace(instance.PortName))
            {
                return false;
            }
            // The remaining keys fall back to the same values as the property initialisers below.
            instance.BaudRate = IniFileHelper.GetInt("SerialPortConfig", "BaudRate", 57600, pathConfig);

            instance.DataBits = IniFileHelper.GetInt("SerialPortConfig", "DataBits", 8, pathConfig);

            instance.StopBits = IniFileHelper.GetInt("SerialPortConfig", "StopBits", 1, pathConfig);

            instance.Parity = IniFileHelper.GetString("SerialPortConfig", "Parity", "None", pathConfig);

            instance.ReadTimeout = IniFileHelper.GetInt("SerialPortConfig", "ReadTimeout", 1000, pathConfig);

            instance.WriteTimeout = IniFileHelper.GetInt("SerialPortConfig", "WriteTimeout", -1, pathConfig);

            instance.DataPackageLength = IniFileHelper.GetInt("SerialPortConfig", "DataPackageLength", 256, pathConfig);

            instance.SafetyLevel = IniFileHelper.GetInt("SerialPortConfig", "SafetyLevel", 3, pathConfig);

            instance.ReadBufferSize = IniFileHelper.GetInt("SerialPortConfig", "ReadBufferSize", 11520, pathConfig);

            result = true;
            return result;
        }

        public void reset()
        {
            // Clears only the flag, so the next init reloads from whatever file it is given.
            result = false;
        }

        public string PortName {

            get
            {

                // With no stored name, the name is read from iniPath on every access. iniPath is
                // empty unless a caller sets it.
                if (string.IsNullOrWhiteSpace(_portName))
                {
                    return IniFileHelper.GetString("SerialPortConfig", "PortName", "", iniPath);
                }
                return _portName;
            }
            set
            {
                _portName = value;
            }

        }


        public int BaudRate { get; set; } = 57600;
        public int DataBits { get; set; } = 8;
        public int StopBits { get; set; } = 1;
        public string Parity { get; set; } = "None";
        public int ReadTimeout { get; set; } = 1000;
        public int WriteTimeout { get; set; } = -1;
        public int ReadBufferSize { get; set; } = 11520;

        public int DataPackageLength { get; set; } = 256;

        public int SafetyLevel { get; set; } = 3;


    }
}
