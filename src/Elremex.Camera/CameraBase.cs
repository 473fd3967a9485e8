/*
 * Abstract base for brand-specific camera drivers, holding the shared settings and the message
 * callback. A camera is bound to its CameraConfig through initConfig before use, and subclasses
 * read the address and credentials from config. Login, preview, snapshot, recording and playback
 * are abstract, so each brand supplies its own. Playback-position, stop-playback and
 * playback-snapshot are virtual defaults that only report a not-supported message through
 * msgInvoke and return 0 or false, so subclasses override only what their device supports.
 */
using System;
using System.Windows.Forms;

namespace Elremex.Camera
{
    /// <summary>
    /// 摄像机基类
    /// </summary>
    public abstract class CameraBase : ICamera
    {
        /// <summary>
        /// Public callback for status and error text; while it is null, messages from msgInvoke are
        /// dropped rather than raising.
        /// </summary>
        public Action<string> recordMsg;

        #region 抽象方法
        /// <summary>
        /// 登出设备
        /// </summary>
        public abstract void logOut();

        /// <summary>
        /// 登入设备
        /// </summary>
        /// <returns></returns>
        public abstract bool logIn();

        public abstract CameraBrand Brand { get; }

        /// <summary>
        /// 原始文件路径抓图
        /// </summary>
        /// <param name="filePath"></param>
        public abstract void savePicture(string filePath);

        /// <summary>
        /// 开启实时预览 指定句柄
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public abstract bool startRealPlay(IntPtr handle);

        /// <summary>
        /// 开始视频抓取
        /// </summary>
        /// <param name="videoPath">视频文件路径</param>
        public abstract void startRecordVideo(string videoPath);

        /// <summary>
        /// 关闭实时预览
        /// </summary>
        public abstract void stopRealPlay();
        /// <summary>
        /// 停止视频抓取
        /// </summary>
        public abstract void stopRecordVideo();
        /// <summary>
        /// 初始化参数
        /// </summary>
        /// <returns></returns>
        public abstract bool init();
        #endregion

        /// <summary>
        /// 摄像机参数
        /// </summary>
        public CameraConfig config { get; private set; }

        /// <summary>
        /// The only way to set config, since its setter is private; it must run before any call
        /// that reads config, and CameraConfig.getCameraByBrand does this for each camera it
        /// creates.
        /// </summary>
        public void initConfig(CameraConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// 开启实时预览 指定控件
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        public abstract bool startRealPlay(Control handle);

        public abstract bool playBack(IntPtr handle, DateTime startTime, DateTime endTime);

        protected void msgInvoke(string msg)
        {
            // Guards against an unassigned callback, because invoking a null delegate would throw
            // NullReferenceException.
            if (recordMsg!=null)
            {
                recordMsg(msg);
            }
        }

        /// <summary>
        /// Default for drivers without playback seeking: reports not supported and returns position
        /// 0.
        /// </summary>
        public virtual int getCurrentPlayPosition()
        {
            msgInvoke("暂不支持");
            return 0;
        }

        public virtual bool setCurrentPlayPosition(int position)
        {
            msgInvoke("暂不支持");
            return false;
        }

        public virtual void stopPlayBack()
        {
            msgInvoke("暂不支持");
        }

        public abstract bool playBackByFile(IntPtr handle, DateTime startTime, DateTime endTime);

        /// <summary>
        /// Default returns false after the not-supported message, so callers can tell that no
        /// picture was saved.
        /// </summary>
        public virtual bool playBackSavePicture(string fileName)
        {
            msgInvoke("暂不支持");
            return false;
        }

        public abstract bool playControl(uint controlType);
    }
}
