using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CH = Elremex.Camera.Hik.CHCNetSDK;

namespace Elremex.Camera.Hik
{
    public class HikCamera : CameraBase
    {
        private bool saveOk;

        private int m_lRealHandle = -1;

        private int m_lUserID = -1;
        private static bool m_bInitSDK = false;

        private int hPlayback = -1;
        private int startChannel = 0;
        private int openVoiceHandle = -1;

        private List<string> files = new List<string>();

        public override bool init() {
            if (!HikCamera.m_bInitSDK) {
                HikCamera.m_bInitSDK = CH.NET_DVR_Init();
            }
            return HikCamera.m_bInitSDK;
        }

        public override bool logIn() {
            bool flag = true;
            if (this.init()) {
                if (this.m_lUserID < 0) {
                    CH.NET_DVR_DEVICEINFO_V30 nET_DVR_DEVICEINFO_V30 = default(CH.NET_DVR_DEVICEINFO_V30);
                    this.m_lUserID = CH.NET_DVR_Login_V30(this.config.IP, this.config.Port, this.config.Username, this.config.Password, ref nET_DVR_DEVICEINFO_V30);
                    if (this.m_lUserID < 0) {
                        this.recordError("海康登录失败");
                        flag = false;
                    }
                    if (nET_DVR_DEVICEINFO_V30.byChanNum == 0 && nET_DVR_DEVICEINFO_V30.byStartDChan > 0) {
                        this.startChannel = nET_DVR_DEVICEINFO_V30.byStartDChan - 1;
                    }
                }
            } else {
                this.recordError("初始化SDK失败");
                flag = false;
            }
            return flag;
        }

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

        private void recordError(string msg) {
            if (string.IsNullOrWhiteSpace(msg)) {
                this.msgInvoke("");
            } else {
                uint num = CH.NET_DVR_GetLastError();
                AlandCommon.Logger.Error((object)(msg + ",代码：" + num));
                this.config.Message = msg + ",代码：" + num;
                this.msgInvoke(this.config.Message);
            }
        }

        public override void savePicture(string filePath) {
            if (this.logIn() && this.m_lUserID >= 0) {
                CH.NET_DVR_JPEGPARA nET_DVR_JPEGPARA = default(CH.NET_DVR_JPEGPARA);
                if (!CH.NET_DVR_CaptureJPEGPicture(this.m_lUserID, this.config.Tunnel + this.startChannel, ref nET_DVR_JPEGPARA, filePath)) {
                    this.recordError("截图失败");
                }
            }
        }

        public override bool startRealPlay(Control handle) {
            return this.startRealPlay(handle.Handle);
        }

