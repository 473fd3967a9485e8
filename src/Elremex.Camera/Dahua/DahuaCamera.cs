/*
 * Connects one Dahua device through the NETClient SDK for login, live view and snapshots, and uses
 * PlaySDK to record the live stream to a file. The SDK is initialised once per process through a
 * static flag, and logIn only works after init has succeeded. Snapshots are asynchronous:
 * savePicture stores a serial-to-path entry in cmdsDic, sends the request and waits on signal,
 * while SnapRevCallBack writes the image, removes the entry and sets signal. For recording,
 * startRecordVideo opens a PlaySDK stream and a live stream without a window, and
 * fRealDataCallBackEx feeds the live data into PlaySDK.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Elremex.Camera.Dahua
{
    public class DahuaCamera : CameraBase
    {
        /// <summary>
        /// Zero means no live stream is open; startRealPlay reuses a nonzero handle, and
        /// fRealDataCallBackEx stops feeding data once stopRealPlay resets it.
        /// </summary>
        IntPtr m_lRealHandle = IntPtr.Zero;
        /// <summary>
        /// Zero means not logged in; logIn only calls Login while this is Zero.
        /// </summary>
        IntPtr m_LoginID = IntPtr.Zero;
        /// <summary>
        /// Serial sent with each snapshot request and checked again in SnapRevCallBack; it starts
        /// at 1 and goes up after every SnapPictureEx call, whether the call succeeded or not.
        /// </summary>
        uint m_SnapSerialNum = 1;
        /// <summary>
        /// Static, so the SDK is initialised once per process and every instance shares that state.
        /// </summary>
        static bool m_bInitSDK = false;
        /// <summary>
        /// The callback delegates are kept in fields so they stay referenced while native code can
        /// still call them.
        /// </summary>
        private fDisConnectCallBack disConnect = null;
        private fSnapRevCallBack snapCallBack = null;
        /// <summary>
        /// A single struct is reused for every snapshot request; setSnapCallback fills its fixed
        /// fields and savePicture sets CmdSerial before each send.
        /// </summary>
        private NET_SNAP_PARAMS asyncSnap;
        private fRealDataCallBackEx2 videocallback = null;

        /// <summary>
        /// Maps each pending snapshot serial to the path its image must be written to; the callback
        /// thread and the calling thread both use it, so it is concurrent.
        /// </summary>
        private ConcurrentDictionary<UInt32, String> cmdsDic = new ConcurrentDictionary<UInt32, string>();
        /// <summary>
        /// Set by SnapRevCallBack after an image file is written, which releases the wait in
        /// savePicture.
        /// </summary>
        private AutoResetEvent signal = new AutoResetEvent(false);


        public DahuaCamera()
        {
        }

        private void DisConnectEvent(IntPtr lLoginID, IntPtr pchDVRIP, Int32 nDVRPort, IntPtr dwUser)
        {
        }

        public override CameraBrand Brand
        {
            get
            {
                return CameraBrand.Dahua;
            }
        }

        /// <summary>
        /// Builds this instance's snapshot and video delegates on every call, but initialises the
        /// SDK and registers the disconnect callback only while the static flag is still false;
        /// returns whether the SDK is initialised.
        /// </summary>
        public override bool init()
        {
            snapCallBack = new fSnapRevCallBack(SnapRevCallBack);
            videocallback = new fRealDataCallBackEx2(fRealDataCallBackEx);
            if (!m_bInitSDK)
            {
                disConnect = new fDisConnectCallBack(DisConnectEvent);
                // 初始化SDK库
                if (NETClient.Init(disConnect, IntPtr.Zero)) {
                    m_bInitSDK = true;
                }
            }
            return m_bInitSDK;
        }

        /// <summary>
        /// Appends the SDK's last error to msg, logs the result, stores it in config.Message and
        /// passes it to msgInvoke.
        /// </summary>
        private void reportMsg(string msg)
        {
            string str = msg + "：" + NETClient.GetLastError();
            AlandCommon.Logger.Error(str);
            this.config.Message = str;
            this.msgInvoke(str);
        }

        /// <summary>
        /// Runs after each successful login, so the snapshot callback is registered before
        /// savePicture sends a request; the channel comes from config.Tunnel.
        /// </summary>
        private void setSnapCallback() {
            // 打开抓图、抓图回调
            asyncSnap.Channel = (uint)this.config.Tunnel;
            asyncSnap.Quality = 6;
            asyncSnap.ImageSize = 2;
            asyncSnap.mode = 0;
            asyncSnap.InterSnap = 0;
            NETClient.SetSnapRevCallBack(snapCallBack, System.IntPtr.Zero);
        }

        /// <summary>
        /// Does not call init itself: if init has not succeeded and no login exists, this returns
        /// false and reports nothing. When already logged in it returns true without contacting the
        /// device.
        /// </summary>
        public override bool logIn()
        {
            bool loggedIn = m_LoginID != IntPtr.Zero;
            if (m_bInitSDK && m_LoginID == IntPtr.Zero) {
                NET_DEVICEINFO_Ex deviceinfo = new NET_DEVICEINFO_Ex();
                m_LoginID = NETClient.Login(this.config.IP, (ushort)this.config.Port, this.config.Username, this.config.Password, EM_LOGIN_SPAC_CAP_TYPE.TCP, IntPtr.Zero, ref deviceinfo);
                if (m_LoginID == IntPtr.Zero) {
                    loggedIn = false;
                    this.reportMsg("大华登录失败");
                } else {
                    setSnapCallback();
                    loggedIn = true;
                }
            }
            return loggedIn;
        }

        /// <summary>
        /// Live play is stopped before logout because its handle was opened under this login.
        /// </summary>
        public override void logOut()
        {
            this.stopRealPlay();
            if (m_LoginID != IntPtr.Zero)
            {
                NETClient.Logout(m_LoginID);
                m_LoginID = IntPtr.Zero;
            }
        }
        
        /// <summary>
        /// Skips the request if this serial already has a pending path. The first call uses serial
        /// 1 and the next uses 2. It waits at most 5000 ms for SnapRevCallBack and then returns
        /// either way, so the file may not exist yet when it returns.
        /// </summary>
        public override void savePicture(string filePath)
        {
            if (!this.logIn()) return;
            if (cmdsDic.Keys.Contains(m_SnapSerialNum)) return;
            // 获取抓图
            this.cmdsDic.TryAdd(this.m_SnapSerialNum, filePath);
            this.asyncSnap.CmdSerial = m_SnapSerialNum;
            bool success = NETClient.SnapPictureEx(m_LoginID, asyncSnap, System.IntPtr.Zero);
            m_SnapSerialNum++;
            if(!success) return;
            signal.WaitOne(5000);
        }

        /// <summary>
        /// Ignores data whose EncodeType is not 10 or whose serial has no pending path. It copies
        /// RevLen bytes out of the native buffer, and FileMode.Create replaces any existing file at
        /// the stored path.
        /// </summary>
        private void SnapRevCallBack(IntPtr lLoginID, IntPtr pBuf, UInt32 RevLen, UInt32 EncodeType, UInt32 CmdSerial, IntPtr dwUser)
        {
            if (EncodeType == 10u && cmdsDic.ContainsKey(CmdSerial))
            {
                Byte[] bts = new byte[RevLen];
                Marshal.Copy(pBuf, bts, 0, (int)RevLen);
                // 写文件
                using (System.IO.FileStream fs = new System.IO.FileStream(cmdsDic[CmdSerial], System.IO.FileMode.Create))
                {
                    fs.Write(bts, 0, (int)RevLen);
                    fs.Flush();
                    fs.Dispose();
                }
                String tmp;
                // With the entry removed, a repeated callback for the same serial is ignored.
                cmdsDic.TryRemove(CmdSerial, out tmp);
                signal.Set();
            }
        }

        public override void stopRealPlay() {
            if (m_lRealHandle != IntPtr.Zero) {
                NETClient.StopRealPlay(m_lRealHandle);
                m_lRealHandle = IntPtr.Zero;
            }
        }

        /// <summary>
        /// If a live handle already exists, this returns true at once, and the handle argument is
        /// not used.
        /// </summary>
        public override bool startRealPlay(IntPtr handle) {
            bool playing = false;
            if (!this.logIn()) return playing;
            if (m_lRealHandle == IntPtr.Zero)
            {

                m_lRealHandle = NETClient.RealPlay(m_LoginID, this.config.Tunnel, handle, EM_RealPlayType.Realplay_1);
                if (m_lRealHandle != System.IntPtr.Zero)
                {
                    playing = true;
                }
                else 
                {
                    this.reportMsg("大华实时播放失败");
                    return playing;
                }
            }else {
                playing = true;
            }
            return playing;
        }

        /// <summary>
        /// The PlaySDK port number is config.Tunnel. The steps run in order: open the stream, play,
        /// start recording to videoPath, then open live play with no window and send its raw data
        /// to fRealDataCallBackEx. If a PlaySDK step fails, the steps already done are undone in
        /// reverse order.
        /// </summary>
        public override void startRecordVideo(string videoPath)
        {
            bool ok = PlaySDK.PLAY_OpenStream(this.config.Tunnel, System.IntPtr.Zero, 0, 900 * 1024);
            if (ok)
            {
                ok = PlaySDK.PLAY_Play(this.config.Tunnel, System.IntPtr.Zero);
                if (!ok)
                {
                    this.reportPlayMsg("PLAY_Play 失败");
                    PlaySDK.PLAY_CloseStream(this.config.Tunnel);
                    return;
                }
                ok = PlaySDK.PLAY_StartDataRecord(this.config.Tunnel, videoPath, 5);
                if (!ok)
                {
                    this.reportPlayMsg("PLAY_StartDataRecord 失败");
                    PlaySDK.PLAY_Stop(this.config.Tunnel);
                    PlaySDK.PLAY_CloseStream(this.config.Tunnel);
                    return;
                }
                ok = this.startRealPlay(IntPtr.Zero);
                if (ok)
                {
                    NETClient.SetRealDataCallBack(m_lRealHandle, videocallback, m_LoginID, EM_REALDATA_FLAG.RAW_DATA);
                }
            }
            else
            {
                this.reportPlayMsg("PLAY_OpenStream 失败");
            }
        }

        /// <summary>
        /// Unlike reportMsg, this takes its error from PlaySDK and does not call msgInvoke.
        /// </summary>
        private void reportPlayMsg(string msg)
        {
            string str = msg + "：" + PlaySDK.PLAY_GetLastErrorEx();
            AlandCommon.Logger.Error(str);
            this.config.Message = str;
        }

        /// <summary>
        /// Undoes startRecordVideo in reverse order; stopping live play last ends the data feed.
        /// </summary>
        public override void stopRecordVideo()
        {
            PlaySDK.PLAY_StopDataRecord(this.config.Tunnel);
            PlaySDK.PLAY_Stop(this.config.Tunnel);
            PlaySDK.PLAY_CloseStream(this.config.Tunnel);
            this.stopRealPlay();
        }

        /// <summary>
        /// Passes data on only while a live handle is held, so callbacks that arrive after
        /// stopRealPlay are dropped.
        /// </summary>
        private void fRealDataCallBackEx(IntPtr lRealHandle, UInt32 dwDataType, IntPtr pBuffer,
          UInt32 dwBufSize, IntPtr param, IntPtr dwUser)
        {
            if (m_lRealHandle != IntPtr.Zero)
            {
                PlaySDK.PLAY_InputData(this.config.Tunnel, pBuffer, dwBufSize);
            }
        }

        public override bool startRealPlay(Control handle)
        {
            return this.startRealPlay(handle.Handle);
        }

        /// <summary>
        /// Playback by time, playback by file and playback control are not available for this
        /// brand: each one records a message and returns false.
        /// </summary>
        public override bool playBack(IntPtr handle, DateTime startTime, DateTime endTime)
        {
            this.reportPlayMsg("不支持");
            return false;
        }

        public override bool playBackByFile(IntPtr handle, DateTime startTime, DateTime endTime)
        {
            this.reportPlayMsg("不支持");
            return false;
        }

        public override bool playControl(uint controlType)
        {
            this.reportPlayMsg("不支持");
            return false;
        }
    }
}
