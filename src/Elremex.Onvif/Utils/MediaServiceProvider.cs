/*
 * Exposes the ONVIF media operations through a SOAP 1.2 over HTTP client whose send, receive and
 * open timeouts all come from one millisecond value. Every operation goes through call, which adds
 * a username token header when Security asks for one and turns any exception into an event plus a
 * null result. GetProfiles delivers its result only through OnProfilesReceived, while the two URI
 * methods return the MediaUri or null. Security is read on every call, so changing it takes effect
 * on the next request.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Elremex.Onvif.HttpTransport.Interfaces;
using Elremex.Onvif.Proxies.Onvif;

namespace Elremex.Onvif.Utils
{
    /// <summary>
    /// ONVIF 媒体服务：配置文件、抓图地址、视频流地址
    /// </summary>
    public class MediaServiceProvider
    {
        public event Action<MediaServiceProvider, Profile[]> OnProfilesReceived;

        /// <summary>
        /// 设备返回的 SOAP 错误
        /// </summary>
        public event EventHandler<FaultException> FaultThrown;

        /// <summary>
        /// 其他错误（连接失败等）
        /// </summary>
        public event EventHandler<Exception> ExceptionThrown;

        public Security Security { get; set; } = Security.None;

        public string username { get; }

        public string password { get; }

        private readonly MediaClient client;

        public MediaServiceProvider(string url, int timeout, string username, string password)
        {
            this.username = username;
            this.password = password;
            // One timeout value sets all three limits; for example, 5000 gives five seconds each
            // to open, send and receive.
            CustomBinding binding = new CustomBinding(
                new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8),
                new HttpTransportBindingElement())
            {
                SendTimeout = TimeSpan.FromMilliseconds(timeout),
                ReceiveTimeout = TimeSpan.FromMilliseconds(timeout),
                OpenTimeout = TimeSpan.FromMilliseconds(timeout)
            };
            client = new MediaClient(binding, new EndpointAddress(url));
        }

        /// <summary>
        /// T is limited to reference types so that null can stand for a failed call whose error was
        /// already reported through an event.
        /// </summary>
        private T call<T>(Func<MediaClient, T> operation) where T : class
        {
            try
            {
                // The scope makes OperationContext.Current belong to this client's channel, so the
                // header added below goes only on the message sent inside it.
                using (new OperationContextScope(client.InnerChannel))
                {
                    if (Security == Security.UsernameToken)
                    {
                        OperationContext.Current.OutgoingMessageHeaders.Add(new UsernameTokenHeader(username, password));
                    }
                    return operation(client);
                }
            }
            catch (FaultException fault)
            {
                // This catch comes before the general one, so SOAP faults from the device go to
                // FaultThrown and not to ExceptionThrown.
                FaultThrown?.Invoke(this, fault);
            }
            catch (Exception ex)
            {
                // Walks down the InnerException chain and stops at the first SocketException. For
                // example, a CommunicationException wrapping a WebException that wraps a
                // SocketException reports the SocketException; if no SocketException is found, the
                // outer exception is reported.
                Exception cause = ex;
                while (cause.InnerException != null && !(cause is System.Net.Sockets.SocketException))
                {
                    cause = cause.InnerException;
                }
                ExceptionThrown?.Invoke(this, cause is System.Net.Sockets.SocketException ? cause : ex);
            }
            // Reached only after one of the catches has raised its event.
            return null;
        }

        /// <summary>
        /// 获取配置文件，结果由 OnProfilesReceived 通知
        /// </summary>
        public void GetProfiles()
        {
            Profile[] profiles = call(c => c.GetProfiles());
            // A null result means an event has already reported the error, so OnProfilesReceived
            // is not raised.
            if (profiles != null)
            {
                OnProfilesReceived?.Invoke(this, profiles);
            }
        }

        public MediaUri GetSnapUri(Profile profile)
        {
            return call(c => c.GetSnapshotUri(profile.token));
        }

        public MediaUri GetMediaUri(Profile profile, TransportProtocol protocol)
        {
            // The stream type is always RTP unicast; only the transport protocol depends on the
            // caller.
            return call(c => c.GetStreamUri(new StreamSetup { Stream = StreamType.RTPUnicast, Transport = new Transport { Protocol = protocol } }, profile.token));
        }
    }
}
