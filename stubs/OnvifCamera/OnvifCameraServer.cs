// Stand-in for an ONVIF camera on 127.0.0.1: the media service (SOAP 1.2 at /onvif/media_service:
// GetProfiles, GetSnapshotUri, GetStreamUri) and the device service (/onvif/device_service: a plain
// device keeping its information, clock, hostname, scopes, users and network settings in memory),
// both checking the WS-Security UsernameToken digest against the device's users (its Created time within
// five minutes of the machine's clock), a JPEG snapshot
// and an MJPEG stream over HTTP that take the first user's name and password (HTTP Basic).
// What it refuses, it answers with a SOAP fault.
//   OnvifCamera.exe <port> <user> <password>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using CameraStandIn;

namespace OnvifCamera
{
    public class OnvifCameraServer : IDisposable
    {
        private static readonly XNamespace soap = "http://www.w3.org/2003/05/soap-envelope";
        private static readonly XNamespace wsse = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd";
        private static readonly XNamespace wsu = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd";
        private static readonly XNamespace trt = "http://www.onvif.org/ver10/media/wsdl";
        private static readonly XNamespace tt = "http://www.onvif.org/ver10/schema";
        private static readonly XNamespace tds = "http://www.onvif.org/ver10/device/wsdl";

        // Operations that ONVIF lets anyone call, before authentication.
        private static readonly string[] preAuth = { "GetSystemDateAndTime", "GetWsdlUrl", "GetServices", "GetServiceCapabilities", "GetCapabilities" };

        private readonly HttpListener listener = new HttpListener();
        private readonly string user, password;

        public string baseUrl { get; }

        // The device's settings: users (name -> password, level), clock offset, time zone, hostname, scopes, network.
        private readonly Dictionary<string, Tuple<string, string>> users = new Dictionary<string, Tuple<string, string>>();
        private TimeSpan clockOffset = TimeSpan.Zero;
        private string dateTimeType = "Manual", timeZone = "CST-8", hostname = "onvif-camera";
        private bool daylightSavings;
        private readonly List<Tuple<string, string>> scopes = new List<Tuple<string, string>>
        {
            Tuple.Create("Fixed", "onvif://www.onvif.org/type/video_encoder"),
            Tuple.Create("Fixed", "onvif://www.onvif.org/hardware/ElviNexCamera"),
            Tuple.Create("Configurable", "onvif://www.onvif.org/name/ElviNexCamera"),
            Tuple.Create("Configurable", "onvif://www.onvif.org/location/")
        };
        // DNS, NTP and default gateway: the setting's name in Get/Set, the element of its Get answer, the values set
        private readonly Dictionary<string, Tuple<string, XElement[]>> network = new Dictionary<string, Tuple<string, XElement[]>>
        {
            ["DNS"] = Tuple.Create("DNSInformation", new[] { new XElement(tt + "FromDHCP", "false"), new XElement(tt + "DNSManual", new XElement(tt + "Type", "IPv4"), new XElement(tt + "IPv4Address", "127.0.0.1")) }),
            ["NTP"] = Tuple.Create("NTPInformation", new[] { new XElement(tt + "FromDHCP", "false") }),
            ["NetworkDefaultGateway"] = Tuple.Create("NetworkGateway", new[] { new XElement(tt + "IPv4Address", "127.0.0.1") })
        };
        private string discoveryMode = "Discoverable";

        public OnvifCameraServer(int port, string user, string password)
        {
            this.user = user;
            this.password = password;
            users[user] = Tuple.Create(password, "Administrator");
            baseUrl = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(baseUrl);
            listener.Start();
            new Thread(serve) { IsBackground = true, Name = "OnvifCamera" }.Start();
        }

