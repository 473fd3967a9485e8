/*
 * Serializable camera record holding ip, port, tunnel, login credentials, regionId, name and a
 * numeric brand. LandeviaConfig keeps these in monitorDic and saves them to camera.i.
 */
using System;

namespace Landevia.Model.Monitor
{
    [Serializable]
    public class CameraVo
    {
        public string id { get; set; }

        public string ip { get; set; }
        public int port { get; set; }
        public int tunnel { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string regionId { get; set; }

        public string cameraName { get; set; }

        public int cameraBrand { get; set; }
    }
}