        public override bool startRealPlay(IntPtr handle) {
            bool flag = false;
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
                        flag = true;
                        this.openVoiceHandle = CH.NET_DVR_StartVoiceCom_V30(this.m_lUserID, 1u, false, null, IntPtr.Zero);
                    }
                } else {
                    flag = true;
                }
            }
            return flag;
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

        public override void startRecordVideo(string videoPath) {
            this.saveOk = false;
            if (this.startRealPlay(IntPtr.Zero)) {
                this.saveOk = CH.NET_DVR_SaveRealData_V30(this.m_lRealHandle, 2u, videoPath);
                if (!this.saveOk) {
                    this.recordError("开始录像错误!");
                }
            }
        }

        public override void stopRecordVideo() {
            if (this.saveOk && this.m_lRealHandle >= 0) {
                CH.NET_DVR_StopSaveRealData(this.m_lRealHandle);
            }
            this.stopRealPlay();
        }

        public override bool playBack(IntPtr handle, DateTime startTime, DateTime endTime) {
            this.recordError("");
            if (this.logIn()) {
                this.stopPlayBack();
                AlandCommon.Logger.Info((object)("开始 时间：" + startTime + "结束时间" + endTime));
                CH.NET_DVR_VOD_PARA nET_DVR_VOD_PARA = default(CH.NET_DVR_VOD_PARA);
                nET_DVR_VOD_PARA.dwSize = (uint)Marshal.SizeOf(nET_DVR_VOD_PARA);
                nET_DVR_VOD_PARA.struIDInfo.dwSize = (uint)Marshal.SizeOf(default(CH.NET_DVR_STREAM_INFO));
                nET_DVR_VOD_PARA.struIDInfo.dwChannel = (uint)(this.config.Tunnel + this.startChannel);
                nET_DVR_VOD_PARA.hWnd = handle;
                nET_DVR_VOD_PARA.struBeginTime.dwYear = (uint)startTime.Year;
                nET_DVR_VOD_PARA.struBeginTime.dwMonth = (uint)startTime.Month;
                nET_DVR_VOD_PARA.struBeginTime.dwDay = (uint)startTime.Day;
                nET_DVR_VOD_PARA.struBeginTime.dwHour = (uint)startTime.Hour;
                nET_DVR_VOD_PARA.struBeginTime.dwMinute = (uint)startTime.Minute;
                nET_DVR_VOD_PARA.struBeginTime.dwSecond = (uint)startTime.Second;
                nET_DVR_VOD_PARA.struEndTime.dwYear = (uint)endTime.Year;
                nET_DVR_VOD_PARA.struEndTime.dwMonth = (uint)endTime.Month;
                nET_DVR_VOD_PARA.struEndTime.dwDay = (uint)endTime.Day;
                nET_DVR_VOD_PARA.struEndTime.dwHour = (uint)endTime.Hour;
                nET_DVR_VOD_PARA.struEndTime.dwMinute = (uint)endTime.Minute;
                nET_DVR_VOD_PARA.struEndTime.dwSecond = (uint)endTime.Second;
                this.hPlayback = CH.NET_DVR_PlayBackByTime_V40(this.m_lUserID, ref nET_DVR_VOD_PARA);
                if (this.hPlayback < 0) {
                    this.recordError("按时间查找回放失败!");
                }
                uint num = 0u;
                if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, 1u, IntPtr.Zero, 0u, IntPtr.Zero, ref num)) {
                    this.recordError("回放出错!");
                }
            }
            return this.hPlayback >= 0;
        }

        public override bool playBackByFile(IntPtr handle, DateTime dateTimeStart, DateTime dateTimeEnd) {
            CH.NET_DVR_FILECOND_V40 net_dvr_FILECOND_V = new CH.NET_DVR_FILECOND_V40();
            int num = -1;
            CH.NET_DVR_FINDDATA_V30 net_dvr_FINDDATA_V = default(CH.NET_DVR_FINDDATA_V30);
            this.recordError("");
            if (this.logIn()) {
                this.stopPlayBack();
                this.files.Clear();
                net_dvr_FILECOND_V.lChannel = this.config.Tunnel + this.startChannel;
                net_dvr_FILECOND_V.dwFileType = 0xFFu;
                net_dvr_FILECOND_V.dwIsLocked = 0xFFu;
                CH.NET_DVR_TIME net_dvr_TIME = new CH.NET_DVR_TIME();
                net_dvr_TIME.dwYear = (uint)dateTimeStart.Year;
                net_dvr_TIME.dwMonth = (uint)dateTimeStart.Month;
                net_dvr_TIME.dwDay = (uint)dateTimeStart.Day;
                net_dvr_TIME.dwHour = (uint)dateTimeStart.Hour;
                net_dvr_TIME.dwMinute = (uint)dateTimeStart.Minute;
                net_dvr_TIME.dwSecond = (uint)dateTimeStart.Second;
                net_dvr_FILECOND_V.struStartTime = net_dvr_TIME;
                net_dvr_TIME.dwYear = (uint)dateTimeEnd.Year;
                net_dvr_TIME.dwMonth = (uint)dateTimeEnd.Month;
                net_dvr_TIME.dwDay = (uint)dateTimeEnd.Day;
                net_dvr_TIME.dwHour = (uint)dateTimeEnd.Hour;
                net_dvr_TIME.dwMinute = (uint)dateTimeEnd.Minute;
                net_dvr_TIME.dwSecond = (uint)dateTimeEnd.Second;
                net_dvr_FILECOND_V.struStopTime = net_dvr_TIME;
                num = CH.NET_DVR_FindFile_V40(this.m_lUserID, ref net_dvr_FILECOND_V);
                if (num < 0) {
                    this.recordError("NET_DVR_FindFile_V40 failed, error code= ");
                } else {
                    while (true) {
                        int num3 = CH.NET_DVR_FindNextFile_V30(num, ref net_dvr_FINDDATA_V);
                        if (num3 == 1002) {
                            continue;
                        }
                        if (num3 != 1000) {
                            break;
                        }
                        this.files.Add(net_dvr_FINDDATA_V.sFileName);
                        AlandCommon.Logger.Debug((object)"文件：{0},{1}-{2}", new object[] {
                            net_dvr_FINDDATA_V.sFileName,
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwYear) + "-" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwMonth) + "-" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwDay) + " " +
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwHour) + ":" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwMinute) + ":" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStartTime.dwSecond),
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwYear) + "-" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwMonth) + "-" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwDay) + " " +
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwHour) + ":" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwMinute) + ":" +
                            Convert.ToString(net_dvr_FINDDATA_V.struStopTime.dwSecond)
                        });
                    }
                    CH.NET_DVR_FindClose_V30(num);
                }
                if (this.files.Count > 0) {
                    this.hPlayback = CH.NET_DVR_PlayBackByName(this.m_lUserID, this.files[0], handle);
                    if (this.hPlayback < 0) {
                        this.recordError("按文件放播放回放失败!");
                        return this.hPlayback >= 0;
                    }
                    uint num4 = 0u;
                    if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, 1u, IntPtr.Zero, 0u, IntPtr.Zero, ref num4)) {
                        this.recordError("回放出错!");
                    }
                } else {
                    this.recordError("查找文件失败!");
                }
            }
            return this.hPlayback >= 0;
        }

        public override void stopPlayBack() {
            if (this.hPlayback >= 0) {
                AlandCommon.Logger.Debug((object)"停止回放");
                if (!CH.NET_DVR_StopPlayBack(this.hPlayback)) {
                    this.recordError("回放关闭失败");
                }
                this.hPlayback = -1;
            }
        }

        public override bool playControl(uint controlType) {
            this.recordError("");
            if (this.hPlayback < 0) {
                this.recordError("请先开启回放");
                return false;
            }
            uint num = 0u;
            if (!CH.NET_DVR_PlayBackControl_V40(this.hPlayback, controlType, IntPtr.Zero, 0u, IntPtr.Zero, ref num)) {
                this.recordError("回放控制出错");
                return false;
            }
            return true;
        }

        public override int getCurrentPlayPosition() {
            if (this.hPlayback < 0)
            { 
                this.recordError("请先开启回放"); 
                return 0;
            }
            uint num = 0u;
            IntPtr zero = Marshal.AllocHGlobal(4);
            CH.NET_DVR_PlayBackControl_V40(this.hPlayback, 13u, IntPtr.Zero, 0u, zero, ref num);
            int num2 = (int)Marshal.PtrToStructure(zero, typeof(int));
            AlandCommon.Logger.Debug((object)("进度：" + num2 + ":" + num));
            if (num2 == 100) {
                this.stopPlayBack();
            }
            if (num2 == 200) {
                this.recordError("网络异常，回放中断");
            }
            Marshal.FreeHGlobal(zero);
            return num2;
        }

        public override bool setCurrentPlayPosition(int position) {
            this.recordError("");
            if (this.hPlayback < 0) {
                this.recordError("请先开启回放");
                return false;
            }
            uint num = 0;
            IntPtr intPtr = Marshal.AllocHGlobal(4);
            Marshal.WriteInt32(intPtr, position);
            bool ok = CH.NET_DVR_PlayBackControl_V40(this.hPlayback, 12u, intPtr, 4u, IntPtr.Zero, ref num);
            Marshal.FreeHGlobal(intPtr);
            if (!ok) {
                this.recordError("设置回放进度失败");
                return false;
            }
            return true;
        }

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
