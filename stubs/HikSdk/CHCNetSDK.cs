// Stand-in for the Hikvision SDK (CHCNetSDK) and its camera: a plain device on a loopback
// address that takes any non-empty user and password, paints live frames into the given window,
// writes JPEG snapshots, records the live stream to a file, and plays back its recording: it
// records continuously, in one file per hour, and plays a recording back ten times faster
// than real time (at most ten seconds).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using CameraStandIn;

namespace Elremex.Camera.Hik
{
    public static class CHCNetSDK
    {
        public const uint NET_DVR_PASSWORD_ERROR = 1, NET_DVR_NETWORK_FAIL_CONNECT = 7, NET_DVR_PARAMETER_ERROR = 17, NET_DVR_FILE_NOFINDING = 35;
        public const int NET_DVR_FILE_SUCCESS = 1000, NET_DVR_ISFINDING = 1002, NET_DVR_NOMOREFILE = 1003;
        public const uint NET_DVR_PLAYSTART = 1, NET_DVR_PLAYPAUSE = 3, NET_DVR_PLAYRESTART = 4, NET_DVR_PLAYSETPOS = 12, NET_DVR_PLAYGETPOS = 13;

        public delegate void REALDATACALLBACK(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, IntPtr pUser);
        public delegate void VOICEDATACALLBACKV30(int lVoiceComHandle, string pRecvDataBuffer, uint dwBufSize, byte byAudioFlag, IntPtr pUser);

