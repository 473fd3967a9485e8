/*
 * Maps the schema types and the device-service types onto plain classes for XmlSerializer, along
 * with the namespace constants every proxy attribute refers to. Nested objects follow the XML
 * tree: Capabilities holds one capability object per service, NetworkInterface holds link, IPv4
 * and IPv6 settings, and SystemDateTime holds separate date and time parts. The only logic is one
 * implicit conversion from System.DateTime. Where the device service and the schema define types
 * with the same name, the device variant gets a numeric suffix in C#, and XmlType restores its
 * schema name.
 */
namespace Elremex.Onvif.Proxies.Onvif
{
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// XML namespaces of the ONVIF device, DeviceIO and media services and of the schema definitions.
    /// </summary>
    public static class Namespaces
    {
        /// <summary>
        /// These constants are used inside attribute arguments across the proxies, so changing one
        /// moves every element and type that names it into a different XML namespace.
        /// </summary>
        public const string Device = "http://www.onvif.org/ver10/device/wsdl";
        public const string DeviceIO = "http://www.onvif.org/ver10/deviceIO/wsdl";
        public const string Media = "http://www.onvif.org/ver10/media/wsdl";
        public const string Schema = "http://www.onvif.org/ver10/schema";
    }

    // The schema types (tt:) that the device service's operations carry.

    [XmlType(Namespace = Namespaces.Schema)]
    public class AttachmentData
    {
        /// <summary>
        /// The Include element sits in the XOP namespace and holds only a reference to the data
        /// carried elsewhere in the message, not the bytes themselves.
        /// </summary>
        [XmlElement(Namespace = "http://www.w3.org/2004/08/xop/include")]
        public Include Include { get; set; }

        /// <summary>
        /// The Qualified form makes the attribute carry the xmlmime namespace prefix, which an
        /// unqualified attribute would not carry.
        /// </summary>
        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2005/05/xmlmime")]
        public string contentType { get; set; }
    }

