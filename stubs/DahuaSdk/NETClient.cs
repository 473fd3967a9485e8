// Stand-in for the Dahua NetSDK (NETClient) and PlaySDK with their camera: a plain device on a
// loopback address that takes any non-empty user and password, paints live frames into the given
// window, answers snapshots through the snapshot callback (JPEG, encode type 10), and hands the
// live stream (JPEG frames) to the real-data callback, which PlaySDK records to a file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using CameraStandIn;

namespace Elremex.Camera.Dahua
{
    public delegate void fDisConnectCallBack(IntPtr lLoginID, IntPtr pchDVRIP, int nDVRPort, IntPtr dwUser);
    public delegate void fSnapRevCallBack(IntPtr lLoginID, IntPtr pBuf, uint RevLen, uint EncodeType, uint CmdSerial, IntPtr dwUser);
    public delegate void fRealDataCallBackEx2(IntPtr lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, IntPtr param, IntPtr dwUser);

    public enum EM_LOGIN_SPAC_CAP_TYPE { TCP = 0 }
    public enum EM_RealPlayType { Realplay = 0, Realplay_0 = 1, Realplay_1 = 2 }
    public enum EM_REALDATA_FLAG { RAW_DATA = 0x1 }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_DEVICEINFO_Ex
    {
        public int nChanNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct NET_SNAP_PARAMS
    {
        public uint Channel;
        public uint Quality;
        public uint ImageSize;
        public uint mode;
        public uint InterSnap;
        public uint CmdSerial;
    }

    public static class NETClient
    {
        private static readonly object devices = new object();
        private static string lastError = "";
        private static int nextHandle;
        private static fSnapRevCallBack snapCallBack;
        private static readonly Dictionary<IntPtr, string> logins = new Dictionary<IntPtr, string>();
        private static readonly Dictionary<IntPtr, StandInCamera> realPlays = new Dictionary<IntPtr, StandInCamera>();
        private static readonly Dictionary<IntPtr, fRealDataCallBackEx2> realData = new Dictionary<IntPtr, fRealDataCallBackEx2>();

        /// <summary>
        /// Keeps no reference to the disconnect callback, so it is never called here, whereas the
        /// SDK calls it when a logged-in device drops.
        /// </summary>
        public static bool Init(fDisConnectCallBack cbDisConnect, IntPtr dwUser)
        {
            return true;
        }

        public static string GetLastError()
        {
            return lastError;
        }

        public static IntPtr Login(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, EM_LOGIN_SPAC_CAP_TYPE emSpecCap, IntPtr pCapParam, ref NET_DEVICEINFO_Ex deviceInfo)
        {
            if (!IPAddress.TryParse(pchDVRIP, out IPAddress ip) || !IPAddress.IsLoopback(ip))
            {
                lastError = "NET_NETWORK_ERROR";
                return IntPtr.Zero;
            }
            if (string.IsNullOrEmpty(pchUserName) || string.IsNullOrEmpty(pchPassword))
            {
                lastError = "NET_LOGIN_ERROR_PASSWORD";
                return IntPtr.Zero;
            }
            deviceInfo.nChanNum = 4;
            lock (devices)
            {
                IntPtr login = new IntPtr(++nextHandle);
                logins[login] = "Dahua " + pchDVRIP + ":" + wDVRPort;
                return login;
            }
        }

        public static bool Logout(IntPtr lLoginID)
        {
            lock (devices)
            {
                return logins.Remove(lLoginID);
            }
        }

        /// <summary>
        /// Ignores dwUser, and the snapshot callback later gets IntPtr.Zero in its place; the SDK
        /// passes back the value given here.
        /// </summary>
        public static void SetSnapRevCallBack(fSnapRevCallBack OnSnapRevMessage, IntPtr dwUser)
        {
            snapCallBack = OnSnapRevMessage;
        }

        /// <summary>
        /// Ignores Quality, ImageSize, mode and InterSnap, so each request gives one picture of the
        /// same kind.
        /// </summary>
        public static bool SnapPictureEx(IntPtr lLoginID, NET_SNAP_PARAMS par, IntPtr reserved)
        {
            string name;
            lock (devices)
            {
                if (!logins.TryGetValue(lLoginID, out name))
                {
                    lastError = "NET_INVALID_HANDLE";
                    return false;
                }
            }
            byte[] jpeg = StandInCamera.jpegOf(name + " ch" + par.Channel, DateTime.Now);
            new Thread(() =>
            {
                GCHandle pinned = GCHandle.Alloc(jpeg, GCHandleType.Pinned);
                snapCallBack?.Invoke(lLoginID, pinned.AddrOfPinnedObject(), (uint)jpeg.Length, 10, par.CmdSerial, IntPtr.Zero);
                pinned.Free();
            }) { IsBackground = true }.Start();
            return true;
        }

