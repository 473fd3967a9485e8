using System;

namespace Elremex.Camera
{
    [Serializable]
    public class CameaConfig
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

        public int Brand { get; set; }

        public CameraBase getCameraByBrand()
        {
            return getCameraByBrand((CameraBrand)Brand);
        }

        public CameraBase getCameraByBrand(CameraBrand brand)
        {
            CameraBase camerbase = null;

            switch (brand)
            {
                case CameraBrand.Hik:
                    camerbase = new Hik.HikCamera();
                    break;
                case CameraBrand.Dahua:
                    camerbase = new Dahua.DahuaCamera();
                    break;
                default:
                    camerbase = new Onvif.OnvifCamera();
                    break;
            }

            camerbase.initConfig(this);

            return camerbase;
        }
    }
}
