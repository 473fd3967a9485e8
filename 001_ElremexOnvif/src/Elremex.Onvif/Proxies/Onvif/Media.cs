namespace Elremex.Onvif.Proxies.Onvif
{
    using System.Linq;
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// ONVIF media service (http://www.onvif.org/ver10/media/wsdl): the operations the camera code calls,
    /// as SOAP messages whose bodies MediaClient writes and reads with the schema types below.
    /// </summary>
    [ServiceContract(Namespace = MediaClient.Wsdl, ConfigurationName = "Elremex.Onvif.Proxies.Onvif.Media")]
    public interface Media
    {
        [OperationContract(Action = MediaClient.Wsdl + "/GetProfiles", ReplyAction = "*")]
        System.ServiceModel.Channels.Message GetProfiles(System.ServiceModel.Channels.Message request);

        [OperationContract(Action = MediaClient.Wsdl + "/GetSnapshotUri", ReplyAction = "*")]
        System.ServiceModel.Channels.Message GetSnapshotUri(System.ServiceModel.Channels.Message request);

        [OperationContract(Action = MediaClient.Wsdl + "/GetStreamUri", ReplyAction = "*")]
        System.ServiceModel.Channels.Message GetStreamUri(System.ServiceModel.Channels.Message request);
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public class Profile
    {
        [XmlAttribute]
        public string token { get; set; }

        [XmlAttribute]
        public bool @fixed { get; set; }

        public string Name { get; set; }
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public class MediaUri
    {
        [XmlElement(DataType = "anyURI")]
        public string Uri { get; set; }

        public bool InvalidAfterConnect { get; set; }

        public bool InvalidAfterReboot { get; set; }

        [XmlElement(DataType = "duration")]
        public string Timeout { get; set; }
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public class StreamSetup
    {
        public StreamType Stream { get; set; }

        public Transport Transport { get; set; }
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public class Transport
    {
        public TransportProtocol Protocol { get; set; }
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public enum StreamType
    {
        [XmlEnum("RTP-Unicast")]
        RTPUnicast,

        [XmlEnum("RTP-Multicast")]
        RTPMulticast
    }

    [XmlType(Namespace = "http://www.onvif.org/ver10/schema")]
    public enum TransportProtocol
    {
        UDP,
        TCP,
        RTSP,
        HTTP
    }

    public class MediaClient : ClientBase<Media>
    {
        public const string Wsdl = "http://www.onvif.org/ver10/media/wsdl";
        public const string Schema = "http://www.onvif.org/ver10/schema";

        public MediaClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        private System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> call(System.Func<Media, System.ServiceModel.Channels.Message, System.ServiceModel.Channels.Message> operation,
            System.Xml.Linq.XElement body, string resultName)
        {
            System.ServiceModel.Channels.Message request = System.ServiceModel.Channels.Message.CreateMessage(
                Endpoint.Binding.MessageVersion, Wsdl + "/" + body.Name.LocalName, body.CreateReader());
            using (System.ServiceModel.Channels.Message reply = operation(Channel, request))
            {
                if (reply.IsFault)
                {
                    throw new FaultException(System.ServiceModel.Channels.MessageFault.CreateFault(reply, int.MaxValue), reply.Headers.Action);
                }
                System.Xml.XmlDictionaryReader reader = reply.GetReaderAtBodyContents();
                reader.MoveToContent();
                System.Xml.Linq.XElement response = (System.Xml.Linq.XElement)System.Xml.Linq.XNode.ReadFrom(reader);
                return System.Linq.Enumerable.ToList(response.Elements(System.Xml.Linq.XName.Get(resultName, Wsdl)));
            }
        }

        private static T read<T>(System.Xml.Linq.XElement element)
        {
            return (T)new XmlSerializer(typeof(T), new XmlRootAttribute(element.Name.LocalName) { Namespace = element.Name.NamespaceName }).Deserialize(element.CreateReader());
        }

        private static System.Xml.Linq.XElement write<T>(string name, T value)
        {
            System.Xml.Linq.XDocument document = new System.Xml.Linq.XDocument();
            using (System.Xml.XmlWriter writer = document.CreateWriter())
            {
                new XmlSerializer(typeof(T), new XmlRootAttribute(name) { Namespace = Wsdl }).Serialize(writer, value);
            }
            return document.Root;
        }

        public Profile[] GetProfiles()
        {
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(
                call((c, m) => c.GetProfiles(m), new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("GetProfiles", Wsdl)), "Profiles"), read<Profile>));
        }

        public MediaUri GetSnapshotUri(string ProfileToken)
        {
            System.Xml.Linq.XElement body = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("GetSnapshotUri", Wsdl),
                new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("ProfileToken", Wsdl), ProfileToken));
            return System.Linq.Enumerable.Select(call((c, m) => c.GetSnapshotUri(m), body, "MediaUri"), read<MediaUri>).FirstOrDefault();
        }

        public MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken)
        {
            System.Xml.Linq.XElement body = new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("GetStreamUri", Wsdl),
                write("StreamSetup", StreamSetup), new System.Xml.Linq.XElement(System.Xml.Linq.XName.Get("ProfileToken", Wsdl), ProfileToken));
            return System.Linq.Enumerable.Select(call((c, m) => c.GetStreamUri(m), body, "MediaUri"), read<MediaUri>).FirstOrDefault();
        }
    }
}
