/*
 * Declares a WCF client for three ONVIF media operations (profile list, snapshot URI, stream URI),
 * together with the XmlSerializer message and data types they exchange. Each operation's SOAP
 * action is the media namespace plus the operation name. MediaClient forwards each call to the
 * channel that ClientBase builds from the binding and endpoint passed to its constructor. For
 * GetProfiles, the wrapper sends an empty request message and returns only the Profiles array from
 * the reply.
 */
namespace Elremex.Onvif.Proxies.Onvif
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// ONVIF media service (http://www.onvif.org/ver10/media/wsdl): the operations the camera code calls.
    /// </summary>
    [ServiceContract(Namespace = Namespaces.Media, ConfigurationName = "Elremex.Onvif.Proxies.Onvif.Media")]
    public interface Media
    {
        /// <summary>
        /// ReplyAction "*" lets the channel accept a reply whatever action header the device puts
        /// on it.
        /// </summary>
        [OperationContract(Action = Namespaces.Media + "/GetProfiles", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetProfilesResponse GetProfiles(GetProfilesRequest request);

        /// <summary>
        /// The MessageParameter name makes the reply's MediaUri element deserialize into the return
        /// value.
        /// </summary>
        [OperationContract(Action = Namespaces.Media + "/GetSnapshotUri", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "MediaUri")]
        MediaUri GetSnapshotUri(string ProfileToken);

        [OperationContract(Action = Namespaces.Media + "/GetStreamUri", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "MediaUri")]
        MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken);
    }

    /// <summary>
    /// Because the message is wrapped and has no members, the request body is an empty GetProfiles
    /// element in the media namespace.
    /// </summary>
    [MessageContract(WrapperName = "GetProfiles", WrapperNamespace = Namespaces.Media, IsWrapped = true)]
    public class GetProfilesRequest
    {
    }

    [MessageContract(WrapperName = "GetProfilesResponse", WrapperNamespace = Namespaces.Media, IsWrapped = true)]
    public class GetProfilesResponse
    {
        /// <summary>
        /// With XmlElement on an array, each profile is a repeated Profiles element directly under
        /// the wrapper, not a child of a container element.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Media, Order = 0)]
        [XmlElement("Profiles")]
        public Profile[] Profiles;
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Profile
    {
        [XmlAttribute]
        public string token { get; set; }

        /// <summary>
        /// The @ escapes the C# keyword, so the XML attribute is named fixed.
        /// </summary>
        [XmlAttribute]
        public bool @fixed { get; set; }

        public string Name { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class MediaUri
    {
        [XmlElement(DataType = "anyURI")]
        public string Uri { get; set; }

        public bool InvalidAfterConnect { get; set; }

        public bool InvalidAfterReboot { get; set; }

        /// <summary>
        /// The xs:duration text is kept as an unparsed string.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string Timeout { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class StreamSetup
    {
        public StreamType Stream { get; set; }

        public Transport Transport { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Transport
    {
        public TransportProtocol Protocol { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum StreamType
    {
        /// <summary>
        /// XmlEnum maps the hyphenated schema values, which are not valid C# identifiers.
        /// </summary>
        [XmlEnum("RTP-Unicast")]
        RTPUnicast,

        [XmlEnum("RTP-Multicast")]
        RTPMulticast
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum TransportProtocol
    {
        UDP,
        TCP,
        RTSP,
        HTTP
    }

    public class MediaClient : ClientBase<Media>
    {
        public MediaClient(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public Profile[] GetProfiles()
        {
            return Channel.GetProfiles(new GetProfilesRequest()).Profiles;
        }

        public MediaUri GetSnapshotUri(string ProfileToken)
        {
            return Channel.GetSnapshotUri(ProfileToken);
        }

        public MediaUri GetStreamUri(StreamSetup StreamSetup, string ProfileToken)
        {
            return Channel.GetStreamUri(StreamSetup, ProfileToken);
        }
    }
}
