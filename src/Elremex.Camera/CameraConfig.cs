/*
 * Serializable connection settings for one camera, and also the factory that turns them into a
 * driver. getCameraByBrand maps the numeric Brand to a CameraBrand, constructs the matching
 * CameraBase subclass and binds this same instance to it. Drivers can therefore write status back
 * into Message, where the holder of this config can read it.
 */
using System;

namespace Elremex.Camera
{
    [Serializable]
    public class CameraConfig
    {
        /// <summary>
        /// 相机名字
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 返回的提示信息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 用户名
        /// </summary>
        public string Username { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 摄像机IP
        /// </summary>
        public string IP { get; set; }
        /// <summary>
        /// 连接隧道
        /// </summary>
        public int Tunnel { get; set; }
        /// <summary>
        /// 端口号
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        /// Stored as a plain int and cast to CameraBrand only in getCameraByBrand; values other
        /// than Hik or Dahua fall through to the ONVIF driver.
        /// </summary>
        public int Brand { get; set; }

        public CameraBase getCameraByBrand()
        {
            return getCameraByBrand((CameraBrand)Brand);
        }

        public CameraBase getCameraByBrand(CameraBrand brand)
        {
            CameraBase cameraBase = null;

            switch (brand)
            {
                case CameraBrand.Hik:
                    cameraBase = new Hik.HikCamera();
                    break;
                case CameraBrand.Dahua:
                    cameraBase = new Dahua.DahuaCamera();
                    break;
                // Catches Onvif and any undefined brand value, so a driver is always returned and
                // cameraBase is never null below.
                default:
                    cameraBase = new Onvif.OnvifCamera();
                    break;
            }

            // Passes this reference rather than a copy, so later edits to this object and driver
            // writes to Message are shared.
            cameraBase.initConfig(this);

            return cameraBase;
        }
    }
}
