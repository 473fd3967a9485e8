/*
 * Holds server connection settings read from an ini-style config file, plus the access-control and
 * camera device dictionaries stored beside it. init reads the "landevia" section and decrypts the
 * password. It then calls initDic with the config file's directory, which deserializes accdev.i
 * and camera.i. Each property setter updates its field and writes the value back to the config
 * file at once. saveDic serializes both dictionaries to the paths that initDic chose, so init must
 * run before the properties or dictionaries are used.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;

using AlandCommon.Configuration;
using AlandCommon.Serializ;
using Landevia.Model.Monitor;
using Landevia.Model.Acc;

namespace Landevia.Model
{
    public class LandeviaConfig : ConfigFileBase
    {
        /// <summary>
        /// This is the only instance, because the constructor is private, so every caller shares
        /// these settings and dictionaries.
        /// </summary>
        public static readonly LandeviaConfig Instance = new LandeviaConfig();

        private string _serverUrl;
        private string _serverUserName;
        private string _serverPassword;
        private bool _autoMonitor;
        private bool _audioMentionUser;

        // 门禁
        private string accDevFilePath = "";
        // 监控
        private string cameraFilePath = "";

        private LandeviaConfig()
        {
        }

        public override void init(string fileName)
        {
            // Runs before any keys are read. The setters below write to this.fileName, which is a
            // base-class member.
            base.init(fileName);

            _serverUrl = AlandCommon.IniFileHelper.GetString("landevia", "serverUrl", "", fileName);
            _serverUserName = AlandCommon.IniFileHelper.GetString("landevia", "serverUserName", "", fileName);
            // The ini holds the password encrypted. It is kept decrypted in memory, and the
            // serverPassword setter encrypts it again.
            _serverPassword = AlandCommon.EncodeAndDecode.ConfigDecrypt(AlandCommon.IniFileHelper.GetString("landevia", "serverPassword", "", fileName));
            // Both flags default to true when the key is absent.
            _autoMonitor = AlandCommon.IniFileHelper.GetBool("landevia", "autoMonitor", true, fileName);
            _audioMentionUser = AlandCommon.IniFileHelper.GetBool("landevia", "audioMentionUser", true, fileName);

            // The device files live in the same directory as the config file.
            FileInfo fileInfo = new FileInfo(fileName);
            // 初始化设备列表
            initDic(fileInfo.DirectoryName);
        }

        /// <summary>
        /// 监控设备
        /// </summary>
        public Dictionary<string, CameraVo> monitorDic { get; private set; }
        /// <summary>
        /// 门禁设备
        /// </summary>
        public Dictionary<string, AccDevVo> accDevDic { get; private set; }

        public void initDic(string filePath)
        {
            // Both paths are set even when the files do not exist yet, so saveDic can create them
            // later.
            this.accDevFilePath = Path.Combine(filePath, "accdev.i");
            this.cameraFilePath = Path.Combine(filePath, "camera.i");
            if (File.Exists(this.accDevFilePath))
            {
                this.accDevDic = SerializObject.DeSerialize<Dictionary<string, AccDevVo>>(accDevFilePath);
            }
            if (File.Exists(this.cameraFilePath))
            {
                this.monitorDic = SerializObject.DeSerialize<Dictionary<string, CameraVo>>(cameraFilePath);
            }

            // If a file is missing or deserializes to null, the dictionary is left empty, so
            // neither dictionary is null after this method.
            if (this.accDevDic == null)
            {
                this.accDevDic = new Dictionary<string, AccDevVo>();
            }
            if (this.monitorDic == null)
            {
                this.monitorDic = new Dictionary<string, CameraVo>();
            }
        }

        /// <summary>
        /// Overwrites both files with the current dictionaries. It relies on initDic having set the
        /// two paths, so call it only after init.
        /// </summary>
        public void saveDic()
        {
            SerializObject.Serialize(this.cameraFilePath, this.monitorDic);
            SerializObject.Serialize(this.accDevFilePath, this.accDevDic);
        }

        public string serverUrl
        {
            get { return _serverUrl; }
            set
            {
                _serverUrl = value;
                // Each setter saves at once, so these settings need no separate save step.
                AlandCommon.IniFileHelper.WriteString("landevia", "serverUrl", value, this.fileName);
            }
        }

        public string serverUserName
        {
            get { return _serverUserName; }
            set
            {
                _serverUserName = value;
                AlandCommon.IniFileHelper.WriteString("landevia", "serverUserName", value, this.fileName);
            }
        }

        public string serverPassword
        {
            get { return _serverPassword; }
            set
            {
                _serverPassword = value;
                AlandCommon.IniFileHelper.WriteString("landevia", "serverPassword", AlandCommon.EncodeAndDecode.ConfigEncrypt(value), this.fileName);
            }
        }

        public bool autoMonitor
        {
            get { return _autoMonitor; }
            set
            {
                _autoMonitor = value;
                AlandCommon.IniFileHelper.WriteBool("landevia", "autoMonitor", value, this.fileName);
            }
        }

        public bool audioMentionUser
        {
            get { return _audioMentionUser; }
            set
            {
                _audioMentionUser = value;
                AlandCommon.IniFileHelper.WriteBool("landevia", "audioMentionUser", value, this.fileName);
            }
        }
    }
}
