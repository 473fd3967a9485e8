/*
 * Generic ONVIF camera driver. It talks to the device's media service at an endpoint built from
 * config.IP and config.Port, authenticating with a UsernameToken. Snapshot and live preview both
 * follow the same path: create a MediaServiceProvider, attach handlers, then call GetProfiles, and
 * do the real work inside OnProfilesReceived by choosing a profile and fetching its URI. Errors
 * from the provider or the profile lookup flow through recordError, which writes config.Message
 * and forwards it to recordMsg. Login and init succeed without contacting the device. Recording
 * and playback are not supported.
 */
using System;
using Elremex.Camera;
using System.Windows;
using System.Windows.Forms;
using System.ServiceModel;
using Elremex.Video.Zffmpeg;
using Elremex.Onvif.Utils;
using Elremex.Onvif.Proxies.Onvif;
using AlandCommon;
using AlandCommon.Network;

namespace Elremex.Camera.Onvif
{
    class OnvifCamera : CameraBase
    {
        /// <summary>
        /// Player for the current live preview; null until the first preview starts, replaced on
        /// each new preview, and stopped by stopRealPlay.
        /// </summary>
        private VideoPlayer play;

        #region 需要实现的方法
        public override CameraBrand Brand
        {
            get
            {
                return CameraBrand.Onvif;
            }
        }

        public override bool init()
        {
            return true;
        }

        public override bool logIn()
        {
            return true;
        }

        public override void logOut()
        {

        }

        #endregion

        private string url
        {
            get
            {
                return string.Format("http://{0}:{1}/onvif/media_service", this.config.IP, this.config.Port);
            }
        }

        /// <summary>
        /// Prefixes the text with "Onvif:", stores it in config.Message so the owner of the config
        /// can read it, and then sends the same text to the recordMsg callback.
        /// </summary>
        private void recordError(string msg)
        {
            string errMsg = string.Format("Onvif:{0}", msg);
            config.Message = errMsg;
            this.msgInvoke(config.Message);
        }

        public override void savePicture(string filePath)
        {
            MediaServiceProvider provider = new MediaServiceProvider(url, 3000 , this.config.Username, this.config.Password);
            provider.Security = Elremex.Onvif.HttpTransport.Interfaces.Security.UsernameToken;
            provider.OnProfilesReceived += (p, ps) =>
            {
                if (ps != null && ps.Length > 0)
                {
                    // Tries profiles from last to first and stops at the first whose snapshot URI
                    // is non-blank and downloads successfully; a failed download moves on to the
                    // previous profile.
                    for (int i = ps.Length - 1; i >= 0; i--)
                    {
                        MediaUri uri = p.GetSnapUri(ps[i]);

                        if (uri != null && !string.IsNullOrWhiteSpace(uri.Uri))
                        {
                            bool result = HttpService.downloadFile(uri.Uri, filePath , this.config.Username, this.config.Password,5);
                            if (result)
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    this.recordError( "获取抓图URL失败");
                }
            };
            // SOAP faults are also written to the log before being reported; plain exceptions
            // below are only reported.
            provider.FaultThrown += (s, e) =>
            {
                Logger.Exception(e);
                this.recordError(e.Message);
            };

            provider.ExceptionThrown += (s, e) =>
            {
                this.recordError(e.Message);
            };

            // Every handler must be attached before this call, since the snapshot itself happens
            // in the OnProfilesReceived handler.
            provider.GetProfiles();
        }

        public override bool startRealPlay(Control handle)
        {
            MediaServiceProvider provider = new MediaServiceProvider(url, 3000, this.config.Username, this.config.Password);
            provider.Security = Elremex.Onvif.HttpTransport.Interfaces.Security.UsernameToken;
            provider.OnProfilesReceived += (p, ps) =>
            {
                if (ps != null && ps.Length > 0)
                {
                    // Same last-to-first order, but the first profile that yields any non-blank
                    // TCP stream URI is used, with no check that playback succeeds.
                    for (int i = ps.Length - 1; i >= 0; i--)
                    {
                        MediaUri uri = p.GetMediaUri(ps[i], TransportProtocol.TCP);

                        if (uri != null && !string.IsNullOrWhiteSpace(uri.Uri))
                        {
                            string uriStr = uri.Uri.Insert(7, string.Format("{0}:{1}@", provider.username, provider.password));
                            // Stops any previous player before replacing it, so an earlier stream
                            // is not left playing once its reference is lost.
                            this.stopRealPlay();
                            play = new VideoPlayer();
                            play.play(handle,uriStr,false);
                            break;
                        }
                    }
                }
                else
                {
                    this.recordError("获取播放URL失败");
                }
            };
            provider.FaultThrown += (s, e) =>
            {
                Logger.Exception(e);
                this.recordError(e.Message);
            };

            provider.ExceptionThrown += (s, e) =>
            {
                this.recordError(e.Message);
            };

            provider.GetProfiles();
            // Returns true once profiles are requested, whatever the outcome; failures surface
            // only through recordError.
            return true;
        }

        /// <summary>
        /// Only the Control overload starts a preview; the raw-handle form always reports failure.
        /// </summary>
        public override bool startRealPlay(IntPtr handle)
        {
            return false;
        }

        public override void startRecordVideo(string videoPath)
        {
            // Unlike stopRecordVideo, this throws rather than reporting through recordError, so
            // callers must catch it.
            throw new NotSupportedException();
        }

        public override void stopRealPlay()
        {
            // The player is stopped but kept, so calling this again or before any preview is
            // harmless.
            if (this.play != null)
            {
                play.Stop();
            }
        }

        public override void stopRecordVideo()
        {
            this.recordError( "不支持");
        }

        public override bool playBack(IntPtr handle, DateTime startTime, DateTime endTime)
        {
            this.recordError("不支持");
            return false;
        }

        public override bool playBackByFile(IntPtr handle, DateTime startTime, DateTime endTime)
        {
            this.recordError("不支持");
            return false;
        }

        public override bool playControl(uint controlType)
        {
            this.recordError("不支持");
            return false;
        }
    }
}
