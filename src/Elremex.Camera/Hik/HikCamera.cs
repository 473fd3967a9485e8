/*
 * Controls one Hikvision device through HCNetSDK (aliased CH): login, JPEG capture, live preview
 * with voice talk, recording of the preview stream, and recorded playback with control and
 * position queries. Native handles use -1 to mean "none", and the methods open them lazily. Each
 * call that opens something first checks its field, and each stop method resets the field to -1.
 * logIn calls init, and every operation that needs the device calls logIn, so callers can start
 * with any of them. During login, startChannel is taken from the device info and then added to
 * config.Tunnel wherever a channel number is sent. recordError("") clears the shown message before
 * playback operations.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CH = Elremex.Camera.Hik.CHCNetSDK;

namespace Elremex.Camera.Hik
{
    public class HikCamera : CameraBase
    {
        /// <summary>
        /// True only while NET_DVR_SaveRealData_V30 has succeeded for the current recording;
        /// stopRecordVideo checks it before it stops saving.
        /// </summary>
        private bool saveOk;

        /// <summary>
        /// Live preview handle; -1 means no preview is open.
        /// </summary>
        private int m_lRealHandle = -1;

        /// <summary>
        /// Login handle; -1 means not logged in, and logIn only logs in while it is negative.
        /// </summary>
        private int m_lUserID = -1;
        /// <summary>
        /// Static, so HCNetSDK is initialised once per process and every instance shares that
        /// state.
        /// </summary>
        private static bool m_bInitSDK = false;

        /// <summary>
        /// Playback handle; -1 means no playback. Control, position and capture calls all need it
        /// to be 0 or more.
        /// </summary>
        private int hPlayback = -1;
        /// <summary>
        /// Offset added to config.Tunnel for every channel number sent to the device; it stays 0
        /// unless login changes it.
        /// </summary>
        private int startChannel = 0;
        /// <summary>
        /// Voice talk handle opened with the live preview and closed in logOut.
        /// </summary>
        private int openVoiceHandle = -1;

        /// <summary>
        /// File names found by the last playBackByFile search; only the first one is played.
        /// </summary>
        private List<string> files = new List<string>();

        public override bool init() {
            if (!HikCamera.m_bInitSDK) {
                HikCamera.m_bInitSDK = CH.NET_DVR_Init();
            }
            return HikCamera.m_bInitSDK;
        }

        /// <summary>
        /// Returns true straight away when a login handle is already held. If Login fails,
        /// deviceInfo keeps its default values, so byChanNum and byStartDChan are both 0 and
        /// startChannel does not change.
        /// </summary>
        public override bool logIn() {
            bool loggedIn = true;
            if (this.init()) {
                if (this.m_lUserID < 0) {
                    CH.NET_DVR_DEVICEINFO_V30 deviceInfo = default(CH.NET_DVR_DEVICEINFO_V30);
                    this.m_lUserID = CH.NET_DVR_Login_V30(this.config.IP, this.config.Port, this.config.Username, this.config.Password, ref deviceInfo);
                    if (this.m_lUserID < 0) {
                        this.recordError("海康登录失败");
                        loggedIn = false;
                    }
                    // With byChanNum 0 and byStartDChan 33, startChannel becomes 32, so Tunnel 1
                    // sends channel 33.
                    if (deviceInfo.byChanNum == 0 && deviceInfo.byStartDChan > 0) {
                        this.startChannel = deviceInfo.byStartDChan - 1;
                    }
                }
            } else {
                this.recordError("初始化SDK失败");
                loggedIn = false;
            }
            return loggedIn;
        }

        /// <summary>
        /// Stops the preview before logout because its handle belongs to the login; the voice talk
        /// handle is closed afterwards.
        /// </summary>
        public override void logOut() {
            this.stopRealPlay();
            if (this.m_lUserID >= 0) {
                CH.NET_DVR_Logout(this.m_lUserID);
                this.m_lUserID = -1;
            }
            if (this.openVoiceHandle >= 0) {
                CH.NET_DVR_StopVoiceCom(this.openVoiceHandle);
                this.openVoiceHandle = -1;
            }
        }

        /// <summary>
        /// A blank msg only calls msgInvoke("") to clear the display; it does not read the SDK
        /// error and does not change config.Message. Any other msg gets the SDK's last error code
        /// appended, and then it is logged, stored and sent.
        /// </summary>
        private void recordError(string msg) {
            if (string.IsNullOrWhiteSpace(msg)) {
                this.msgInvoke("");
            } else {
                uint errorCode = CH.NET_DVR_GetLastError();
                AlandCommon.Logger.Error(msg + ",代码：" + errorCode);
                this.config.Message = msg + ",代码：" + errorCode;
                this.msgInvoke(this.config.Message);
            }
        }

        /// <summary>
        /// The capture uses a zeroed NET_DVR_JPEGPARA and hands filePath to the SDK; a failure is
        /// reported, and nothing is returned to the caller.
        /// </summary>
        public override void savePicture(string filePath) {
            if (this.logIn() && this.m_lUserID >= 0) {
                CH.NET_DVR_JPEGPARA jpegPara = default(CH.NET_DVR_JPEGPARA);
                if (!CH.NET_DVR_CaptureJPEGPicture(this.m_lUserID, this.config.Tunnel + this.startChannel, ref jpegPara, filePath)) {
                    this.recordError("截图失败");
                }
            }
        }

        public override bool startRealPlay(Control handle) {
            return this.startRealPlay(handle.Handle);
        }

        /// <summary>
        /// Reuses an open preview and returns true. A new preview starts voice talk once it opens;
        /// a failed preview is reported and the method returns false. A zero handle opens the
        /// stream without a window, as startRecordVideo does.
        /// </summary>
        public override bool startRealPlay(IntPtr handle) {
            bool playing = false;
            if (this.logIn()) {
                if (this.m_lRealHandle < 0) {
                    CH.NET_DVR_PREVIEWINFO lpPreviewInfo = default(CH.NET_DVR_PREVIEWINFO);
                    lpPreviewInfo.hPlayWnd = handle;
                    lpPreviewInfo.lChannel = this.config.Tunnel + this.startChannel;
                    lpPreviewInfo.dwStreamType = 1u;
                    lpPreviewInfo.dwLinkMode = 0u;
                    lpPreviewInfo.bBlocked = true;
                    lpPreviewInfo.dwDisplayBufNum = 15u;
                    this.m_lRealHandle = CH.NET_DVR_RealPlay_V40(this.m_lUserID, ref lpPreviewInfo, null, IntPtr.Zero);
                    if (this.m_lRealHandle < 0) {
                        this.recordError("实时播放失败");
                    } else {
                        playing = true;
                        this.openVoiceHandle = CH.NET_DVR_StartVoiceCom_V30(this.m_lUserID, 1u, false, null, IntPtr.Zero);
                    }
                } else {
                    playing = true;
                }
            }
            return playing;
        }

        public override CameraBrand Brand {
            get { return CameraBrand.Hikvision; }
        }

        public override void stopRealPlay() {
            if (this.m_lRealHandle >= 0) {
                CH.NET_DVR_StopRealPlay(this.m_lRealHandle);
                this.m_lRealHandle = -1;
            }
        }

        /// <summary>
        /// saveOk is reset first, so a failed start leaves stopRecordVideo unable to stop saving
        /// but still able to close the preview.
        /// </summary>
        public override void startRecordVideo(string videoPath) {
            this.saveOk = false;
            if (this.startRealPlay(IntPtr.Zero)) {
                this.saveOk = CH.NET_DVR_SaveRealData_V30(this.m_lRealHandle, 2u, videoPath);
                if (!this.saveOk) {
                    this.recordError("开始录像错误!");
                }
            }
        }

        /// <summary>
        /// Stops saving only if it started and the preview is still open, then closes the preview.
        /// </summary>
        public override void stopRecordVideo() {
            if (this.saveOk && this.m_lRealHandle >= 0) {
                CH.NET_DVR_StopSaveRealData(this.m_lRealHandle);
            }
            this.stopRealPlay();
        }

        /// <summary>
        /// Any current playback is stopped before the new one opens. The start and end times are
        /// copied field by field from the DateTime values as given, with no conversion. A failed
        /// PLAYSTART is reported, but the method still returns true because hPlayback stays open.
        /// </summary>
        public override bool playBack(IntPtr handle, DateTime startTime, DateTime endTime) {
            this.recordError("");
            if (this.logIn()) {
                this.stopPlayBack();
                AlandCommon.Logger.Info("开始 时间：" + startTime + "结束时间" + endTime);
                CH.NET_DVR_VOD_PARA vodPara = default(CH.NET_DVR_VOD_PARA);
                // The dwSize fields are filled from the marshalled sizes of the structs.
                vodPara.dwSize = (uint)Marshal.SizeOf(vodPara);
                vodPara.struIDInfo.dwSize = (uint)Marshal.SizeOf(default(CH.NET_DVR_STREAM_INFO));
                vodPara.struIDInfo.dwChannel = (uint)(this.config.Tunnel + this.startChannel);
                vodPara.hWnd = handle;
                vodPara.struBeginTime.dwYear = (uint)startTime.Year;
                vodPara.struBeginTime.dwMonth = (uint)startTime.Month;
                vodPara.struBeginTime.dwDay = (uint)startTime.Day;
                vodPara.struBeginTime.dwHour = (uint)startTime.Hour;
                vodPara.struBeginTime.dwMinute = (uint)startTime.Minute;
                vodPara.struBeginTime.dwSecond = (uint)startTime.Second;
                vodPara.struEndTime.dwYear = (uint)endTime.Year;
                vodPara.struEndTime.dwMonth = (uint)endTime.Month;
                vodPara.struEndTime.dwDay = (uint)endTime.Day;
                vodPara.struEndTime.dwHour = (uint)endTime.Hour;
                vodPara.struEndTime.dwMinute = (uint)endTime.Minute;
                vodPara.struEndTime.dwSecond = (uint)endTime.Second;
                this.hPlayback = CH.NET_DVR_PlayBackByTime_V40(this.m_lUserID, ref vodPara);
                if (this.hPlayback < 0) {
                    this.recordError("按时间查找回放失败!");
                    return false;
                }
                uint outLength = 0u;
                if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, CH.NET_DVR_PLAYSTART, IntPtr.Zero, 0u, IntPtr.Zero, ref outLength)) {
                    this.recordError("回放出错!");
                }
            }
            return this.hPlayback >= 0;
        }

        /// <summary>
        /// Searches the recordings on the channel between the two times, collects the file names
        /// into files, closes the search, then plays only the first file found and sends PLAYSTART.
        /// When nothing is found, hPlayback stays -1 from stopPlayBack and the method returns
        /// false.
        /// </summary>
        public override bool playBackByFile(IntPtr handle, DateTime dateTimeStart, DateTime dateTimeEnd) {
            CH.NET_DVR_FILECOND_V40 fileCond = new CH.NET_DVR_FILECOND_V40();
            int findHandle = -1;
            CH.NET_DVR_FINDDATA_V30 findData = default(CH.NET_DVR_FINDDATA_V30);
            this.recordError("");
            if (this.logIn()) {
                this.stopPlayBack();
                this.files.Clear();
                fileCond.lChannel = this.config.Tunnel + this.startChannel;
                fileCond.dwFileType = 0xFFu;
                fileCond.dwIsLocked = 0xFFu;
                CH.NET_DVR_TIME fileTime = new CH.NET_DVR_TIME();
                fileTime.dwYear = (uint)dateTimeStart.Year;
                fileTime.dwMonth = (uint)dateTimeStart.Month;
                fileTime.dwDay = (uint)dateTimeStart.Day;
                fileTime.dwHour = (uint)dateTimeStart.Hour;
                fileTime.dwMinute = (uint)dateTimeStart.Minute;
                fileTime.dwSecond = (uint)dateTimeStart.Second;
                // NET_DVR_TIME is a struct, so this assignment copies it, and refilling fileTime
                // for the stop time leaves struStartTime unchanged.
                fileCond.struStartTime = fileTime;
                fileTime.dwYear = (uint)dateTimeEnd.Year;
                fileTime.dwMonth = (uint)dateTimeEnd.Month;
                fileTime.dwDay = (uint)dateTimeEnd.Day;
                fileTime.dwHour = (uint)dateTimeEnd.Hour;
                fileTime.dwMinute = (uint)dateTimeEnd.Minute;
                fileTime.dwSecond = (uint)dateTimeEnd.Second;
                fileCond.struStopTime = fileTime;
                findHandle = CH.NET_DVR_FindFile_V40(this.m_lUserID, ref fileCond);
                if (findHandle < 0) {
                    this.recordError("NET_DVR_FindFile_V40 failed, error code= ");
                } else {
                    // NET_DVR_ISFINDING makes the loop ask again at once, each
                    // NET_DVR_FILE_SUCCESS adds a file name, and any other result ends the search.
                    while (true) {
                        int findResult = CH.NET_DVR_FindNextFile_V30(findHandle, ref findData);
                        if (findResult == CH.NET_DVR_ISFINDING) {
                            continue;
                        }
                        if (findResult != CH.NET_DVR_FILE_SUCCESS) {
                            break;
                        }
                        this.files.Add(findData.sFileName);
                        AlandCommon.Logger.Debug("文件：{0},{1}-{2}", new object[] {
                            findData.sFileName,
                            Convert.ToString(findData.struStartTime.dwYear) + "-" +
                            Convert.ToString(findData.struStartTime.dwMonth) + "-" +
                            Convert.ToString(findData.struStartTime.dwDay) + " " +
                            Convert.ToString(findData.struStartTime.dwHour) + ":" +
                            Convert.ToString(findData.struStartTime.dwMinute) + ":" +
                            Convert.ToString(findData.struStartTime.dwSecond),
                            Convert.ToString(findData.struStopTime.dwYear) + "-" +
                            Convert.ToString(findData.struStopTime.dwMonth) + "-" +
                            Convert.ToString(findData.struStopTime.dwDay) + " " +
                            Convert.ToString(findData.struStopTime.dwHour) + ":" +
                            Convert.ToString(findData.struStopTime.dwMinute) + ":" +
                            Convert.ToString(findData.struStopTime.dwSecond)
                        });
                    }
                    CH.NET_DVR_FindClose_V30(findHandle);
                }
                if (this.files.Count > 0) {
                    this.hPlayback = CH.NET_DVR_PlayBackByName(this.m_lUserID, this.files[0], handle);
                    if (this.hPlayback < 0) {
                        this.recordError("按文件放播放回放失败!");
                        return this.hPlayback >= 0;
                    }
                    uint outLength = 0u;
                    if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, CH.NET_DVR_PLAYSTART, IntPtr.Zero, 0u, IntPtr.Zero, ref outLength)) {
                        this.recordError("回放出错!");
                    }
                } else {
                    // Also reached after the search itself failed, so both errors get reported.
                    this.recordError("查找文件失败!");
                }
            }
            return this.hPlayback >= 0;
        }

        /// <summary>
        /// The handle is reset to -1 even when the stop call fails, so later calls do not use it
        /// again.
        /// </summary>
        public override void stopPlayBack() {
            if (this.hPlayback >= 0) {
                AlandCommon.Logger.Debug("停止回放");
                if (!CH.NET_DVR_StopPlayBack(this.hPlayback)) {
                    this.recordError("回放关闭失败");
                }
                this.hPlayback = -1;
            }
        }

        /// <summary>
        /// controlType goes straight to NET_DVR_PlayBackControl_V40, with no input or output
        /// buffer.
        /// </summary>
        public override bool playControl(uint controlType) {
            this.recordError("");
            if (this.hPlayback < 0) {
                this.recordError("请先开启回放");
                return false;
            }
            uint outLength = 0u;
            if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, controlType, IntPtr.Zero, 0u, IntPtr.Zero, ref outLength)) {
                this.recordError("回放控制出错");
                return false;
            }
            return true;
        }

        /// <summary>
        /// The position is read into a 4-byte unmanaged buffer, which is freed on both the failure
        /// path and the success path. At 100 the playback is stopped, so later calls report that no
        /// playback is open and return 0. At 200 an interruption error is recorded, and the value
        /// is still returned.
        /// </summary>
        public override int getCurrentPlayPosition() {
            if (this.hPlayback < 0)
            { 
                this.recordError("请先开启回放"); 
                return 0;
            }
            uint outLength = 0u;
            IntPtr positionBuffer = Marshal.AllocHGlobal(4);
            if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, CH.NET_DVR_PLAYGETPOS, IntPtr.Zero, 0u, positionBuffer, ref outLength)) {
                this.recordError("回放控制出错");
                Marshal.FreeHGlobal(positionBuffer);
                return 0;
            }
            int position = (int)Marshal.PtrToStructure(positionBuffer, typeof(int));
            AlandCommon.Logger.Debug("进度：" + position + ":" + outLength);
            if (position == 100) {
                this.stopPlayBack();
            }
            if (position == 200) {
                this.recordError("网络异常，回放中断");
            }
            Marshal.FreeHGlobal(positionBuffer);
            return position;
        }

        /// <summary>
        /// The position is written as a 4-byte int input buffer, and the buffer is freed before the
        /// result is checked. Returns false if no playback is open or the SDK refuses the value.
        /// </summary>
        public override bool setCurrentPlayPosition(int position) {
            this.recordError("");
            if (this.hPlayback < 0) {
                this.recordError("请先开启回放");
                return false;
            }
            uint outLength = 0;
            IntPtr positionBuffer = Marshal.AllocHGlobal(4);
            Marshal.WriteInt32(positionBuffer, position);
            bool ok = CH.NET_DVR_PlayBackControl_V40(this.hPlayback, CH.NET_DVR_PLAYSETPOS, positionBuffer, 4u, IntPtr.Zero, ref outLength);
            Marshal.FreeHGlobal(positionBuffer);
            if (!ok) {
                this.recordError("设置回放进度失败");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the current playback frame to fileName through the SDK; this needs an open
        /// playback handle.
        /// </summary>
        public override Boolean playBackSavePicture(string fileName)
        {
            this.recordError("");
            if (this.hPlayback < 0)
            {
                this.recordError("请先开启回放");
                return false;
            }
            if (!CH.NET_DVR_PlayBackCaptureFile(this.hPlayback, fileName))
            {
                this.recordError("回放抓图失败");
                return false;
            }
            return true;
        }
        
        
        public void cbVoiceDataCallBack(int lVoiceComHandle, string pRecvDataBuffer, uint dwBufSize, byte byAudioFlag, IntPtr pUser) {
        }
    }
}
