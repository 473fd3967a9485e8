/*
 * Runs a DeviceClient over SOAP 1.2 with UTF-8 text on HTTP against an OnvifCameraServer on port
 * 18096, whose admin password is "device-pass". The call helpers open an OperationContextScope on
 * the client's channel and add a UsernameTokenHeader. Only operations made through them carry
 * credentials; calls made directly on client carry none. xUnit builds a new instance per test, so
 * each test gets a fresh server and client. Dispose aborts the client before disposing the server.
 */
using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using Elremex.Onvif.HttpTransport.Interfaces;
using Elremex.Onvif.Proxies.Onvif;
using OnvifCamera;
using Xunit;

namespace ElviNex.Tests
{
    /// <summary>
    /// DeviceClient against the stand-in ONVIF device.
    /// </summary>
    public class OnvifDeviceTests : IDisposable
    {
        private readonly OnvifCameraServer camera = new OnvifCameraServer(18096, "admin", "device-pass");
        private readonly DeviceClient client = new DeviceClient(
            new CustomBinding(new TextMessageEncodingBindingElement(MessageVersion.Soap12, Encoding.UTF8), new HttpTransportBindingElement()),
            new EndpointAddress("http://127.0.0.1:18096/onvif/device_service"));

        public void Dispose()
        {
            // Abort drops the channel without a closing exchange and does not throw on a faulted
            // channel.
            client.Abort();
            camera.Dispose();
        }

        /// <summary>Calls the device as the given user, with a WS-Security UsernameToken as MediaServiceProvider sends it.</summary>
        private T call<T>(Func<DeviceClient, T> operation, string user = "admin", string password = "device-pass")
        {
            using (new OperationContextScope(client.InnerChannel))
            {
                // The header goes on this scope's outgoing messages only; disposing the scope
                // keeps it off later calls.
                OperationContext.Current.OutgoingMessageHeaders.Add(new UsernameTokenHeader(user, password));
                return operation(client);
            }
        }

        private void call(Action<DeviceClient> operation, string user = "admin", string password = "device-pass")
        {
            // Wraps the action in a function returning 0 so both overloads share one path.
            call(c => { operation(c); return 0; }, user, password);
        }

        [Fact]
        public void GivesItsInformationServicesCapabilitiesAndWsdlUrlAndReboots()
        {
            string model = null, firmware = null, serial = null, hardware = null;
            // The return value is the manufacturer; the other fields come back through the out
            // parameters.
            Assert.Equal("ElviNex", call(c => c.GetDeviceInformation(out model, out firmware, out serial, out hardware)));
            Assert.Equal(new[] { "ElviNexCamera", "1.0", "EN-0001", "1" }, new[] { model, firmware, serial, hardware });

            // No credentials are sent here, so the server answers GetServices without sign-in.
            Service[] services = client.GetServices(false);
            Assert.Equal(new[] { "http://127.0.0.1:18096/onvif/device_service", "http://127.0.0.1:18096/onvif/media_service" }, services.Select(s => s.XAddr));
            Assert.Equal(2, services[0].Version.Major);

            Capabilities all = client.GetCapabilities(new[] { CapabilityCategory.All });
            Assert.Equal("http://127.0.0.1:18096/onvif/device_service", all.Device.XAddr);
            Assert.True(all.Media.StreamingCapabilities.RTP_RTSP_TCP);
            Capabilities media = client.GetCapabilities(new[] { CapabilityCategory.Media });
            // Asking for Media alone leaves Device null.
            Assert.Null(media.Device);
            Assert.Equal("http://127.0.0.1:18096/onvif/media_service", media.Media.XAddr);
            Assert.Throws<FaultException>(() => client.GetCapabilities(new[] { CapabilityCategory.PTZ }));

            Assert.StartsWith("http://www.onvif.org/", client.GetWsdlUrl());
            Assert.Equal("Rebooting", call(c => c.SystemReboot()));
        }