    [XmlType(Namespace = "http://www.w3.org/2004/08/xop/include")]
    public class Include
    {
        [XmlAttribute(DataType = "anyURI")]
        public string href { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class BackupFile
    {
        public string Name { get; set; }

        public AttachmentData Data { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class BinaryData
    {
        /// <summary>
        /// BinaryData carries its bytes inline as base64, in contrast to AttachmentData, which only
        /// points at them.
        /// </summary>
        [XmlElement(DataType = "base64Binary")]
        public byte[] Data { get; set; }

        [XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2005/05/xmlmime")]
        public string contentType { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum CapabilityCategory
    {
        /// <summary>
        /// XmlSerializer writes enum values by member name, so these names are the exact strings
        /// the device receives.
        /// </summary>
        All,
        Analytics,
        Device,
        Events,
        Imaging,
        Media,
        PTZ
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Capabilities
    {
        /// <summary>
        /// Each category is a reference that may be null, and a null category is left out of the
        /// XML rather than written empty.
        /// </summary>
        public AnalyticsCapabilities Analytics { get; set; }

        public DeviceCapabilities Device { get; set; }

        public EventCapabilities Events { get; set; }

        public ImagingCapabilities Imaging { get; set; }

        public MediaCapabilities Media { get; set; }

        public PTZCapabilities PTZ { get; set; }

        /// <summary>
        /// Extension is how the DeviceIO capabilities are reached through the schema-level
        /// Capabilities tree.
        /// </summary>
        public CapabilitiesExtension Extension { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AnalyticsCapabilities
    {
        /// <summary>
        /// XAddr holds a service address as raw anyURI text.
        /// </summary>
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }

        public bool RuleSupport { get; set; }

        public bool AnalyticsModuleSupport { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DeviceCapabilities
    {
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }

        public NetworkCapabilities Network { get; set; }

        public SystemCapabilities System { get; set; }

        public IOCapabilities IO { get; set; }

        public SecurityCapabilities Security { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkCapabilities
    {
        public bool IPFilter { get; set; }

        public bool ZeroConfiguration { get; set; }

        public bool IPVersion6 { get; set; }

        public bool DynDNS { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SystemCapabilities
    {
        public bool DiscoveryResolve { get; set; }

        public bool DiscoveryBye { get; set; }

        public bool RemoteDiscovery { get; set; }

        public bool SystemBackup { get; set; }

        public bool SystemLogging { get; set; }

        public bool FirmwareUpgrade { get; set; }

        /// <summary>
        /// SupportedVersions is flattened, so each version is its own SupportedVersions element
        /// with Major and Minor inside it.
        /// </summary>
        [XmlElement("SupportedVersions")]
        public OnvifVersion[] SupportedVersions { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class OnvifVersion
    {
        public int Major { get; set; }

        public int Minor { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IOCapabilities
    {
        public int InputConnectors { get; set; }

        public int RelayOutputs { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SecurityCapabilities
    {
        /// <summary>
        /// Element names such as TLS1.1 contain dots, which C# identifiers cannot, so the name is
        /// given explicitly here.
        /// </summary>
        [XmlElement("TLS1.1")]
        public bool TLS11 { get; set; }

        [XmlElement("TLS1.2")]
        public bool TLS12 { get; set; }

        public bool OnboardKeyGeneration { get; set; }

        public bool AccessPolicyConfig { get; set; }

        /// <summary>
        /// The explicit name maps X.509Token onto a property name that C# can declare.
        /// </summary>
        [XmlElement("X.509Token")]
        public bool X509Token { get; set; }

        public bool SAMLToken { get; set; }

        public bool KerberosToken { get; set; }

        public bool RELToken { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class EventCapabilities
    {
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }

        public bool WSSubscriptionPolicySupport { get; set; }

        public bool WSPullPointSupport { get; set; }

        public bool WSPausableSubscriptionManagerInterfaceSupport { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class ImagingCapabilities
    {
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class MediaCapabilities
    {
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }

        public RealTimeStreamingCapabilities StreamingCapabilities { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RealTimeStreamingCapabilities
    {
        public bool RTPMulticast { get; set; }

        public bool RTP_TCP { get; set; }

        public bool RTP_RTSP_TCP { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZCapabilities
    {
        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class CapabilitiesExtension
    {
        public DeviceIOCapabilities DeviceIO { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Certificate
    {
        [XmlElement(DataType = "token")]
        public string CertificateID { get; set; }

        /// <summary>
        /// A member cannot share its enclosing class's name in C#, so the property is Certificate1
        /// and the element name is set back to Certificate.
        /// </summary>
        [XmlElement("Certificate")]
        public BinaryData Certificate1 { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class CertificateInformation
    {
        public string CertificateID { get; set; }

        public string IssuerDN { get; set; }

        public string SubjectDN { get; set; }

        public int KeyLength { get; set; }

        public string Version { get; set; }

        public string SerialNum { get; set; }

        public string SignatureAlgorithm { get; set; }

        public DateTimeRange Validity { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DateTimeRange
    {
        /// <summary>
        /// DateTime values are read and written as xs:dateTime text.
        /// </summary>
        public System.DateTime From { get; set; }

        public System.DateTime Until { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class CertificateStatus
    {
        [XmlElement(DataType = "token")]
        public string CertificateID { get; set; }

        public bool Status { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class CertificateWithPrivateKey
    {
        [XmlElement(DataType = "token")]
        public string CertificateID { get; set; }

        public BinaryData Certificate { get; set; }

        public BinaryData PrivateKey { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DNSInformation
    {
        public bool FromDHCP { get; set; }

        /// <summary>
        /// SearchDomain is a flattened list with one SearchDomain element per domain.
        /// </summary>
        [XmlElement("SearchDomain", DataType = "token")]
        public string[] SearchDomain { get; set; }

        /// <summary>
        /// DHCP-supplied and manually set DNS servers are held in separate lists, and FromDHCP
        /// records which source is chosen.
        /// </summary>
        [XmlElement("DNSFromDHCP")]
        public IPAddress[] DNSFromDHCP { get; set; }

        [XmlElement("DNSManual")]
        public IPAddress[] DNSManual { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPAddress
    {
        public IPType Type { get; set; }

        [XmlElement(DataType = "token")]
        public string IPv4Address { get; set; }

        [XmlElement(DataType = "token")]
        public string IPv6Address { get; set; }
    }

    /// <summary>
    /// This class lives in the device-service namespace and uses the suffixed capability classes,
    /// not the schema versions.
    /// </summary>
    [XmlType(Namespace = Namespaces.Device)]
    public class DeviceServiceCapabilities
    {
        public NetworkCapabilities1 Network { get; set; }

        public SecurityCapabilities1 Security { get; set; }

        public SystemCapabilities1 System { get; set; }

        public MiscCapabilities Misc { get; set; }
    }

    /// <summary>
    /// XmlType gives this class the schema name NetworkCapabilities in the device namespace. It can
    /// then sit beside the schema class of the same C# name, which lives in the other XML
    /// namespace.
    /// </summary>
    [XmlType("NetworkCapabilities", Namespace = Namespaces.Device)]
    public class NetworkCapabilities1
    {
        [XmlAttribute]
        public bool IPFilter { get; set; }

        [XmlAttribute]
        public bool ZeroConfiguration { get; set; }

        [XmlAttribute]
        public bool IPVersion6 { get; set; }

        [XmlAttribute]
        public bool DynDNS { get; set; }

        [XmlAttribute]
        public bool Dot11Configuration { get; set; }

        [XmlAttribute]
        public bool HostnameFromDHCP { get; set; }

        /// <summary>
        /// NTP is an int attribute rather than a bool, unlike the other flags here.
        /// </summary>
        [XmlAttribute]
        public int NTP { get; set; }
    }

    [XmlType("SecurityCapabilities", Namespace = Namespaces.Device)]
    public class SecurityCapabilities1
    {
        /// <summary>
        /// The attribute name TLS1.2 contains a dot, so it is spelled out in the attribute.
        /// </summary>
        [XmlAttribute("TLS1.2")]
        public bool TLS12 { get; set; }

        [XmlAttribute]
        public bool AccessPolicyConfig { get; set; }

        [XmlAttribute]
        public bool UsernameToken { get; set; }

        [XmlAttribute]
        public bool HttpDigest { get; set; }

        /// <summary>
        /// MaxUsers is an int attribute; when the device omits it, it reads back as 0.
        /// </summary>
        [XmlAttribute]
        public int MaxUsers { get; set; }
    }

    [XmlType("SystemCapabilities", Namespace = Namespaces.Device)]
    public class SystemCapabilities1
    {
        [XmlAttribute]
        public bool DiscoveryResolve { get; set; }

        [XmlAttribute]
        public bool DiscoveryBye { get; set; }

        [XmlAttribute]
        public bool RemoteDiscovery { get; set; }

        [XmlAttribute]
        public bool SystemBackup { get; set; }

        [XmlAttribute]
        public bool SystemLogging { get; set; }

        [XmlAttribute]
        public bool FirmwareUpgrade { get; set; }
    }

    [XmlType(Namespace = Namespaces.Device)]
    public class MiscCapabilities
    {
        /// <summary>
        /// AuxiliaryCommands is read as one attribute string and is not split into separate
        /// commands.
        /// </summary>
        [XmlAttribute]
        public string AuxiliaryCommands { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Dot11AvailableNetworks
    {
        /// <summary>
        /// With hexBinary, each byte becomes two hex digits, so a three-byte SSID is written as six
        /// characters.
        /// </summary>
        [XmlElement(DataType = "hexBinary")]
        public byte[] SSID { get; set; }

        public string BSSID { get; set; }

        /// <summary>
        /// The element name is given explicitly and matches the property, so renaming the property
        /// alone leaves the wire name unchanged.
        /// </summary>
        [XmlElement("AuthAndMangementSuite")]
        public Dot11AuthAndMangementSuite[] AuthAndMangementSuite { get; set; }

        [XmlElement("PairCipher")]
        public Dot11Cipher[] PairCipher { get; set; }

        [XmlElement("GroupCipher")]
        public Dot11Cipher[] GroupCipher { get; set; }

        public Dot11SignalStrength SignalStrength { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Dot11Capabilities
    {
        public bool TKIP { get; set; }

        public bool ScanAvailableNetworks { get; set; }

        public bool MultipleConfiguration { get; set; }

        public bool AdHocStationMode { get; set; }

        public bool WEP { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Dot11Status
    {
        [XmlElement(DataType = "hexBinary")]
        public byte[] SSID { get; set; }

        public string BSSID { get; set; }

        public Dot11Cipher PairCipher { get; set; }

        public Dot11Cipher GroupCipher { get; set; }

        public Dot11SignalStrength SignalStrength { get; set; }

        public string ActiveConfigAlias { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Dot1XConfiguration
    {
        public string Dot1XConfigurationToken { get; set; }

        public string Identity { get; set; }

        public string AnonymousID { get; set; }

        public int EAPMethod { get; set; }

        /// <summary>
        /// CACertificateID is a flattened list of certificate IDs, one element per ID.
        /// </summary>
        [XmlElement("CACertificateID", DataType = "token")]
        public string[] CACertificateID { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DynamicDNSInformation
    {
        public DynamicDNSType Type { get; set; }

        [XmlElement(DataType = "token")]
        public string Name { get; set; }

        /// <summary>
        /// TTL stays the raw xs:duration text, such as PT1H, and nothing here parses it.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string TTL { get; set; }
    }

    [XmlType(Namespace = Namespaces.Device)]
    public class GetSystemUrisResponseExtension
    {
        /// <summary>
        /// Any unmapped child elements are kept as raw XmlElement nodes.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class HostnameInformation
    {
        public bool FromDHCP { get; set; }

        [XmlElement(DataType = "token")]
        public string Name { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPAddressFilter
    {
        public IPAddressFilterType Type { get; set; }

        /// <summary>
        /// Both address families share the PrefixedIPAddress class, because the two schema types
        /// have the same shape.
        /// </summary>
        [XmlElement("IPv4Address")]
        public PrefixedIPAddress[] IPv4Address { get; set; }

        [XmlElement("IPv6Address")]
        public PrefixedIPAddress[] IPv6Address { get; set; }
    }

    /// <summary>tt:PrefixedIPv4Address and tt:PrefixedIPv6Address, which have the same elements.</summary>
    [XmlType(Namespace = Namespaces.Schema)]
    public class PrefixedIPAddress
    {
        [XmlElement(DataType = "token")]
        public string Address { get; set; }

        public int PrefixLength { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NTPInformation
    {
        public bool FromDHCP { get; set; }

        [XmlElement("NTPFromDHCP")]
        public NetworkHost[] NTPFromDHCP { get; set; }

        [XmlElement("NTPManual")]
        public NetworkHost[] NTPManual { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkGateway
    {
        /// <summary>
        /// The gateway lists are plain token strings, not PrefixedIPAddress, so they carry no
        /// prefix length.
        /// </summary>
        [XmlElement("IPv4Address", DataType = "token")]
        public string[] IPv4Address { get; set; }

        [XmlElement("IPv6Address", DataType = "token")]
        public string[] IPv6Address { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkHost
    {
        /// <summary>
        /// Type is stored next to all three address fields, and nothing here keeps it consistent
        /// with the field that is filled.
        /// </summary>
        public NetworkHostType Type { get; set; }

        [XmlElement(DataType = "token")]
        public string IPv4Address { get; set; }

        [XmlElement(DataType = "token")]
        public string IPv6Address { get; set; }

        [XmlElement(DataType = "token")]
        public string DNSname { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum NetworkHostType
    {
        IPv4,
        IPv6,
        DNS
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterface : DeviceEntity
    {
        /// <summary>
        /// NetworkInterface inherits the members of DeviceEntity and adds link and address settings
        /// on top.
        /// </summary>
        public bool Enabled { get; set; }

        public NetworkInterfaceInfo Info { get; set; }

        public NetworkInterfaceLink Link { get; set; }

        public IPv4NetworkInterface IPv4 { get; set; }

        public IPv6NetworkInterface IPv6 { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterfaceInfo
    {
        public string Name { get; set; }

        [XmlElement(DataType = "token")]
        public string HwAddress { get; set; }

        public int MTU { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterfaceLink
    {
        /// <summary>
        /// AdminSettings and OperSettings share one type; the first holds what is configured and
        /// the second what is in effect.
        /// </summary>
        public NetworkInterfaceConnectionSetting AdminSettings { get; set; }

        public NetworkInterfaceConnectionSetting OperSettings { get; set; }

        /// <summary>
        /// InterfaceType is a bare int with no enum mapping.
        /// </summary>
        public int InterfaceType { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterfaceConnectionSetting
    {
        public bool AutoNegotiation { get; set; }

        public int Speed { get; set; }

        public Duplex Duplex { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4NetworkInterface
    {
        public bool Enabled { get; set; }

        public IPv4Configuration Config { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4Configuration
    {
        /// <summary>
        /// Manual is a flattened list, while LinkLocal and FromDHCP are single addresses that are
        /// omitted when null.
        /// </summary>
        [XmlElement("Manual")]
        public PrefixedIPAddress[] Manual { get; set; }

        public PrefixedIPAddress LinkLocal { get; set; }

        public PrefixedIPAddress FromDHCP { get; set; }

        public bool DHCP { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv6NetworkInterface
    {
        public bool Enabled { get; set; }

        public IPv6Configuration Config { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv6Configuration
    {
        public bool AcceptRouterAdvert { get; set; }

        public IPv6DHCPConfiguration DHCP { get; set; }

        [XmlElement("Manual")]
        public PrefixedIPAddress[] Manual { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkInterfaceSetConfiguration
    {
        /// <summary>
        /// The set form carries only IPv4 settings and reuses NetworkInterfaceConnectionSetting for
        /// Link.
        /// </summary>
        public bool Enabled { get; set; }

        public NetworkInterfaceConnectionSetting Link { get; set; }

        public int MTU { get; set; }

        public IPv4NetworkInterfaceSetConfiguration IPv4 { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IPv4NetworkInterfaceSetConfiguration
    {
        public bool Enabled { get; set; }

        [XmlElement("Manual")]
        public PrefixedIPAddress[] Manual { get; set; }

        public bool DHCP { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkProtocol
    {
        public NetworkProtocolType Name { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Port is flattened, so a protocol on two ports is written as two Port elements.
        /// </summary>
        [XmlElement("Port")]
        public int[] Port { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum NetworkProtocolType
    {
        HTTP,
        HTTPS,
        RTSP
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class NetworkZeroConfiguration
    {
        public string InterfaceToken { get; set; }

        public bool Enabled { get; set; }

        /// <summary>
        /// Addresses is a flattened list of token strings.
        /// </summary>
        [XmlElement("Addresses", DataType = "token")]
        public string[] Addresses { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayLogicalState
    {
        /// <summary>
        /// The lowercase member names are the wire values, because no [XmlEnum] renames them.
        /// </summary>
        active,
        inactive
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayMode
    {
        Monostable,
        Bistable
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum RelayIdleState
    {
        /// <summary>
        /// RelayIdleState has the same names as DigitalIdleState, but the two are separate types
        /// and do not convert into each other.
        /// </summary>
        closed,
        open
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RelayOutput : DeviceEntity
    {
        /// <summary>
        /// Properties nests Mode, DelayTime and IdleState rather than placing them on the relay
        /// directly.
        /// </summary>
        public RelayOutputSettings Properties { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RelayOutputSettings
    {
        public RelayMode Mode { get; set; }

        /// <summary>
        /// DelayTime stays raw xs:duration text, such as PT1S.
        /// </summary>
        [XmlElement(DataType = "duration")]
        public string DelayTime { get; set; }

        public RelayIdleState IdleState { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class RemoteUser
    {
        public string Username { get; set; }

        /// <summary>
        /// Password is a plain string written to the XML as it is set.
        /// </summary>
        public string Password { get; set; }

        public bool UseDerivedPassword { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Scope
    {
        public ScopeDefinition ScopeDef { get; set; }

        [XmlElement(DataType = "anyURI")]
        public string ScopeItem { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum ScopeDefinition
    {
        Fixed,
        Configurable
    }

    [XmlType(Namespace = Namespaces.Device)]
    public class Service
    {
        /// <summary>
        /// Namespace and XAddr are both anyURI strings; Namespace identifies the service and XAddr
        /// is its address.
        /// </summary>
        [XmlElement(DataType = "anyURI")]
        public string Namespace { get; set; }

        [XmlElement(DataType = "anyURI")]
        public string XAddr { get; set; }

        public ServiceCapabilities Capabilities { get; set; }

        public OnvifVersion Version { get; set; }
    }

    [XmlType(Namespace = Namespaces.Device)]
    public class ServiceCapabilities
    {
        /// <summary>
        /// Any here is a single XmlElement, not an array, so it holds one raw capabilities element.
        /// </summary>
        [XmlAnyElement]
        public XmlElement Any { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum SetDateTimeType
    {
        Manual,
        NTP
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SupportInformation
    {
        /// <summary>
        /// Binary and String sit side by side, and either can be null and left out.
        /// </summary>
        public AttachmentData Binary { get; set; }

        public string String { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SystemDateTime
    {
        public SetDateTimeType DateTimeType { get; set; }

        public bool DaylightSavings { get; set; }

        /// <summary>
        /// Inside this namespace, TimeZone resolves to the class below rather than to
        /// System.TimeZone, because System is not imported.
        /// </summary>
        public TimeZone TimeZone { get; set; }

        /// <summary>
        /// UTC and local times are separate OnvifDateTime objects, each split into a Date and a
        /// Time.
        /// </summary>
        public OnvifDateTime UTCDateTime { get; set; }

        public OnvifDateTime LocalDateTime { get; set; }
    }

    /// <summary>tt:DateTime.</summary>
    [XmlType("DateTime", Namespace = Namespaces.Schema)]
    public class OnvifDateTime
    {
        /// <summary>
        /// XmlType names this class DateTime on the wire, while the C# name stays distinct from
        /// System.DateTime, which the file writes out in full elsewhere.
        /// </summary>
        public Date Date { get; set; }

        public Time Time { get; set; }

        /// <summary>
        /// The conversion copies the calendar fields as they are and does not convert between time
        /// zones, so a local DateTime gives local fields.
        /// </summary>
        public static implicit operator OnvifDateTime(System.DateTime time)
        {
            // Fractions of a second are dropped: 13:45:30.750 becomes Hour 13, Minute 45, Second
            // 30.
            return new OnvifDateTime
            {
                Date = new Date { Year = time.Year, Month = time.Month, Day = time.Day },
                Time = new Time { Hour = time.Hour, Minute = time.Minute, Second = time.Second }
            };
        }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Date
    {
        public int Year { get; set; }

        public int Month { get; set; }

        public int Day { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class Time
    {
        public int Hour { get; set; }

        public int Minute { get; set; }

        public int Second { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class TimeZone
    {
        /// <summary>
        /// TZ is a token string holding the time zone text, and nothing here parses or checks it.
        /// </summary>
        [XmlElement(DataType = "token")]
        public string TZ { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SystemLog
    {
        /// <summary>
        /// SystemLog has the same two alternatives as SupportInformation: an attachment or inline
        /// text.
        /// </summary>
        public AttachmentData Binary { get; set; }

        public string String { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum SystemLogType
    {
        System,
        Access
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class SystemLogUri
    {
        /// <summary>
        /// Type picks which log the Uri points at, and it is written as System or Access.
        /// </summary>
        public SystemLogType Type { get; set; }

        [XmlElement(DataType = "anyURI")]
        public string Uri { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class User
    {
        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// UserLevel is written by member name, from Administrator to Extended.
        /// </summary>
        public UserLevel UserLevel { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum UserLevel
    {
        Administrator,
        Operator,
        User,
        Anonymous,
        Extended
    }
}