        private void serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => answer(context)) { IsBackground = true }.Start();
            }
        }

        private void answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            Console.WriteLine("OnvifCamera " + context.Request.HttpMethod + " " + path);
            try
            {
                if (path == "/onvif/media_service")
                {
                    media(context);
                }
                else if (path == "/onvif/device_service")
                {
                    device(context);
                }
                else if (!basicAuthorized(context.Request))
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
                    send(context.Response, 401, "text/plain", Encoding.UTF8.GetBytes("unauthorized"));
                }
                else if (path == "/snapshot.jpg")
                {
                    // The snapshot shows the machine's local time, not the device clock that
                    // SetSystemDateAndTime moved through clockOffset; the MJPEG stream does the
                    // same.
                    send(context.Response, 200, "image/jpeg", StandInCamera.jpegOf("ONVIF", DateTime.Now));
                }
                else if (path == "/stream.mjpg")
                {
                    stream(context.Response);
                }
                else
                {
                    send(context.Response, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
                }
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is IOException || ex is ObjectDisposedException)
            {
            }
        }

        private bool basicAuthorized(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic "))
            {
                return false;
            }
            return Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))) == user + ":" + password;
        }

        /// <summary>The level of the user whose UsernameToken digest the envelope carries, or null.</summary>
        private string tokenUserLevel(XElement envelope)
        {
            XElement token = envelope.Descendants(wsse + "UsernameToken").FirstOrDefault();
            Tuple<string, string> known;
            if (token == null || !users.TryGetValue((string)token.Element(wsse + "Username") ?? "", out known))
            {
                return null;
            }
            string created = (string)token.Element(wsu + "Created");
            DateTime createdTime;
            if (!DateTime.TryParseExact(created, "yyyy-MM-ddTHH:mm:ss.FFFFFFFK", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AdjustToUniversal, out createdTime) || Math.Abs((DateTime.UtcNow - createdTime).TotalMinutes) > 5)
            {
                return null;
            }
            byte[] nonce = Convert.FromBase64String((string)token.Element(wsse + "Nonce") ?? "");
            byte[] rest = Encoding.UTF8.GetBytes(created + known.Item1);
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(nonce.Concat(rest).ToArray())) == (string)token.Element(wsse + "Password") ? known.Item2 : null;
            }
        }

        private void media(HttpListenerContext context)
        {
            XElement envelope = XElement.Load(context.Request.InputStream);
            XElement request = envelope.Element(soap + "Body").Elements().First();
            if (tokenUserLevel(envelope) == null)
            {
                soapReply(context.Response, 500, fault("Sender not authorized"));
                return;
            }
            XElement reply;
            switch (request.Name.LocalName)
            {
                case "GetProfiles":
                    // Each profile carries only its token, the fixed flag and a name. It holds
                    // none of the video source or encoder configurations that a real ONVIF profile
                    // describes.
                    reply = new XElement(trt + "GetProfilesResponse",
                        profile("profile_main", "mainStream"), profile("profile_sub", "subStream"));
                    break;
                case "GetSnapshotUri":
                    // The request's ProfileToken is not read, so both profiles get the same
                    // snapshot URI, where ONVIF has the device answer for the profile named.
                    reply = new XElement(trt + "GetSnapshotUriResponse", mediaUri(baseUrl + "snapshot.jpg"));
                    break;
                case "GetStreamUri":
                    // Neither ProfileToken nor StreamSetup is read: every request gets the same
                    // HTTP MJPEG URI, whatever transport or profile it asks for.
                    reply = new XElement(trt + "GetStreamUriResponse", mediaUri(baseUrl + "stream.mjpg"));
                    break;
                default:
                    soapReply(context.Response, 500, fault("Optional Action Not Implemented"));
                    return;
            }
            soapReply(context.Response, 200, reply);
        }

        private void device(HttpListenerContext context)
        {
            XElement envelope = XElement.Load(context.Request.InputStream);
            XElement request = envelope.Element(soap + "Body").Elements().First();
            string operation = request.Name.LocalName, level = tokenUserLevel(envelope);
            Func<string, string> value = name => (string)request.Element(tds + name);
            Func<string, IEnumerable<string>> values = name => request.Elements(tds + name).Select(e => e.Value);
            bool writes = Regex.IsMatch(operation, "^(Set|Create|Delete|Add|Remove|SystemReboot)");
            if (!preAuth.Contains(operation) && (level == null || (writes && level != "Administrator")))
            {
                soapReply(context.Response, 500, fault("Sender not authorized"));
                return;
            }
            XElement reply = new XElement(tds + (operation + "Response"));
            lock (users)
            {
                switch (operation)
                {
                    case "GetDeviceInformation":
                        // These values are fixed; no request changes them.
                        reply.Add(new XElement(tds + "Manufacturer", "ElviNex"), new XElement(tds + "Model", "ElviNexCamera"),
                            new XElement(tds + "FirmwareVersion", "1.0"), new XElement(tds + "SerialNumber", "EN-0001"), new XElement(tds + "HardwareId", "1"));
                        break;
                    case "GetSystemDateAndTime":
                        DateTime utc = DateTime.UtcNow + clockOffset;
                        reply.Add(new XElement(tds + "SystemDateAndTime", new XElement(tt + "DateTimeType", dateTimeType),
                            new XElement(tt + "DaylightSavings", daylightSavings ? "true" : "false"), new XElement(tt + "TimeZone", new XElement(tt + "TZ", timeZone)),
                            dateTime("UTCDateTime", utc), dateTime("LocalDateTime", utc - utcOffsetOf(timeZone).Value)));
                        break;
                    case "SetSystemDateAndTime":
                        string zone = (string)request.Element(tds + "TimeZone")?.Element(tt + "TZ") ?? timeZone;
                        if (utcOffsetOf(zone) == null)
                        {
                            soapReply(context.Response, 500, fault("Invalid time zone"));
                            return;
                        }
                        dateTimeType = value("DateTimeType");
                        daylightSavings = value("DaylightSavings") == "true";
                        timeZone = zone;
                        // With any type other than Manual, the stub keeps the last manual offset.
                        // It never contacts the servers that SetNTP stored.
                        if (dateTimeType == "Manual")
                        {
                            XElement set = request.Element(tds + "UTCDateTime"), date = set.Element(tt + "Date"), time = set.Element(tt + "Time");
                            if (date == null || time == null)
                            {
                                soapReply(context.Response, 500, fault("Invalid date and time"));
                                return;
                            }
                            clockOffset = new DateTime((int)date.Element(tt + "Year"), (int)date.Element(tt + "Month"), (int)date.Element(tt + "Day"),
                                (int)time.Element(tt + "Hour"), (int)time.Element(tt + "Minute"), (int)time.Element(tt + "Second"), DateTimeKind.Utc) - DateTime.UtcNow;
                        }
                        break;
                    case "GetHostname":
                        reply.Add(new XElement(tds + "HostnameInformation", new XElement(tt + "FromDHCP", "false"), new XElement(tt + "Name", hostname)));
                        break;
                    case "SetHostname":
                        if (!Regex.IsMatch(value("Name") ?? "", @"^(?!-)[A-Za-z0-9-]{1,63}(?<!-)(\.(?!-)[A-Za-z0-9-]{1,63}(?<!-))*$"))
                        {
                            soapReply(context.Response, 500, fault("Invalid hostname"));
                            return;
                        }
                        hostname = value("Name");
                        break;
                    case "GetScopes":
                        reply.Add(scopes.Select(scope => new XElement(tds + "Scopes", new XElement(tt + "ScopeDef", scope.Item1), new XElement(tt + "ScopeItem", scope.Item2))));
                        break;
                    case "AddScopes":
                        scopes.AddRange(values("ScopeItem").Select(item => Tuple.Create("Configurable", item)));
                        break;
                    case "SetScopes":
                        scopes.RemoveAll(scope => scope.Item1 == "Configurable");
                        scopes.AddRange(values("Scopes").Select(item => Tuple.Create("Configurable", item)));
                        break;
                    case "RemoveScopes":
                        if (values("ScopeItem").Any(item => !scopes.Contains(Tuple.Create("Configurable", item))))
                        {
                            soapReply(context.Response, 500, fault(values("ScopeItem").Any(item => scopes.Contains(Tuple.Create("Fixed", item))) ? "Fixed scope" : "No such scope"));
                            return;
                        }
                        scopes.RemoveAll(scope => values("ScopeItem").Contains(scope.Item2));
                        reply.Add(values("ScopeItem").Select(item => new XElement(tds + "ScopeItem", item)));
                        break;
                    case "GetUsers":
                        reply.Add(users.Select(u => new XElement(tds + "User", new XElement(tt + "Username", u.Key), new XElement(tt + "UserLevel", u.Value.Item2))));
                        break;
                    case "CreateUsers":
                    case "SetUser":
                        List<XElement> given = request.Elements(tds + "User").ToList();
                        if (given.Any(u => users.ContainsKey((string)u.Element(tt + "Username")) != (operation == "SetUser")))
                        {
                            soapReply(context.Response, 500, fault(operation == "SetUser" ? "Username not recognized" : "Username already exists"));
                            return;
                        }
                        foreach (XElement u in given)
                        {
                            users[(string)u.Element(tt + "Username")] = Tuple.Create((string)u.Element(tt + "Password") ?? "", (string)u.Element(tt + "UserLevel"));
                        }
                        break;
                    case "DeleteUsers":
                        if (values("Username").Any(name => !users.ContainsKey(name) || name == user))
                        {
                            soapReply(context.Response, 500, fault("Username not recognized or fixed"));
                            return;
                        }
                        values("Username").ToList().ForEach(name => users.Remove(name));
                        break;
                    case "GetServices":
                        reply.Add(service("http://www.onvif.org/ver10/device/wsdl", "device_service"), service(trt.NamespaceName, "media_service"));
                        break;
                    case "GetCapabilities":
                        string[] categories = values("Category").DefaultIfEmpty("All").ToArray();
                        if (categories.Any(c => c != "All" && c != "Device" && c != "Media"))
                        {
                            soapReply(context.Response, 500, fault("No such service"));
                            return;
                        }
                        reply.Add(new XElement(tds + "Capabilities",
                            categories.Any(c => c != "Media") ? new XElement(tt + "Device", new XElement(tt + "XAddr", baseUrl + "onvif/device_service")) : null,
                            categories.Any(c => c != "Device") ? new XElement(tt + "Media", new XElement(tt + "XAddr", baseUrl + "onvif/media_service"),
                                new XElement(tt + "StreamingCapabilities", new XElement(tt + "RTPMulticast", "false"), new XElement(tt + "RTP_TCP", "true"), new XElement(tt + "RTP_RTSP_TCP", "true"))) : null));
                        break;
                    case "GetWsdlUrl":
                        reply.Add(new XElement(tds + "WsdlUrl", "http://www.onvif.org/Documents/Specifications.aspx"));
                        break;
                    case "SystemReboot":
                        // Nothing restarts: the settings stay in memory and the listener keeps
                        // serving as before the call.
                        reply.Add(new XElement(tds + "Message", "Rebooting"));
                        break;
                    case "GetNetworkInterfaces":
                        // This interface is fixed, and no request changes it, since the stub has
                        // no Set operation for network interfaces.
                        reply.Add(new XElement(tds + "NetworkInterfaces", new XAttribute("token", "eth0"), new XElement(tt + "Enabled", "true"),
                            new XElement(tt + "Info", new XElement(tt + "Name", "eth0"), new XElement(tt + "HwAddress", "00:00:00:00:00:00"), new XElement(tt + "MTU", "1500")),
                            new XElement(tt + "IPv4", new XElement(tt + "Enabled", "true"), new XElement(tt + "Config",
                                new XElement(tt + "Manual", new XElement(tt + "Address", "127.0.0.1"), new XElement(tt + "PrefixLength", "8")), new XElement(tt + "DHCP", "false")))));
                        break;
                    case "GetDNS":
                    case "GetNTP":
                    case "GetNetworkDefaultGateway":
                        Tuple<string, XElement[]> setting = network[operation.Substring(3)];
                        reply.Add(new XElement(tds + setting.Item1, setting.Item2));
                        break;
                    case "SetDNS":
                    case "SetNTP":
                    case "SetNetworkDefaultGateway":
                        string key = operation.Substring(3);
                        // The stub stores the request's child elements as sent, moved into the
                        // schema namespace, with no check of their content; the next Get of the
                        // same setting returns them unchanged.
                        network[key] = Tuple.Create(network[key].Item1, request.Elements().Select(e => new XElement(tt + e.Name.LocalName, e.Nodes())).ToArray());
                        break;
                    case "GetDiscoveryMode":
                        reply.Add(new XElement(tds + "DiscoveryMode", discoveryMode));
                        break;
                    case "SetDiscoveryMode":
                        // Any string is stored and echoed back, with no check against the ONVIF
                        // values Discoverable and NonDiscoverable, and the mode changes nothing
                        // else here.
                        discoveryMode = value("DiscoveryMode");
                        break;
                    default:
                        soapReply(context.Response, 500, fault("Optional Action Not Implemented"));
                        return;
                }
            }
            soapReply(context.Response, 200, reply);
        }

        /// <summary>The UTC offset of a POSIX time zone such as CST-8 (eight hours east of UTC), or null.</summary>
        private static TimeSpan? utcOffsetOf(string zone)
        {
            Match match = Regex.Match(zone ?? "", @"^[A-Za-z]{3,}([+-]?)(\d{1,2})(?::(\d{2}))?$");
            if (!match.Success || int.Parse(match.Groups[2].Value) > 24)
            {
                return null;
            }
            TimeSpan offset = new TimeSpan(int.Parse(match.Groups[2].Value), match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : 0, 0);
            return match.Groups[1].Value == "-" ? offset.Negate() : offset;
        }

        private static XElement dateTime(string name, DateTime time)
        {
            return new XElement(tt + name, new XElement(tt + "Date", new XElement(tt + "Year", time.Year), new XElement(tt + "Month", time.Month), new XElement(tt + "Day", time.Day)),
                new XElement(tt + "Time", new XElement(tt + "Hour", time.Hour), new XElement(tt + "Minute", time.Minute), new XElement(tt + "Second", time.Second)));
        }

        private XElement service(string ns, string path)
        {
            return new XElement(tds + "Service", new XElement(tds + "Namespace", ns), new XElement(tds + "XAddr", baseUrl + "onvif/" + path),
                new XElement(tds + "Version", new XElement(tt + "Major", "2"), new XElement(tt + "Minor", "60")));
        }

        private static XElement profile(string token, string name)
        {
            return new XElement(trt + "Profiles", new XAttribute("token", token), new XAttribute("fixed", "true"), new XElement(tt + "Name", name));
        }

        private static XElement mediaUri(string uri)
        {
            return new XElement(trt + "MediaUri", new XElement(tt + "Uri", uri), new XElement(tt + "InvalidAfterConnect", "false"),
                new XElement(tt + "InvalidAfterReboot", "false"), new XElement(tt + "Timeout", "PT60S"));
        }

        private static XElement fault(string reason)
        {
            // Every fault carries only the soap:Sender code and the reason text. The ter subcodes
            // that ONVIF faults name, such as ter:NotAuthorized, are never sent, although the
            // envelope declares the ter prefix.
            return new XElement(soap + "Fault",
                new XElement(soap + "Code", new XElement(soap + "Value", "soap:Sender")),
                new XElement(soap + "Reason", new XElement(soap + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), reason)));
        }

        private static void soapReply(HttpListenerResponse response, int status, XElement body)
        {
            XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XAttribute(XNamespace.Xmlns + "trt", trt),
                new XAttribute(XNamespace.Xmlns + "tt", tt), new XAttribute(XNamespace.Xmlns + "tds", tds),
                new XAttribute(XNamespace.Xmlns + "ter", "http://www.onvif.org/ver10/error"), new XElement(soap + "Body", body));
            send(response, status, "application/soap+xml", Encoding.UTF8.GetBytes(envelope.ToString(SaveOptions.DisableFormatting)));
        }

        private static void send(HttpListenerResponse response, int status, string type, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static void stream(HttpListenerResponse response)
        {
            response.StatusCode = 200;
            response.ContentType = "multipart/x-mixed-replace; boundary=frame";
            response.SendChunked = true;
            Stream output = response.OutputStream;
            while (true)
            {
                byte[] jpeg = StandInCamera.jpegOf("ONVIF", DateTime.Now);
                byte[] head = Encoding.ASCII.GetBytes("--frame\r\nContent-Type: image/jpeg\r\nContent-Length: " + jpeg.Length + "\r\n\r\n");
                output.Write(head, 0, head.Length);
                output.Write(jpeg, 0, jpeg.Length);
                output.Write(Encoding.ASCII.GetBytes("\r\n"), 0, 2);
                output.Flush();
                Thread.Sleep(1000 / StandInCamera.Fps);
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        public static void Main(string[] args)
        {
            using (new OnvifCameraServer(int.Parse(args[0]), args[1], args[2]))
            {
                Console.WriteLine("OnvifCamera listening on 127.0.0.1:" + args[0]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
