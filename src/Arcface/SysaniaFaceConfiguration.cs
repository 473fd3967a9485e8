/*
 * Loads liveness and infrared thresholds and two score-display flags from the
 * SysaniaFaceConfiguration section of an INI file, then lets the nested T config, created on
 * construction, read its own settings from the same file. Call init before relying on the values;
 * until then they hold their initializers.
 */
using AlandCommon;

namespace Arcface
{
    public class SysaniaFaceConfiguration<T> where T:ISysaniaFaceConfiguration,new()
    {
        /// <summary>
        /// 活体阈值
        /// </summary>
        public int floatFazhi { get; set; } = 80;

        /// <summary>
        /// 红外阈值
        /// </summary>
        public int hongwaifazhi { get; set; } = 80;

        /// <summary>
        /// 是否显示分值
        /// </summary>
        public int showNumerical { get; set; }

        /// <summary>
        /// 是否显示红外分值
        /// </summary>
        public int hongWaiNumerical { get; set; }

        /// <summary>
        /// 首次加载
        /// </summary>
        public T config { get; set; } = new T();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="filePath"></param>
        public void init(string filePath)
        {
            // A null, empty or whitespace path falls back to config.ini under
            // ApplicationFilePath.configPath.
            if (string.IsNullOrWhiteSpace(filePath))
                filePath = System.IO.Path.Combine(ApplicationFilePath.configPath, "config.ini");

            floatFazhi = IniFileHelper.GetInt("SysaniaFaceConfiguration", "floatFazhi", 80, filePath);
            hongwaifazhi = IniFileHelper.GetInt("SysaniaFaceConfiguration", "hongwaifazhi", 80, filePath);
            showNumerical = IniFileHelper.GetInt("SysaniaFaceConfiguration", "showNumerical", 1, filePath);
            hongWaiNumerical = IniFileHelper.GetInt("SysaniaFaceConfiguration", "hongWaiNumerical", 0, filePath);
            // T's init receives the resolved path, so both parts read one file.
            config.init(filePath);
        }
    }
}
