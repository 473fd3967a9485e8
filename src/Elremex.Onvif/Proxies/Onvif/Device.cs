/*
 * Declares the WCF client contract for the ONVIF device management service. Each operation's
 * action is Namespaces.Device plus the operation name, and XmlSerializer is used, so the XML
 * attributes on the classes below decide element names and types. Some operations take plain
 * parameters, which WCF wraps in an element named after the operation; the rest take a request
 * class and return a response class whose MessageContract names the body wrapper. Empty classes
 * still produce their wrapper element, and response classes without members carry no data back.
 */
namespace Elremex.Onvif.Proxies.Onvif
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// ONVIF device management service (http://www.onvif.org/ver10/device/wsdl): the operations DeviceClient calls.
    /// </summary>
    [ServiceContract(Namespace = Namespaces.Device, ConfigurationName = "Elremex.Onvif.Proxies.Onvif.Device")]
    public interface Device
    {
        /// <summary>
        /// In the plain-parameter style, the request body is an AddIPAddressFilter element whose
        /// one child takes the parameter's name, IPAddressFilter; the void return reads nothing
        /// from the reply body.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/AddIPAddressFilter", ReplyAction = "*")]
        [XmlSerializerFormat]
        void AddIPAddressFilter(IPAddressFilter IPAddressFilter);

        /// <summary>
        /// Both sides are message contracts, so the wrapper element names come from the WrapperName
        /// on AddScopesRequest and AddScopesResponse, not from the method or class names.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/AddScopes", ReplyAction = "*")]
        [XmlSerializerFormat]
        AddScopesResponse AddScopes(AddScopesRequest request);

        /// <summary>
        /// The new certificate comes back inside CreateCertificateResponse, in its NvtCertificate
        /// member.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/CreateCertificate", ReplyAction = "*")]
        [XmlSerializerFormat]
        CreateCertificateResponse CreateCertificate(CreateCertificateRequest request);

        /// <summary>
        /// Plain-parameter call: the configuration object becomes a Dot1XConfiguration child of a
        /// CreateDot1XConfiguration wrapper, and the void return reads no reply data.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/CreateDot1XConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        void CreateDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration);

        /// <summary>
        /// Every User in the request is sent as its own User element; the reply class has no
        /// members.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/CreateUsers", ReplyAction = "*")]
        [XmlSerializerFormat]
        CreateUsersResponse CreateUsers(CreateUsersRequest request);

        /// <summary>
        /// Certificate IDs go out as repeated CertificateID elements of the token type.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/DeleteCertificates", ReplyAction = "*")]
        [XmlSerializerFormat]
        DeleteCertificatesResponse DeleteCertificates(DeleteCertificatesRequest request);

        /// <summary>
        /// Takes a request class holding a token array, while the create and set calls for the same
        /// configuration take a plain Dot1XConfiguration parameter.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/DeleteDot1XConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        DeleteDot1XConfigurationResponse DeleteDot1XConfiguration(DeleteDot1XConfigurationRequest request);

        /// <summary>
        /// Users are named only by their user names, sent as repeated Username elements.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/DeleteUsers", ReplyAction = "*")]
        [XmlSerializerFormat]
        DeleteUsersResponse DeleteUsers(DeleteUsersRequest request);

        /// <summary>
        /// With no parameters the request is an empty GetAccessPolicy element; the return attribute
        /// reads the result from a PolicyFile element instead of the default GetAccessPolicyResult
        /// name.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetAccessPolicy", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "PolicyFile")]
        BinaryData GetAccessPolicy();

        /// <summary>
        /// The request class is empty but still produces the GetCACertificates wrapper element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetCACertificates", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetCACertificatesResponse GetCACertificates(GetCACertificatesRequest request);

        /// <summary>
        /// Categories go out as repeated Category elements; a null or empty array sends none.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetCapabilities", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetCapabilitiesResponse GetCapabilities(GetCapabilitiesRequest request);

        /// <summary>
        /// Asks about one certificate by its token CertificateID; the answer is a single
        /// CertificateInformation member.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetCertificateInformation", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetCertificateInformationResponse GetCertificateInformation(GetCertificateInformationRequest request);

        /// <summary>
        /// Certificates come back under NvtCertificate elements, the spelling shared with
        /// CreateCertificateResponse.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetCertificates", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetCertificatesResponse GetCertificates(GetCertificatesRequest request);

        /// <summary>
        /// Pairs with SetCertificatesStatus; both sides use repeated CertificateStatus elements.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetCertificatesStatus", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetCertificatesStatusResponse GetCertificatesStatus(GetCertificatesStatusRequest request);

        /// <summary>
        /// The bool result is read from an Enabled element in the reply.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetClientCertificateMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Enabled")]
        bool GetClientCertificateMode();

        /// <summary>
        /// Manufacturer is the return value. Model, FirmwareVersion, SerialNumber and HardwareId
        /// come back as out parameters read from reply elements of the same names, so these
        /// parameter names must match the element names exactly.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDeviceInformation", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Manufacturer")]
        string GetDeviceInformation(out string Model, out string FirmwareVersion, out string SerialNumber, out string HardwareId);

        /// <summary>
        /// DiscoveryMode is the same type used by GetRemoteDiscoveryMode and by both set calls.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDiscoveryMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "DiscoveryMode")]
        DiscoveryMode GetDiscoveryMode();

        /// <summary>
        /// Returns the DNSInformation element directly rather than through a response class.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDNS", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "DNSInformation")]
        DNSInformation GetDNS();

        /// <summary>
        /// The request's only member is an open XmlAnyElement list, so the call works with nothing
        /// placed in it.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDot11Capabilities", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetDot11CapabilitiesResponse GetDot11Capabilities(GetDot11CapabilitiesRequest request);

        /// <summary>
        /// InterfaceToken is sent as a plain string child of the GetDot11Status wrapper; the reply
        /// value comes from its Status element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDot11Status", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Status")]
        Dot11Status GetDot11Status(string InterfaceToken);

        /// <summary>
        /// Fetches one configuration by token; the plural call below takes no token and returns an
        /// array.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDot1XConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Dot1XConfiguration")]
        Dot1XConfiguration GetDot1XConfiguration(string Dot1XConfigurationToken);

        /// <summary>
        /// No token goes in the request; the reply lists configurations as repeated
        /// Dot1XConfiguration elements.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDot1XConfigurations", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetDot1XConfigurationsResponse GetDot1XConfigurations(GetDot1XConfigurationsRequest request);

        /// <summary>
        /// Takes an empty request class; results come back as NetworkHost entries.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDPAddresses", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetDPAddressesResponse GetDPAddresses(GetDPAddressesRequest request);

        /// <summary>
        /// Reads DynamicDNSInformation; the write side, SetDynamicDNS, takes a request class
        /// instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetDynamicDNS", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "DynamicDNSInformation")]
        DynamicDNSInformation GetDynamicDNS();

        /// <summary>
        /// The reply keeps a GUID string plus any further elements in its Any list.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetEndpointReference", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetEndpointReferenceResponse GetEndpointReference(GetEndpointReferenceRequest request);

        /// <summary>
        /// The result is read from a HostnameInformation element, while SetHostname takes a request
        /// class holding a token Name.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetHostname", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "HostnameInformation")]
        HostnameInformation GetHostname();

        /// <summary>
        /// Uses the same IPAddressFilter type as the add, remove and set calls, so an object read
        /// here has the shape those calls send.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetIPAddressFilter", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "IPAddressFilter")]
        IPAddressFilter GetIPAddressFilter();

        /// <summary>
        /// Reads a NetworkGateway element, while SetNetworkDefaultGateway sends gateways as two
        /// token string arrays instead of this type.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetNetworkDefaultGateway", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "NetworkGateway")]
        NetworkGateway GetNetworkDefaultGateway();

        /// <summary>
        /// Interfaces come back in GetNetworkInterfacesResponse as repeated NetworkInterfaces
        /// elements.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetNetworkInterfaces", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetNetworkInterfacesResponse GetNetworkInterfaces(GetNetworkInterfacesRequest request);

        /// <summary>
        /// Returns NetworkProtocol entries in the same element form that SetNetworkProtocols sends.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetNetworkProtocols", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetNetworkProtocolsResponse GetNetworkProtocols(GetNetworkProtocolsRequest request);

        /// <summary>
        /// Reads an NTPInformation element; SetNTP writes through SetNTPRequest instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetNTP", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "NTPInformation")]
        NTPInformation GetNTP();

        /// <summary>
        /// The request carries CertificateID, Subject and Attributes in that order; the reply's
        /// Pkcs10Request is BinaryData.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetPkcs10Request", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetPkcs10RequestResponse GetPkcs10Request(GetPkcs10RequestRequest request);

        /// <summary>
        /// Relay outputs come back as repeated RelayOutputs elements; the two relay setters below
        /// take plain parameters instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetRelayOutputs", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetRelayOutputsResponse GetRelayOutputs(GetRelayOutputsRequest request);

        /// <summary>
        /// Same DiscoveryMode type as GetDiscoveryMode, but read from a RemoteDiscoveryMode
        /// element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetRemoteDiscoveryMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "RemoteDiscoveryMode")]
        DiscoveryMode GetRemoteDiscoveryMode();

        /// <summary>
        /// Returns one RemoteUser read from a RemoteUser element; SetRemoteUser sends the same type
        /// back.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetRemoteUser", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "RemoteUser")]
        RemoteUser GetRemoteUser();

        /// <summary>
        /// Scopes come back as Scope objects, not the plain strings that AddScopes and SetScopes
        /// send.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetScopes", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetScopesResponse GetScopes(GetScopesRequest request);

        /// <summary>
        /// The reply value is taken from a Capabilities element, the same element name
        /// GetCapabilitiesResponse uses for a different type.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetServiceCapabilities", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Capabilities")]
        DeviceServiceCapabilities GetServiceCapabilities();

        /// <summary>
        /// IncludeCapability is a non-nullable bool, so it is always sent, false included.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetServices", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetServicesResponse GetServices(GetServicesRequest request);

        /// <summary>
        /// Backup files come back as repeated BackupFiles elements, the same shape
        /// RestoreSystemRequest sends.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetSystemBackup", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetSystemBackupResponse GetSystemBackup(GetSystemBackupRequest request);

        /// <summary>
        /// Reads SystemDateTime from a SystemDateAndTime element; the setter takes four plain
        /// parameters instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetSystemDateAndTime", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "SystemDateAndTime")]
        SystemDateTime GetSystemDateAndTime();

        /// <summary>
        /// LogType is an enum sent as a LogType child element; the log comes back in a SystemLog
        /// element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetSystemLog", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "SystemLog")]
        SystemLog GetSystemLog(SystemLogType LogType);

        /// <summary>
        /// Reads a SupportInformation element straight into the return value.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetSystemSupportInformation", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "SupportInformation")]
        SupportInformation GetSystemSupportInformation();

        /// <summary>
        /// See GetSystemUrisResponse: its log list is the only array in this contract that sits
        /// inside a container element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetSystemUris", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetSystemUrisResponse GetSystemUris(GetSystemUrisRequest request);

        /// <summary>
        /// User elements come back in the same repeated form that CreateUsers and SetUser send.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetUsers", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetUsersResponse GetUsers(GetUsersRequest request);

        /// <summary>
        /// The single WsdlUrl string stays as anyURI text and is not converted to a Uri.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetWsdlUrl", ReplyAction = "*")]
        [XmlSerializerFormat]
        GetWsdlUrlResponse GetWsdlUrl(GetWsdlUrlRequest request);

        /// <summary>
        /// Reads NetworkZeroConfiguration from a ZeroConfiguration element; SetZeroConfiguration
        /// takes an interface token and a bool instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/GetZeroConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "ZeroConfiguration")]
        NetworkZeroConfiguration GetZeroConfiguration();

        /// <summary>
        /// CA certificates go out as repeated CACertificate elements, the same name
        /// GetCACertificatesResponse reads.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/LoadCACertificates", ReplyAction = "*")]
        [XmlSerializerFormat]
        LoadCACertificatesResponse LoadCACertificates(LoadCACertificatesRequest request);

        /// <summary>
        /// The element name here is NVTCertificate, while GetCertificatesResponse and
        /// CreateCertificateResponse use NvtCertificate; XML names are case-sensitive, so each
        /// class must keep its own spelling.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/LoadCertificates", ReplyAction = "*")]
        [XmlSerializerFormat]
        LoadCertificatesResponse LoadCertificates(LoadCertificatesRequest request);

        /// <summary>
        /// Sends one CertificateWithPrivateKey element per entry in the request array.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/LoadCertificateWithPrivateKey", ReplyAction = "*")]
        [XmlSerializerFormat]
        LoadCertificateWithPrivateKeyResponse LoadCertificateWithPrivateKey(LoadCertificateWithPrivateKeyRequest request);

        /// <summary>
        /// Same plain-parameter shape as AddIPAddressFilter and SetIPAddressFilter; only the
        /// operation name and action differ.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/RemoveIPAddressFilter", ReplyAction = "*")]
        [XmlSerializerFormat]
        void RemoveIPAddressFilter(IPAddressFilter IPAddressFilter);

        /// <summary>
        /// Unlike AddScopes, this call's reply carries data: a ScopeItem list.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/RemoveScopes", ReplyAction = "*")]
        [XmlSerializerFormat]
        RemoveScopesResponse RemoveScopes(RemoveScopesRequest request);

        /// <summary>
        /// Backup files are sent inline in the request body, whereas StartSystemRestore below
        /// returns an UploadUri instead.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/RestoreSystem", ReplyAction = "*")]
        [XmlSerializerFormat]
        RestoreSystemResponse RestoreSystem(RestoreSystemRequest request);

        /// <summary>
        /// Takes an interface token and returns repeated Networks elements.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/ScanAvailableDot11Networks", ReplyAction = "*")]
        [XmlSerializerFormat]
        ScanAvailableDot11NetworksResponse ScanAvailableDot11Networks(ScanAvailableDot11NetworksRequest request);

        /// <summary>
        /// The command and the reply are bare strings, the reply read from an
        /// AuxiliaryCommandResponse element; no format is checked on either side here.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SendAuxiliaryCommand", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "AuxiliaryCommandResponse")]
        string SendAuxiliaryCommand(string AuxiliaryCommand);

        /// <summary>
        /// Sends BinaryData under a PolicyFile element, the element name GetAccessPolicy reads.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetAccessPolicy", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetAccessPolicy(BinaryData PolicyFile);

        [OperationContract(Action = Namespaces.Device + "/SetCertificatesStatus", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetCertificatesStatusResponse SetCertificatesStatus(SetCertificatesStatusRequest request);

        /// <summary>
        /// The bool is always written as an Enabled element, false included.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetClientCertificateMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetClientCertificateMode(bool Enabled);

        /// <summary>
        /// The enum is written as a DiscoveryMode child element; SetRemoteDiscoveryMode differs
        /// only in its element name, RemoteDiscoveryMode.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetDiscoveryMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetDiscoveryMode(DiscoveryMode DiscoveryMode);

        [OperationContract(Action = Namespaces.Device + "/SetDNS", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetDNSResponse SetDNS(SetDNSRequest request);

        /// <summary>
        /// Shares the plain Dot1XConfiguration parameter form with CreateDot1XConfiguration; only
        /// the operation name and action differ.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetDot1XConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetDot1XConfiguration(Dot1XConfiguration Dot1XConfiguration);

        /// <summary>
        /// Writes NetworkHost entries as repeated DPAddress elements, the same form GetDPAddresses
        /// reads.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetDPAddresses", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetDPAddressesResponse SetDPAddresses(SetDPAddressesRequest request);

        /// <summary>
        /// Type, Name and TTL are sent in that order; see SetDynamicDNSRequest for the TTL text
        /// format.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetDynamicDNS", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetDynamicDNSResponse SetDynamicDNS(SetDynamicDNSRequest request);

        /// <summary>
        /// The new name goes in as a token string; the reply class is empty.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetHostname", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetHostnameResponse SetHostname(SetHostnameRequest request);

        /// <summary>
        /// The reply's RebootNeeded element becomes the bool return, as with SetNetworkInterfaces.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetHostnameFromDHCP", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "RebootNeeded")]
        bool SetHostnameFromDHCP(bool FromDHCP);

        [OperationContract(Action = Namespaces.Device + "/SetIPAddressFilter", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetIPAddressFilter(IPAddressFilter IPAddressFilter);

        [OperationContract(Action = Namespaces.Device + "/SetNetworkDefaultGateway", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetNetworkDefaultGatewayResponse SetNetworkDefaultGateway(SetNetworkDefaultGatewayRequest request);

        /// <summary>
        /// The two plain parameters are sent as InterfaceToken then NetworkInterface children, in
        /// declaration order; a true return means the RebootNeeded element was true.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetNetworkInterfaces", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "RebootNeeded")]
        bool SetNetworkInterfaces(string InterfaceToken, NetworkInterfaceSetConfiguration NetworkInterface);

        [OperationContract(Action = Namespaces.Device + "/SetNetworkProtocols", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetNetworkProtocolsResponse SetNetworkProtocols(SetNetworkProtocolsRequest request);

        /// <summary>
        /// FromDHCP and the manual server list travel together in SetNTPRequest.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetNTP", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetNTPResponse SetNTP(SetNTPRequest request);

        /// <summary>
        /// The second parameter is named Properties, so it is written as a Properties element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetRelayOutputSettings", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetRelayOutputSettings(string RelayOutputToken, RelayOutputSettings Properties);

        /// <summary>
        /// RelayLogicalState is sent as a LogicalState element; the void return reads nothing back.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetRelayOutputState", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetRelayOutputState(string RelayOutputToken, RelayLogicalState LogicalState);

        [OperationContract(Action = Namespaces.Device + "/SetRemoteDiscoveryMode", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetRemoteDiscoveryMode(DiscoveryMode RemoteDiscoveryMode);

        /// <summary>
        /// A plain RemoteUser parameter; the void return reads nothing back.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetRemoteUser", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetRemoteUser(RemoteUser RemoteUser);

        [OperationContract(Action = Namespaces.Device + "/SetScopes", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetScopesResponse SetScopes(SetScopesRequest request);

        /// <summary>
        /// The four plain parameters become child elements in declaration order: DateTimeType,
        /// DaylightSavings, TimeZone, UTCDateTime. The bool is always written.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetSystemDateAndTime", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetSystemDateAndTime(SetDateTimeType DateTimeType, bool DaylightSavings, TimeZone TimeZone, OnvifDateTime UTCDateTime);

        /// <summary>
        /// The FactoryDefaultType value is the whole request; the void return reads nothing from
        /// the reply.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetSystemFactoryDefault", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetSystemFactoryDefault(FactoryDefaultType FactoryDefault);

        /// <summary>
        /// Same repeated User form as CreateUsers; the reply class is empty.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetUser", ReplyAction = "*")]
        [XmlSerializerFormat]
        SetUserResponse SetUser(SetUserRequest request);

        /// <summary>
        /// The interface token and the Enabled flag are sent as two sibling elements, in that
        /// order.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SetZeroConfiguration", ReplyAction = "*")]
        [XmlSerializerFormat]
        void SetZeroConfiguration(string InterfaceToken, bool Enabled);

        /// <summary>
        /// The request has no members; the values the call yields are in
        /// StartFirmwareUpgradeResponse.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/StartFirmwareUpgrade", ReplyAction = "*")]
        [XmlSerializerFormat]
        StartFirmwareUpgradeResponse StartFirmwareUpgrade(StartFirmwareUpgradeRequest request);

        /// <summary>
        /// Empty request; the reply gives an UploadUri and an ExpectedDownTime.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/StartSystemRestore", ReplyAction = "*")]
        [XmlSerializerFormat]
        StartSystemRestoreResponse StartSystemRestore(StartSystemRestoreRequest request);

        /// <summary>
        /// Takes nothing and returns the text of the reply's Message element.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/SystemReboot", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Message")]
        string SystemReboot();

        /// <summary>
        /// The firmware goes in a Firmware element of type AttachmentData; the reply text comes
        /// from a Message element, as with SystemReboot.
        /// </summary>
        [OperationContract(Action = Namespaces.Device + "/UpgradeSystemFirmware", ReplyAction = "*")]
        [XmlSerializerFormat]
        [return: MessageParameter(Name = "Message")]
        string UpgradeSystemFirmware(AttachmentData Firmware);
    }

    /// <summary>
    /// Wrapped contract: the body is one AddScopes element in the device namespace, with the
    /// MessageBodyMember children written in Order sequence.
    /// </summary>
    [MessageContract(WrapperName = "AddScopes", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class AddScopesRequest
    {
        /// <summary>
        /// XmlElement on an array writes each entry as its own ScopeItem element with no enclosing
        /// list element, so two scopes give two sibling ScopeItem elements; anyURI marks the text
        /// as a URI.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("ScopeItem", DataType = "anyURI")]
        public string[] ScopeItem;
    }

    /// <summary>
    /// No members, so only the AddScopesResponse wrapper is expected and nothing is handed back
    /// beyond a normal reply.
    /// </summary>
    [MessageContract(WrapperName = "AddScopesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class AddScopesResponse
    {
    }

    /// <summary>
    /// Body members are written in Order 0 to 3, so CertificateID, Subject, ValidNotBefore and
    /// ValidNotAfter always appear in that sequence.
    /// </summary>
    [MessageContract(WrapperName = "CreateCertificate", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class CreateCertificateRequest
    {
        /// <summary>
        /// Uses the XML token type, where leading, trailing and repeated spaces are not
        /// significant, so IDs should not depend on them.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "token")]
        public string CertificateID;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        public string Subject;

        /// <summary>
        /// Spelled System.DateTime because System itself is not imported here; XmlSerializer writes
        /// it as an xs:dateTime.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        public System.DateTime ValidNotBefore;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 3)]
        public System.DateTime ValidNotAfter;
    }

    /// <summary>
    /// Holds one certificate under the NvtCertificate element; a reply without that element leaves
    /// the field null.
    /// </summary>
    [MessageContract(WrapperName = "CreateCertificateResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class CreateCertificateResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public Certificate NvtCertificate;
    }

    [MessageContract(WrapperName = "CreateUsers", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class CreateUsersRequest
    {
        /// <summary>
        /// Each user is a separate User element, so an empty array sends an empty CreateUsers
        /// wrapper.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("User")]
        public User[] User;
    }

    [MessageContract(WrapperName = "CreateUsersResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class CreateUsersResponse
    {
    }

    [MessageContract(WrapperName = "DeleteCertificates", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteCertificatesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CertificateID", DataType = "token")]
        public string[] CertificateID;
    }

    [MessageContract(WrapperName = "DeleteCertificatesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteCertificatesResponse
    {
    }

    [MessageContract(WrapperName = "DeleteDot1XConfiguration", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteDot1XConfigurationRequest
    {
        /// <summary>
        /// Repeated Dot1XConfigurationToken elements, one per configuration named.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Dot1XConfigurationToken")]
        public string[] Dot1XConfigurationToken;
    }

    [MessageContract(WrapperName = "DeleteDot1XConfigurationResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteDot1XConfigurationResponse
    {
    }

    [MessageContract(WrapperName = "DeleteUsers", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteUsersRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Username")]
        public string[] Username;
    }

    [MessageContract(WrapperName = "DeleteUsersResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class DeleteUsersResponse
    {
    }

    /// <summary>
    /// Empty request classes like this one only give the call its wrapper element; the body has no
    /// children.
    /// </summary>
    [MessageContract(WrapperName = "GetCACertificates", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCACertificatesRequest
    {
    }

    [MessageContract(WrapperName = "GetCACertificatesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCACertificatesResponse
    {
        /// <summary>
        /// Repeated CACertificate elements; a reply with none leaves the array null rather than
        /// empty.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CACertificate")]
        public Certificate[] CACertificate;
    }

    [MessageContract(WrapperName = "GetCapabilities", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCapabilitiesRequest
    {
        /// <summary>
        /// Each requested category is its own Category element; null sends no Category element at
        /// all.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Category")]
        public CapabilityCategory[] Category;
    }

    [MessageContract(WrapperName = "GetCapabilitiesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCapabilitiesResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public Capabilities Capabilities;
    }

    [MessageContract(WrapperName = "GetCertificateInformation", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificateInformationRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "token")]
        public string CertificateID;
    }

    [MessageContract(WrapperName = "GetCertificateInformationResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificateInformationResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public CertificateInformation CertificateInformation;
    }

    [MessageContract(WrapperName = "GetCertificates", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificatesRequest
    {
    }

    [MessageContract(WrapperName = "GetCertificatesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificatesResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("NvtCertificate")]
        public Certificate[] NvtCertificate;
    }

    [MessageContract(WrapperName = "GetCertificatesStatus", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificatesStatusRequest
    {
    }

    [MessageContract(WrapperName = "GetCertificatesStatusResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetCertificatesStatusResponse
    {
        /// <summary>
        /// Same repeated CertificateStatus shape as SetCertificatesStatusRequest, so a status array
        /// read here can be sent back unchanged.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CertificateStatus")]
        public CertificateStatus[] CertificateStatus;
    }

    [MessageContract(WrapperName = "GetDot11Capabilities", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDot11CapabilitiesRequest
    {
        /// <summary>
        /// With XmlAnyElement, any XmlElement objects placed here are written as they are inside
        /// the wrapper; null sends an empty request.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;
    }

    [MessageContract(WrapperName = "GetDot11CapabilitiesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDot11CapabilitiesResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public Dot11Capabilities Capabilities;
    }

    [MessageContract(WrapperName = "GetDot1XConfigurations", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDot1XConfigurationsRequest
    {
    }

    [MessageContract(WrapperName = "GetDot1XConfigurationsResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDot1XConfigurationsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Dot1XConfiguration")]
        public Dot1XConfiguration[] Dot1XConfiguration;
    }

    [MessageContract(WrapperName = "GetDPAddresses", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDPAddressesRequest
    {
    }

    [MessageContract(WrapperName = "GetDPAddressesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetDPAddressesResponse
    {
        /// <summary>
        /// Repeated DPAddress elements, the same shape SetDPAddressesRequest sends.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("DPAddress")]
        public NetworkHost[] DPAddress;
    }

    [MessageContract(WrapperName = "GetEndpointReference", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetEndpointReferenceRequest
    {
    }

    [MessageContract(WrapperName = "GetEndpointReferenceResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetEndpointReferenceResponse
    {
        /// <summary>
        /// GUID is a plain string here, and no format is checked when it is parsed.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public string GUID;

        /// <summary>
        /// Collects any further reply elements that no named member maps, so extra XML from the
        /// device is kept rather than dropped.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlAnyElement]
        public System.Xml.XmlElement[] Any;
    }

    [MessageContract(WrapperName = "GetNetworkInterfaces", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetNetworkInterfacesRequest
    {
    }

    [MessageContract(WrapperName = "GetNetworkInterfacesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetNetworkInterfacesResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("NetworkInterfaces")]
        public NetworkInterface[] NetworkInterfaces;
    }

    [MessageContract(WrapperName = "GetNetworkProtocols", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetNetworkProtocolsRequest
    {
    }

    [MessageContract(WrapperName = "GetNetworkProtocolsResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetNetworkProtocolsResponse
    {
        /// <summary>
        /// Repeated NetworkProtocols elements, the element name SetNetworkProtocolsRequest also
        /// uses.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("NetworkProtocols")]
        public NetworkProtocol[] NetworkProtocols;
    }

    /// <summary>
    /// The class name ends in RequestRequest because the operation itself is named
    /// GetPkcs10Request; the wrapper element is still GetPkcs10Request.
    /// </summary>
    [MessageContract(WrapperName = "GetPkcs10Request", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetPkcs10RequestRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "token")]
        public string CertificateID;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        public string Subject;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        public BinaryData Attributes;
    }

    /// <summary>
    /// The reply's one member, Pkcs10Request, is BinaryData, the same type as the request's
    /// Attributes.
    /// </summary>
    [MessageContract(WrapperName = "GetPkcs10RequestResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetPkcs10RequestResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public BinaryData Pkcs10Request;
    }

    [MessageContract(WrapperName = "GetRelayOutputs", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetRelayOutputsRequest
    {
    }

    [MessageContract(WrapperName = "GetRelayOutputsResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetRelayOutputsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("RelayOutputs")]
        public RelayOutput[] RelayOutputs;
    }

    [MessageContract(WrapperName = "GetScopes", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetScopesRequest
    {
    }

    [MessageContract(WrapperName = "GetScopesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetScopesResponse
    {
        /// <summary>
        /// Scopes here is an array of Scope objects, while SetScopesRequest sends Scopes as anyURI
        /// strings, so results read here must be turned into strings before they can be set.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Scopes")]
        public Scope[] Scopes;
    }

    [MessageContract(WrapperName = "GetServices", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetServicesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public bool IncludeCapability;
    }

    [MessageContract(WrapperName = "GetServicesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetServicesResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Service")]
        public Service[] Service;
    }

    [MessageContract(WrapperName = "GetSystemBackup", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetSystemBackupRequest
    {
    }

    [MessageContract(WrapperName = "GetSystemBackupResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetSystemBackupResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("BackupFiles")]
        public BackupFile[] BackupFiles;
    }

    [MessageContract(WrapperName = "GetSystemUris", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetSystemUrisRequest
    {
    }

    /// <summary>
    /// Members follow Order 0 to 3: the log list, then SupportInfoUri, SystemBackupUri and
    /// Extension; the URIs stay as anyURI strings.
    /// </summary>
    [MessageContract(WrapperName = "GetSystemUrisResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetSystemUrisResponse
    {
        /// <summary>
        /// With XmlArrayItem and no XmlElement, this is the one list in the file with a container:
        /// a SystemLogUris element holding SystemLog items in the Namespaces.Schema namespace.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlArrayItem("SystemLog", Namespace = Namespaces.Schema, IsNullable = false)]
        public SystemLogUri[] SystemLogUris;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement(DataType = "anyURI")]
        public string SupportInfoUri;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        [XmlElement(DataType = "anyURI")]
        public string SystemBackupUri;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 3)]
        public GetSystemUrisResponseExtension Extension;
    }

    [MessageContract(WrapperName = "GetUsers", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetUsersRequest
    {
    }

    [MessageContract(WrapperName = "GetUsersResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetUsersResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("User")]
        public User[] User;
    }

    [MessageContract(WrapperName = "GetWsdlUrl", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetWsdlUrlRequest
    {
    }

    [MessageContract(WrapperName = "GetWsdlUrlResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class GetWsdlUrlResponse
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "anyURI")]
        public string WsdlUrl;
    }

    [MessageContract(WrapperName = "LoadCACertificates", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCACertificatesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CACertificate")]
        public Certificate[] CACertificate;
    }

    [MessageContract(WrapperName = "LoadCACertificatesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCACertificatesResponse
    {
    }

    [MessageContract(WrapperName = "LoadCertificates", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCertificatesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("NVTCertificate")]
        public Certificate[] NVTCertificate;
    }

    [MessageContract(WrapperName = "LoadCertificatesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCertificatesResponse
    {
    }

    [MessageContract(WrapperName = "LoadCertificateWithPrivateKey", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCertificateWithPrivateKeyRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CertificateWithPrivateKey")]
        public CertificateWithPrivateKey[] CertificateWithPrivateKey;
    }

    [MessageContract(WrapperName = "LoadCertificateWithPrivateKeyResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class LoadCertificateWithPrivateKeyResponse
    {
    }

    [MessageContract(WrapperName = "RemoveScopes", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class RemoveScopesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("ScopeItem", DataType = "anyURI")]
        public string[] ScopeItem;
    }

    [MessageContract(WrapperName = "RemoveScopesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class RemoveScopesResponse
    {
        /// <summary>
        /// Parsed with the same ScopeItem name and anyURI type as the request, so the reply's list
        /// reads back as plain strings.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("ScopeItem", DataType = "anyURI")]
        public string[] ScopeItem;
    }

    [MessageContract(WrapperName = "RestoreSystem", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class RestoreSystemRequest
    {
        /// <summary>
        /// Same repeated BackupFiles shape that GetSystemBackupResponse reads, so an array fetched
        /// there can be passed in unchanged.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("BackupFiles")]
        public BackupFile[] BackupFiles;
    }

    [MessageContract(WrapperName = "RestoreSystemResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class RestoreSystemResponse
    {
    }

    [MessageContract(WrapperName = "ScanAvailableDot11Networks", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class ScanAvailableDot11NetworksRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "token")]
        public string InterfaceToken;
    }

    [MessageContract(WrapperName = "ScanAvailableDot11NetworksResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class ScanAvailableDot11NetworksResponse
    {
        /// <summary>
        /// Each network found is a separate Networks element of type Dot11AvailableNetworks.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Networks")]
        public Dot11AvailableNetworks[] Networks;
    }

    [MessageContract(WrapperName = "SetCertificatesStatus", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetCertificatesStatusRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("CertificateStatus")]
        public CertificateStatus[] CertificateStatus;
    }

    [MessageContract(WrapperName = "SetCertificatesStatusResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetCertificatesStatusResponse
    {
    }

    [MessageContract(WrapperName = "SetDNS", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDNSRequest
    {
        /// <summary>
        /// A bool cannot be left out, so FromDHCP is always written; SearchDomain and DNSManual are
        /// omitted only when they are null.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public bool FromDHCP;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement("SearchDomain", DataType = "token")]
        public string[] SearchDomain;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        [XmlElement("DNSManual")]
        public IPAddress[] DNSManual;
    }

    [MessageContract(WrapperName = "SetDNSResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDNSResponse
    {
    }

    [MessageContract(WrapperName = "SetDPAddresses", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDPAddressesRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("DPAddress")]
        public NetworkHost[] DPAddress;
    }

    [MessageContract(WrapperName = "SetDPAddressesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDPAddressesResponse
    {
    }

    [MessageContract(WrapperName = "SetDynamicDNS", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDynamicDNSRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public DynamicDNSType Type;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement(DataType = "token")]
        public string Name;

        /// <summary>
        /// TTL is sent as xs:duration text such as PT1H for one hour; the string is not parsed or
        /// checked here.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        [XmlElement(DataType = "duration")]
        public string TTL;
    }

    [MessageContract(WrapperName = "SetDynamicDNSResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetDynamicDNSResponse
    {
    }

    [MessageContract(WrapperName = "SetHostname", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetHostnameRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "token")]
        public string Name;
    }

    [MessageContract(WrapperName = "SetHostnameResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetHostnameResponse
    {
    }

    [MessageContract(WrapperName = "SetNetworkDefaultGateway", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNetworkDefaultGatewayRequest
    {
        /// <summary>
        /// Gateways are plain token strings in two separate lists, IPv4 first by Order; either list
        /// is left out when null.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("IPv4Address", DataType = "token")]
        public string[] IPv4Address;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement("IPv6Address", DataType = "token")]
        public string[] IPv6Address;
    }

    [MessageContract(WrapperName = "SetNetworkDefaultGatewayResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNetworkDefaultGatewayResponse
    {
    }

    [MessageContract(WrapperName = "SetNetworkProtocols", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNetworkProtocolsRequest
    {
        /// <summary>
        /// The whole protocol list is sent as repeated NetworkProtocols elements; a null array
        /// sends an empty SetNetworkProtocols wrapper.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("NetworkProtocols")]
        public NetworkProtocol[] NetworkProtocols;
    }

    [MessageContract(WrapperName = "SetNetworkProtocolsResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNetworkProtocolsResponse
    {
    }

    [MessageContract(WrapperName = "SetNTP", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNTPRequest
    {
        /// <summary>
        /// Always sent; NTPManual holds NetworkHost entries and is left out when null.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        public bool FromDHCP;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement("NTPManual")]
        public NetworkHost[] NTPManual;
    }

    [MessageContract(WrapperName = "SetNTPResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetNTPResponse
    {
    }

    [MessageContract(WrapperName = "SetScopes", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetScopesRequest
    {
        /// <summary>
        /// Each string becomes one Scopes element of type anyURI.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("Scopes", DataType = "anyURI")]
        public string[] Scopes;
    }

    [MessageContract(WrapperName = "SetScopesResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetScopesResponse
    {
    }

    [MessageContract(WrapperName = "SetUser", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetUserRequest
    {
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement("User")]
        public User[] User;
    }

    [MessageContract(WrapperName = "SetUserResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class SetUserResponse
    {
    }

    [MessageContract(WrapperName = "StartFirmwareUpgrade", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class StartFirmwareUpgradeRequest
    {
    }

    [MessageContract(WrapperName = "StartFirmwareUpgradeResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class StartFirmwareUpgradeResponse
    {
        /// <summary>
        /// UploadUri, UploadDelay and ExpectedDownTime arrive in that order. The two durations stay
        /// as xs:duration text such as PT30S, so the caller must parse them, for instance with
        /// XmlConvert.ToTimeSpan.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "anyURI")]
        public string UploadUri;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement(DataType = "duration")]
        public string UploadDelay;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 2)]
        [XmlElement(DataType = "duration")]
        public string ExpectedDownTime;
    }

    [MessageContract(WrapperName = "StartSystemRestore", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class StartSystemRestoreRequest
    {
    }

    [MessageContract(WrapperName = "StartSystemRestoreResponse", WrapperNamespace = Namespaces.Device, IsWrapped = true)]
    public class StartSystemRestoreResponse
    {
        /// <summary>
        /// Same UploadUri and ExpectedDownTime shape as the firmware upgrade reply, without
        /// UploadDelay.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.Device, Order = 0)]
        [XmlElement(DataType = "anyURI")]
        public string UploadUri;

        [MessageBodyMember(Namespace = Namespaces.Device, Order = 1)]
        [XmlElement(DataType = "duration")]
        public string ExpectedDownTime;
    }
}