        [Fact]
        public void SetsTheClockAndTimeZoneAndRefusesAnUnknownZone()
        {
            // 07:08:09 UTC. POSIX "CST-8" means UTC+8, so the local hour checked below is 7 + 8 =
            // 15.
            DateTime set = new DateTime(2030, 5, 6, 7, 8, 9, DateTimeKind.Utc);
            call(c => c.SetSystemDateAndTime(SetDateTimeType.Manual, false, new Elremex.Onvif.Proxies.Onvif.TimeZone { TZ = "CST-8" }, set));
            SystemDateTime now = client.GetSystemDateAndTime();
            Assert.Equal(SetDateTimeType.Manual, now.DateTimeType);
            Assert.Equal("CST-8", now.TimeZone.TZ);
            Assert.Equal(new[] { 2030, 5, 6, 7, 8 }, new[] { now.UTCDateTime.Date.Year, now.UTCDateTime.Date.Month, now.UTCDateTime.Date.Day, now.UTCDateTime.Time.Hour, now.UTCDateTime.Time.Minute });
            Assert.Equal(15, now.LocalDateTime.Time.Hour);

            // An unknown zone faults, and the previous zone is kept.
            Assert.Throws<FaultException>(() => call(c => c.SetSystemDateAndTime(SetDateTimeType.Manual, false, new Elremex.Onvif.Proxies.Onvif.TimeZone { TZ = "nowhere" }, set)));
            Assert.Equal("CST-8", client.GetSystemDateAndTime().TimeZone.TZ);
        }

        [Fact]
        public void SetsTheHostnameAndRefusesAnInvalidOne()
        {
            call(c => c.SetHostname("gate-camera"));
            Assert.Equal("gate-camera", call(c => c.GetHostname()).Name);
            // A host name label may not start with a hyphen or contain a space, so this faults and
            // the old name stays.
            Assert.Throws<FaultException>(() => call(c => c.SetHostname("-bad name")));
            Assert.Equal("gate-camera", call(c => c.GetHostname()).Name);
        }

        [Fact]
        public void AddsAndRemovesConfigurableScopesButNotFixedOnes()
        {
            call(c => c.AddScopes(new[] { "onvif://www.onvif.org/location/gate" }));
            Scope[] scopes = call(c => c.GetScopes());
            // Fixed scopes sit among the configurable ones in the same list.
            Assert.Contains(scopes, s => s.ScopeDef == ScopeDefinition.Fixed && s.ScopeItem == "onvif://www.onvif.org/type/video_encoder");
            Assert.Contains(scopes, s => s.ScopeDef == ScopeDefinition.Configurable && s.ScopeItem == "onvif://www.onvif.org/location/gate");

            string[] removed = { "onvif://www.onvif.org/location/gate" };
            call(c => c.RemoveScopes(ref removed));
            // The ref array comes back holding the scopes that were removed.
            Assert.Equal(new[] { "onvif://www.onvif.org/location/gate" }, removed);
            Assert.DoesNotContain(call(c => c.GetScopes()), s => s.ScopeItem == "onvif://www.onvif.org/location/gate");

            string[] fixedScope = { "onvif://www.onvif.org/type/video_encoder" };
            // A fixed scope cannot be removed.
            Assert.Throws<FaultException>(() => call(c => c.RemoveScopes(ref fixedScope)));
        }

        [Fact]
        public void CreatesUsersWhoSignInWithTheirLevelAndDeletesThem()
        {
            call(c => c.CreateUsers(new[] { new User { Username = "guard", Password = "guard-pass", UserLevel = UserLevel.Operator } }));
            Assert.Equal(new[] { "admin:Administrator", "guard:Operator" }, call(c => c.GetUsers()).Select(u => u.Username + ":" + u.UserLevel));
            // A second user with an existing name faults.
            Assert.Throws<FaultException>(() => call(c => c.CreateUsers(new[] { new User { Username = "guard", Password = "x", UserLevel = UserLevel.User } })));

            // An Operator can read the host name but not set it, and a wrong password faults.
            Assert.Equal("onvif-camera", call(c => c.GetHostname(), "guard", "guard-pass").Name);
            Assert.Throws<FaultException>(() => call(c => c.SetHostname("guard-host"), "guard", "guard-pass"));
            Assert.Throws<FaultException>(() => call(c => c.GetHostname(), "guard", "wrong"));
            CultureInfo culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar by default; the test checks that sign-in still
            // works under it, and the culture is restored in finally.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.Equal("onvif-camera", call(c => c.GetHostname(), "guard", "guard-pass").Name);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            call(c => c.DeleteUsers(new[] { "guard" }));
            Assert.Equal(new[] { "admin" }, call(c => c.GetUsers()).Select(u => u.Username));
            // Deleting a user that no longer exists faults, and the deleted user can no longer
            // sign in.
            Assert.Throws<FaultException>(() => call(c => c.DeleteUsers(new[] { "guard" })));
            Assert.Throws<FaultException>(() => call(c => c.GetHostname(), "guard", "guard-pass"));
        }
    }
}
