using System;
using System.Collections.Generic;
using AlandCommon;
using Aland.Device.Finger;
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
        /// 按串口配置创建 SY 指纹模块，iniPath 不为空时先读取其串口配置
        /// </summary>
        public bool createSyFingerModule(string iniPath)
        {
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
                syFinger = new SyFinger(iniPath);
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
            SyChipSerial.callBackOfRes += handler;
        }

        public static void delCallBackOfRes(SyChipSerial.CallBackOfRes handler)
        {
            SyChipSerial.callBackOfRes -= handler;
        }
    }
}
