/*
 * Process-wide holder, reached through Instance, of the serial fingerprint module, the USB
 * fingerprint reader, a per-person face feature map and the fingerprint templates enrolled on this
 * machine. Matching by template gathers platform templates from ServiceCenter's sysUsers, decodes
 * them with uudecode, appends the local templates and scores each one with the USB reader until
 * one passes. Lookup by module index instead searches the platform users' fingerInfoList keys. The
 * serial module exists only after createSyFingerModule succeeds, so getTempStatus reports false
 * until then. Response handlers attach to a static event of SyChipSerial.
 */
using System;
using System.Collections.Generic;
using AlandCommon;
using System.Linq;
using Aland.Device.Finger;
using Elremex.Browser.Services;
using FingerReader;
using Arcface;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;

namespace Aland.Device
{
    /// <summary>
    /// 本机设备：指纹模块
    /// </summary>
    public class DeviceCenter
    {
        public static DeviceCenter Instance { get; } = new DeviceCenter();

        private DeviceCenter() { }

        /// <summary>
        /// SY 指纹模块（串口）
        /// </summary>
        public SyFinger syFinger { get; private set; }

        /// <summary>
        /// 人员的虹软人脸特征：人员ID -> (人脸ID -> 特征)
        /// </summary>
        public Dictionary<string, Dictionary<string, ASFFaceFeature>> userMapASFFaceFeatureInfo { get; } = new Dictionary<string, Dictionary<string, ASFFaceFeature>>();

        /// <summary>
        /// USB 指纹仪
        /// </summary>
        public UsbFingerReader fingerDevice { get; } = new UsbFingerReader();

        /// <summary>
        /// 本机采集的指纹模板：人员ID -> 模板
        /// </summary>
        private readonly Dictionary<string, List<byte[]>> addedFingers = new Dictionary<string, List<byte[]>>();

        /// <summary>
        /// 保存人员的指纹模板
        /// </summary>
        public void addFinger(byte[] fingerData, string user)
        {
            // The dictionary itself is the lock, so an add cannot interleave with the copy taken
            // in getUserByFinger. Templates are appended without de-duplication, so the same data
            // added twice is stored twice.
            lock (addedFingers)
            {
                if (!addedFingers.ContainsKey(user))
                {
                    addedFingers[user] = new List<byte[]>();
                }
                addedFingers[user].Add(fingerData);
            }
        }

        /// <summary>
        /// 指纹对应的人员（平台人员的指纹与本机采集的指纹中，得分不低于 threshold），没有时返回 null
        /// </summary>
        public string getUserByFinger(byte[] fingerData, int threshold)
        {
            // Platform templates go in first, so when both a platform template and a local
            // template pass, the platform person is returned.
            List<KeyValuePair<string, byte[]>> fingers = new List<KeyValuePair<string, byte[]>>();
            foreach (var user in ServiceCenter.Instance.sysUsers ?? new Dictionary<string, Elremex.Browser.Model.SysUserInfoResult>())
            {
                fingers.AddRange((user.Value.fingerInfoList ?? new Dictionary<ushort, string>()).Values.Select(f => new KeyValuePair<string, byte[]>(user.Key, EncodeAndDecode.uudecode(f))));
            }
            // Only the copy is made under the lock; the scoring below runs outside it.
            lock (addedFingers)
            {
                fingers.AddRange(addedFingers.SelectMany(u => u.Value.Select(f => new KeyValuePair<string, byte[]>(u.Key, f))));
            }
            // The first passing template wins, not the best score: with threshold 80 and scores 60
            // for A, 85 for B and 95 for C in list order, B is returned. When nothing passes,
            // FirstOrDefault yields a default pair whose Key is null.
            return fingers.FirstOrDefault(f => fingerDevice.compare(fingerData, f.Value) >= threshold).Key;
        }

        /// <summary>
        /// 指纹模块中模板序号对应的人员，没有时返回 null
        /// </summary>
        public string getUserNameByFingerIndex(ushort fingerIndex)
        {
            return ServiceCenter.Instance.sysUsers?.FirstOrDefault(u => u.Value.fingerInfoList != null && u.Value.fingerInfoList.ContainsKey(fingerIndex)).Key;
        }

        /// <summary>
        /// 指纹模块上传的模板数据是否全部校验通过
        /// </summary>
        public bool getTempStatus()
        {
            return syFinger != null && syFinger.iFingerFactory.status;
        }

        /// <summary>
        /// 按串口配置创建 SY 指纹模块，iniPath 不为空时先读取其串口配置
        /// </summary>
        public bool createSyFingerModule(string iniPath)
        {
            // A null path keeps whatever serial settings were loaded before.
            if (iniPath != null)
            {
                SerialPortConfig.instance.init(iniPath);
            }
            if (!SerialPortConfig.instance.result)
            {
                return false;
            }
            try
            {
                // If the constructor throws, syFinger keeps its previous value.
                syFinger = new SyFinger();
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                return false;
            }
        }

        /// <summary>
        /// 注册指纹模块应答的处理方法
        /// </summary>
        public static void addCallBackOfRes(SyChipSerial.CallBackOfRes handler)
        {
            // The event is static, so handlers are shared by every module. Adding the same
            // delegate twice makes it fire twice, and it must then be removed twice.
            SyChipSerial.callBackOfRes += handler;
        }

        public static void delCallBackOfRes(SyChipSerial.CallBackOfRes handler)
        {
            SyChipSerial.callBackOfRes -= handler;
        }
    }
}