        public static IntPtr RealPlay(IntPtr lLoginID, int nChannelID, IntPtr hWnd, EM_RealPlayType rType)
        {
            lock (devices)
            {
                if (!logins.TryGetValue(lLoginID, out string name))
                {
                    lastError = "NET_INVALID_HANDLE";
                    return IntPtr.Zero;
                }
                IntPtr real = new IntPtr(++nextHandle);
                StandInCamera camera = new StandInCamera(name + " ch" + nChannelID, hWnd);
                camera.start();
                realPlays[real] = camera;
                new Thread(() =>
                {
                    while (true)
                    {
                        fRealDataCallBackEx2 callback;
                        lock (devices)
                        {
                            if (!realPlays.ContainsKey(real))
                            {
                                return;
                            }
                            realData.TryGetValue(real, out callback);
                        }
                        if (callback != null)
                        {
                            byte[] frame = StandInCamera.jpegOf(name + " ch" + nChannelID, DateTime.Now);
                            GCHandle pinned = GCHandle.Alloc(frame, GCHandleType.Pinned);
                            // The data type is always 0 and dwUser is always IntPtr.Zero, whatever
                            // dwFlag and dwUser SetRealDataCallBack was given; the SDK passes back
                            // the registered dwUser.
                            callback(real, 0, pinned.AddrOfPinnedObject(), (uint)frame.Length, IntPtr.Zero, IntPtr.Zero);
                            pinned.Free();
                        }
                        Thread.Sleep(1000 / StandInCamera.Fps);
                    }
                }) { IsBackground = true }.Start();
                return real;
            }
        }

        public static bool SetRealDataCallBack(IntPtr lRealHandle, fRealDataCallBackEx2 cbRealData, IntPtr dwUser, EM_REALDATA_FLAG dwFlag)
        {
            lock (devices)
            {
                realData[lRealHandle] = cbRealData;
                return realPlays.ContainsKey(lRealHandle);
            }
        }

        public static bool StopRealPlay(IntPtr lRealHandle)
        {
            lock (devices)
            {
                if (!realPlays.TryGetValue(lRealHandle, out StandInCamera camera))
                {
                    return false;
                }
                realPlays.Remove(lRealHandle);
                realData.Remove(lRealHandle);
                camera.Dispose();
                return true;
            }
        }
    }

    public static class PlaySDK
    {
        private class Port
        {
            public bool playing;
            public FileStream recording;
        }

        private static readonly Dictionary<int, Port> ports = new Dictionary<int, Port>();
        private static uint lastError;

        public static uint PLAY_GetLastErrorEx()
        {
            return lastError;
        }

        public static bool PLAY_OpenStream(int nPort, IntPtr pFileHeadBuf, uint nSize, uint nBufPoolSize)
        {
            lock (ports)
            {
                ports[nPort] = new Port();
                return true;
            }
        }

        private static bool with(int nPort, Action<Port> action)
        {
            lock (ports)
            {
                if (!ports.TryGetValue(nPort, out Port port))
                {
                    lastError = 1;
                    return false;
                }
                action(port);
                return true;
            }
        }

        /// <summary>
        /// Only sets the flag: nothing is decoded or drawn in hWnd, unlike PlaySDK, which renders
        /// the input data into the window.
        /// </summary>
        public static bool PLAY_Play(int nPort, IntPtr hWnd)
        {
            return with(nPort, port => port.playing = true);
        }

        public static bool PLAY_StartDataRecord(int nPort, string sFileName, int idataType)
        {
            return with(nPort, port => port.recording = File.Create(sFileName));
        }

        /// <summary>
        /// The data is only appended to a running recording and is never decoded for display.
        /// </summary>
        public static bool PLAY_InputData(int nPort, IntPtr pBuf, uint nSize)
        {
            return with(nPort, port =>
            {
                byte[] data = new byte[nSize];
                Marshal.Copy(pBuf, data, 0, (int)nSize);
                port.recording?.Write(data, 0, data.Length);
            });
        }

        public static bool PLAY_StopDataRecord(int nPort)
        {
            return with(nPort, port =>
            {
                port.recording?.Dispose();
                port.recording = null;
            });
        }

        public static bool PLAY_Stop(int nPort)
        {
            return with(nPort, port => port.playing = false);
        }

        public static bool PLAY_CloseStream(int nPort)
        {
            lock (ports)
            {
                return ports.Remove(nPort);
            }
        }
    }
}
