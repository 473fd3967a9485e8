/*
 * Declares a camera contract of login, live view, snapshot and recording calls, plus brand values;
 * Hik and Hikvision share the value 1, so both names pick the same brand.
 */
using System.Windows.Forms;

namespace Elremex.Camera
{
    /// <summary>
    /// 摄像头的基本操作
    /// </summary>
    public interface ICamera
    {
        bool init();
        bool logIn();
        void logOut();
        bool startRealPlay(Control handle);
        void stopRealPlay();
        void savePicture(string filePath);
        void startRecordVideo(string videoPath);
        void stopRecordVideo();
    }

    /// <summary>
    /// 摄像头品牌（CameraConfig.Brand）
    /// </summary>
    public enum CameraBrand
    {
        Hik = 1,
        Hikvision = Hik,
        Dahua = 2,
        Onvif = 3
    }
}