        /// <summary>
        /// Carries only three fields of the SDK structure of this name, so its size and layout
        /// differ from the native one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_DEVICEINFO_V30
        {
            public byte byChanNum;
            public byte byStartChan;
            public byte byStartDChan;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_JPEGPARA
        {
            public ushort wPicSize;
            public ushort wPicQuality;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_PREVIEWINFO
        {
            public int lChannel;
            public uint dwStreamType;
            public uint dwLinkMode;
            public IntPtr hPlayWnd;
            public bool bBlocked;
            public uint dwDisplayBufNum;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_TIME
        {
            public uint dwYear, dwMonth, dwDay, dwHour, dwMinute, dwSecond;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_STREAM_INFO
        {
            public uint dwSize;
            public uint dwChannel;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct NET_DVR_VOD_PARA
        {
            public uint dwSize;
            public NET_DVR_STREAM_INFO struIDInfo;
            public NET_DVR_TIME struBeginTime;
            public NET_DVR_TIME struEndTime;
            public IntPtr hWnd;
        }

        public struct NET_DVR_FILECOND_V40
        {
            public int lChannel;
            public uint dwFileType;
            public uint dwIsLocked;
            public NET_DVR_TIME struStartTime;
            public NET_DVR_TIME struStopTime;
        }

        public struct NET_DVR_FINDDATA_V30
        {
            public string sFileName;
            public NET_DVR_TIME struStartTime;
            public NET_DVR_TIME struStopTime;
        }

        private class Playback
        {
            public StandInCamera camera;
            public DateTime from, to, startedAt;
            public double playedBefore;
            public bool paused = true;

            public double played => playedBefore + (paused ? 0 : (DateTime.Now - startedAt).TotalSeconds);
            public double length => Math.Min(10, (to - from).TotalSeconds / 10);
            public int position => length <= 0 ? 100 : (int)Math.Min(100, played * 100 / length);
        }

        private static readonly object devices = new object();
        private static uint lastError;
        private static int nextHandle;
        private static readonly Dictionary<int, string> logins = new Dictionary<int, string>();
        private static readonly Dictionary<int, StandInCamera> realPlays = new Dictionary<int, StandInCamera>();
        private static readonly Dictionary<int, Playback> playbacks = new Dictionary<int, Playback>();
        private static readonly Dictionary<int, Queue<NET_DVR_FINDDATA_V30>> finds = new Dictionary<int, Queue<NET_DVR_FINDDATA_V30>>();
        private static readonly HashSet<int> voiceComs = new HashSet<int>();

        private static bool fail(uint error)
        {
            lastError = error;
            return false;
        }

        private static int failed(uint error)
        {
            lastError = error;
            return -1;
        }

        private static DateTime time(NET_DVR_TIME t)
        {
            return new DateTime((int)t.dwYear, (int)t.dwMonth, (int)t.dwDay, (int)t.dwHour, (int)t.dwMinute, (int)t.dwSecond);
        }

        private static NET_DVR_TIME time(DateTime t)
        {
            return new NET_DVR_TIME { dwYear = (uint)t.Year, dwMonth = (uint)t.Month, dwDay = (uint)t.Day, dwHour = (uint)t.Hour, dwMinute = (uint)t.Minute, dwSecond = (uint)t.Second };
        }

        /// <summary>
        /// Always succeeds and sets nothing up, unlike the real NET_DVR_Init, which initialises the
        /// SDK and can fail.
        /// </summary>
        public static bool NET_DVR_Init()
        {
            return true;
        }

        public static uint NET_DVR_GetLastError()
        {
            return lastError;
        }

        public static int NET_DVR_Login_V30(string sDVRIP, int wDVRPort, string sUserName, string sPassword, ref NET_DVR_DEVICEINFO_V30 lpDeviceInfo)
        {
            if (!IPAddress.TryParse(sDVRIP, out IPAddress ip) || !IPAddress.IsLoopback(ip))
            {
                return failed(NET_DVR_NETWORK_FAIL_CONNECT);
            }
            if (string.IsNullOrEmpty(sUserName) || string.IsNullOrEmpty(sPassword))
            {
                return failed(NET_DVR_PASSWORD_ERROR);
            }
            // Fixed values here; the real call fills these fields from what the device reports.
            lpDeviceInfo.byChanNum = 4;
            lpDeviceInfo.byStartChan = 1;
            lock (devices)
            {
                // One counter, starting at 1, numbers logins and every other handle kind; the real
                // SDK gives the first login the user ID 0.
                logins[++nextHandle] = "Hikvision " + sDVRIP + ":" + wDVRPort;
                return nextHandle;
            }
        }

        public static bool NET_DVR_Logout(int lUserID)
        {
            lock (devices)
            {
                return logins.Remove(lUserID) || fail(NET_DVR_PARAMETER_ERROR);
            }
        }

        private static string device(int lUserID)
        {
            lock (devices)
            {
                return logins.TryGetValue(lUserID, out string name) ? name : null;
            }
        }

        public static bool NET_DVR_CaptureJPEGPicture(int lUserID, int lChannel, ref NET_DVR_JPEGPARA lpJpegPara, string sPicFileName)
        {
            string name = device(lUserID);
            if (name == null)
            {
                return fail(NET_DVR_PARAMETER_ERROR);
            }
            // lpJpegPara is ignored, while the real SDK takes the picture size and quality from
            // it.
            File.WriteAllBytes(sPicFileName, StandInCamera.jpegOf(name + " ch" + lChannel, DateTime.Now));
            return true;
        }

        public static int NET_DVR_RealPlay_V40(int iUserID, ref NET_DVR_PREVIEWINFO lpPreviewInfo, REALDATACALLBACK fRealDataCallBack_V30, IntPtr pUser)
        {
            string name = device(iUserID);
            if (name == null)
            {
                return failed(NET_DVR_PARAMETER_ERROR);
            }
            // The stream type, link mode and fRealDataCallBack_V30 are ignored, so no live data
            // reaches a callback as it does with the real SDK.
            StandInCamera camera = new StandInCamera(name + " ch" + lpPreviewInfo.lChannel, lpPreviewInfo.hPlayWnd);
            camera.start();
            lock (devices)
            {
                realPlays[++nextHandle] = camera;
                return nextHandle;
            }
        }

        public static bool NET_DVR_StopRealPlay(int iRealHandle)
        {
            lock (devices)
            {
                if (!realPlays.TryGetValue(iRealHandle, out StandInCamera camera))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                realPlays.Remove(iRealHandle);
                camera.Dispose();
                return true;
            }
        }

        public static int NET_DVR_StartVoiceCom_V30(int lUserID, uint dwVoiceChan, bool bNeedCBNoEncData, VOICEDATACALLBACKV30 fVoiceDataCallBack, IntPtr pUser)
        {
            if (device(lUserID) == null)
            {
                return failed(NET_DVR_PARAMETER_ERROR);
            }
            // dwVoiceChan and fVoiceDataCallBack are ignored and no audio flows; the real SDK
            // opens two-way talk and hands received audio to the callback.
            lock (devices)
            {
                voiceComs.Add(++nextHandle);
                return nextHandle;
            }
        }

        public static bool NET_DVR_StopVoiceCom(int lVoiceComHandle)
        {
            lock (devices)
            {
                return voiceComs.Remove(lVoiceComHandle) || fail(NET_DVR_PARAMETER_ERROR);
            }
        }

        public static bool NET_DVR_SaveRealData_V30(int lRealHandle, uint dwTransType, string sFileName)
        {
            lock (devices)
            {
                if (!realPlays.TryGetValue(lRealHandle, out StandInCamera camera))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                camera.record(sFileName);
                return true;
            }
        }

        public static bool NET_DVR_StopSaveRealData(int lRealHandle)
        {
            lock (devices)
            {
                if (!realPlays.TryGetValue(lRealHandle, out StandInCamera camera))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                camera.stopRecord();
                return true;
            }
        }

        private static int playBack(int lUserID, int channel, DateTime from, DateTime to, IntPtr hWnd)
        {
            string name = device(lUserID);
            if (name == null || to < from)
            {
                return failed(NET_DVR_PARAMETER_ERROR);
            }
            Playback playback = new Playback { from = from, to = to };
            playback.camera = new StandInCamera(name + " ch" + channel + " 回放", hWnd) { clock = () => from.AddSeconds(Math.Min(playback.played, playback.length) * 10) };
            playback.camera.start();
            lock (devices)
            {
                playbacks[++nextHandle] = playback;
                return nextHandle;
            }
        }

        public static int NET_DVR_PlayBackByTime_V40(int lUserID, ref NET_DVR_VOD_PARA pVodPara)
        {
            return playBack(lUserID, (int)pVodPara.struIDInfo.dwChannel, time(pVodPara.struBeginTime), time(pVodPara.struEndTime), pVodPara.hWnd);
        }

        public static int NET_DVR_FindFile_V40(int lUserID, ref NET_DVR_FILECOND_V40 pFindCond)
        {
            if (device(lUserID) == null)
            {
                return failed(NET_DVR_PARAMETER_ERROR);
            }
            // dwFileType and dwIsLocked are ignored and nothing is looked up: each hour from the
            // one holding the start up to the stop yields a file, so 10:30 to 12:10 gives 10:00,
            // 11:00 and 12:00, where the real SDK lists only matching stored files.
            DateTime from = time(pFindCond.struStartTime), to = time(pFindCond.struStopTime);
            Queue<NET_DVR_FINDDATA_V30> files = new Queue<NET_DVR_FINDDATA_V30>();
            for (DateTime hour = from.Date.AddHours(from.Hour); hour < to; hour = hour.AddHours(1))
            {
                files.Enqueue(new NET_DVR_FINDDATA_V30
                {
                    sFileName = string.Format("ch{0:D2}_{1:yyyyMMddHHmmss}_{2:yyyyMMddHHmmss}", pFindCond.lChannel, hour, hour.AddHours(1)),
                    struStartTime = time(hour),
                    struStopTime = time(hour.AddHours(1))
                });
            }
            lock (devices)
            {
                finds[++nextHandle] = files;
                return nextHandle;
            }
        }

        public static int NET_DVR_FindNextFile_V30(int lFindHandle, ref NET_DVR_FINDDATA_V30 lpFindData)
        {
            lock (devices)
            {
                if (!finds.TryGetValue(lFindHandle, out Queue<NET_DVR_FINDDATA_V30> files))
                {
                    return failed(NET_DVR_PARAMETER_ERROR);
                }
                // NET_DVR_ISFINDING is never returned, since the list is complete at once; the
                // real SDK returns it while the device is still searching, so callers must keep
                // polling.
                if (files.Count == 0)
                {
                    return NET_DVR_NOMOREFILE;
                }
                lpFindData = files.Dequeue();
                return NET_DVR_FILE_SUCCESS;
            }
        }

        public static bool NET_DVR_FindClose_V30(int lFindHandle)
        {
            lock (devices)
            {
                return finds.Remove(lFindHandle) || fail(NET_DVR_PARAMETER_ERROR);
            }
        }

        public static int NET_DVR_PlayBackByName(int lUserID, string sPlayBackFileName, IntPtr hWnd)
        {
            string[] parts = sPlayBackFileName.Split('_');
            if (parts.Length != 3 || !DateTime.TryParseExact(parts[1], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime from)
                || !DateTime.TryParseExact(parts[2], "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime to))
            {
                return failed(NET_DVR_FILE_NOFINDING);
            }
            return playBack(lUserID, int.Parse(parts[0].Substring(2)), from, to, hWnd);
        }

        public static bool NET_DVR_PlayBackControl_V40(int lPlayHandle, uint dwControlCode, IntPtr lpInBuffer, uint dwInValue, IntPtr lpOutBuffer, ref uint lpOutValue)
        {
            lock (devices)
            {
                if (!playbacks.TryGetValue(lPlayHandle, out Playback playback))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                // Only these five codes work and any other fails with NET_DVR_PARAMETER_ERROR; the
                // real SDK also takes codes such as fast and slow play.
                switch (dwControlCode)
                {
                    case NET_DVR_PLAYSTART:
                    case NET_DVR_PLAYRESTART:
                        if (playback.paused)
                        {
                            playback.startedAt = DateTime.Now;
                            playback.paused = false;
                        }
                        return true;
                    case NET_DVR_PLAYPAUSE:
                        playback.playedBefore = playback.played;
                        playback.paused = true;
                        return true;
                    case NET_DVR_PLAYSETPOS:
                        playback.playedBefore = playback.length * Marshal.ReadInt32(lpInBuffer) / 100;
                        playback.startedAt = DateTime.Now;
                        return true;
                    case NET_DVR_PLAYGETPOS:
                        Marshal.WriteInt32(lpOutBuffer, playback.position);
                        lpOutValue = 4;
                        return true;
                    default:
                        return fail(NET_DVR_PARAMETER_ERROR);
                }
            }
        }

        public static bool NET_DVR_PlayBackCaptureFile(int lPlayHandle, string sFileName)
        {
            lock (devices)
            {
                if (!playbacks.TryGetValue(lPlayHandle, out Playback playback))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                File.WriteAllBytes(sFileName, StandInCamera.jpegOf("回放", playback.camera.shown));
                return true;
            }
        }

        public static bool NET_DVR_StopPlayBack(int lPlayHandle)
        {
            lock (devices)
            {
                if (!playbacks.TryGetValue(lPlayHandle, out Playback playback))
                {
                    return fail(NET_DVR_PARAMETER_ERROR);
                }
                playbacks.Remove(lPlayHandle);
                playback.camera.Dispose();
                return true;
            }
        }
    }
}
