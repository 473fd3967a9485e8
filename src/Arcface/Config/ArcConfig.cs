/*
 * Reads face settings from the ArcConfig section of an INI file into public properties, so init
 * must run before they hold file values; it returns true whenever it completes.
 */
using AlandCommon;
using System.Text;

namespace Arcface.Config
{
    public class ArcConfig : ISysaniaFaceConfiguration
    {
        public bool init(string filePath)
        {
            // Flags count as on only when the stored integer is 1; a missing hongwaiEnable key
            // defaults off, while a missing huotiCheckEnable key defaults on.
            hongwaiEnable = IniFileHelper.GetInt("ArcConfig", "hongwaiEnable", 0, filePath) == 1;
            huotiCheckEnable = IniFileHelper.GetInt("ArcConfig", "huotiCheckEnable", 1, filePath) == 1;
            appId = IniFileHelper.GetString("ArcConfig", "appId", "", filePath);
            sdkKey = IniFileHelper.GetString("ArcConfig", "sdkKey", "", filePath);
            activeKey = IniFileHelper.GetString("ArcConfig", "activeKey", "", filePath);
            return true;
        }
        public bool hongwaiEnable { get; set; }

        public bool huotiCheckEnable { get; set; }

        public string appId { get; set; }
        public string sdkKey { get; set; }
        public string activeKey { get; set; }
    }
}
