// Stand-in for an ONVIF camera on 127.0.0.1: the media service (SOAP 1.2 at /onvif/media_service:
// GetProfiles, GetSnapshotUri, GetStreamUri) checking the WS-Security UsernameToken digest, a JPEG
// snapshot and an MJPEG stream over HTTP that take the same user and password (HTTP Basic).
// What it refuses, it answers with a SOAP fault.
//   OnvifCamera.exe <port> <user> <password>
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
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

        private readonly HttpListener listener = new HttpListener();
        private readonly string user, password;

        public string baseUrl { get; }

        public OnvifCameraServer(int port, string user, string password)
        {
            this.user = user;
            this.password = password;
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
                else if (!basicAuthorized(context.Request))
                {
                    context.Response.AddHeader("WWW-Authenticate", "Basic realm=\"camera\"");
                    send(context.Response, 401, "text/plain", Encoding.UTF8.GetBytes("unauthorized"));
                }
                else if (path == "/snapshot.jpg")
                {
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

        private bool tokenAuthorized(XElement envelope)
        {
            XElement token = envelope.Descendants(wsse + "UsernameToken").FirstOrDefault();
            if (token == null || (string)token.Element(wsse + "Username") != user)
            {
                return false;
            }
            byte[] nonce = Convert.FromBase64String((string)token.Element(wsse + "Nonce") ?? "");
            byte[] rest = Encoding.UTF8.GetBytes((string)token.Element(wsu + "Created") + password);
            using (SHA1 sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(nonce.Concat(rest).ToArray())) == (string)token.Element(wsse + "Password");
            }
        }

        private void media(HttpListenerContext context)
        {
            XElement envelope = XElement.Load(context.Request.InputStream);
            XElement request = envelope.Element(soap + "Body").Elements().First();
            if (!tokenAuthorized(envelope))
            {
                soapReply(context.Response, 500, fault("Sender not authorized"));
                return;
            }
            XElement reply;
            switch (request.Name.LocalName)
            {
                case "GetProfiles":
                    reply = new XElement(trt + "GetProfilesResponse",
                        profile("profile_main", "mainStream"), profile("profile_sub", "subStream"));
                    break;
                case "GetSnapshotUri":
                    reply = new XElement(trt + "GetSnapshotUriResponse", mediaUri(baseUrl + "snapshot.jpg"));
                    break;
                case "GetStreamUri":
                    reply = new XElement(trt + "GetStreamUriResponse", mediaUri(baseUrl + "stream.mjpg"));
                    break;
                default:
                    soapReply(context.Response, 500, fault("Optional Action Not Implemented"));
                    return;
            }
            soapReply(context.Response, 200, reply);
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
            return new XElement(soap + "Fault",
                new XElement(soap + "Code", new XElement(soap + "Value", "soap:Sender")),
                new XElement(soap + "Reason", new XElement(soap + "Text", new XAttribute(XNamespace.Xml + "lang", "en"), reason)));
        }

        private static void soapReply(HttpListenerResponse response, int status, XElement body)
        {
            XElement envelope = new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XAttribute(XNamespace.Xmlns + "trt", trt),
                new XAttribute(XNamespace.Xmlns + "tt", tt), new XAttribute(XNamespace.Xmlns + "ter", "http://www.onvif.org/ver10/error"), new XElement(soap + "Body", body));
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
