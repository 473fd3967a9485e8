/*
 * Defines the SOAP message contracts for the DeviceIO service operations, one request class and
 * one response class per operation. Each contract wraps its body members in an element named after
 * the operation in the DeviceIO namespace. A request carries the token or configuration the
 * operation needs, and a response carries data types defined in the neighbouring type files. Some
 * contracts have no body members at all. For a request this sends an empty call; for a response it
 * means the operation returns nothing but a reply.
 */
namespace Elremex.Onvif.Proxies.Onvif
{
    using System.ServiceModel;
    using System.Xml.Serialization;

    /// <summary>
    /// IsWrapped puts all body members inside one element named by WrapperName in the DeviceIO
    /// namespace. The device matches the operation on that wrapper name, not on the class name. So
    /// renaming the class changes nothing on the wire, but editing WrapperName changes which
    /// operation the message invokes.
    /// </summary>
    [MessageContract(WrapperName = "GetAudioOutputConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputConfigurationRequest
    {
        /// <summary>
        /// Order fixes where each member sits inside the wrapper; here the token is the only
        /// element, so it is written first and alone.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string AudioOutputToken;
    }

    /// <summary>
    /// The response wrapper name is the request's name with Response appended, and its single
    /// member is the configuration object itself.
    /// </summary>
    [MessageContract(WrapperName = "GetAudioOutputConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputConfigurationResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioOutputConfiguration AudioOutputConfiguration;
    }

    /// <summary>
    /// The Options calls use the same token as the matching Get call but return the set of allowed
    /// values rather than the current configuration.
    /// </summary>
    [MessageContract(WrapperName = "GetAudioOutputConfigurationOptions", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputConfigurationOptionsRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string AudioOutputToken;
    }

    [MessageContract(WrapperName = "GetAudioOutputConfigurationOptionsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputConfigurationOptionsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioOutputConfigurationOptions AudioOutputOptions;
    }

    /// <summary>
    /// This contract has no body members, so the request on the wire is just an empty
    /// GetAudioOutputs wrapper element.
    /// </summary>
    [MessageContract(WrapperName = "GetAudioOutputs", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputsRequest1
    {
    }

    [MessageContract(WrapperName = "GetAudioOutputsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioOutputsResponse1
    {
        /// <summary>
        /// Under XmlSerializer formatting, [XmlElement] flattens the array: each token becomes its
        /// own Token element directly under the wrapper, with no enclosing array element. A device
        /// listing two outputs therefore sends two sibling Token elements.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("Token")]
        public string[] Token;
    }

    [MessageContract(WrapperName = "GetAudioSourceConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourceConfigurationRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string AudioSourceToken;
    }

    [MessageContract(WrapperName = "GetAudioSourceConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourceConfigurationResponse
    {
        /// <summary>
        /// Source and output configuration calls mirror each other; only the token name and the
        /// configuration type differ.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioSourceConfiguration AudioSourceConfiguration;
    }

    [MessageContract(WrapperName = "GetAudioSourceConfigurationOptions", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourceConfigurationOptionsRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string AudioSourceToken;
    }

    [MessageContract(WrapperName = "GetAudioSourceConfigurationOptionsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourceConfigurationOptionsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioSourceConfigurationOptions AudioSourceOptions;
    }

    /// <summary>
    /// Like GetAudioOutputs, this is a parameterless list call that returns only tokens, not full
    /// AudioSource entities.
    /// </summary>
    [MessageContract(WrapperName = "GetAudioSources", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourcesRequest1
    {
    }

    [MessageContract(WrapperName = "GetAudioSourcesResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetAudioSourcesResponse1
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("Token")]
        public string[] Token;
    }

    [MessageContract(WrapperName = "GetDigitalInputs", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetDigitalInputsRequest
    {
    }

    [MessageContract(WrapperName = "GetDigitalInputsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetDigitalInputsResponse
    {
        /// <summary>
        /// Unlike the audio list calls, this returns whole DigitalInput entities, one flattened
        /// DigitalInputs element per input.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("DigitalInputs")]
        public DigitalInput[] DigitalInputs;
    }

    [MessageContract(WrapperName = "GetRelayOutputOptions", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetRelayOutputOptionsRequest
    {
        /// <summary>
        /// The request names one relay output by token.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string RelayOutputToken;
    }

    [MessageContract(WrapperName = "GetRelayOutputOptionsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetRelayOutputOptionsResponse
    {
        /// <summary>
        /// The response member is an array of flattened RelayOutputOptions elements, so the reply
        /// can describe more than one relay even though the request carries a single token.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("RelayOutputOptions")]
        public RelayOutputOptions[] RelayOutputOptions;
    }

    [MessageContract(WrapperName = "GetRelayOutputs", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetRelayOutputsRequest1
    {
    }

    [MessageContract(WrapperName = "GetRelayOutputsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetRelayOutputsResponse1
    {
        /// <summary>
        /// Each relay arrives as a full RelayOutput entity that includes its current Properties, so
        /// no per-relay Get call is needed.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("RelayOutputs")]
        public RelayOutput[] RelayOutputs;
    }

    [MessageContract(WrapperName = "GetSerialPorts", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetSerialPortsRequest
    {
    }

    [MessageContract(WrapperName = "GetSerialPortsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetSerialPortsResponse
    {
        /// <summary>
        /// The element name is the singular SerialPort even though the member holds every port,
        /// because [XmlElement] names each repeated item.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("SerialPort")]
        public SerialPort[] SerialPort;
    }

    /// <summary>
    /// The video output and video source calls repeat the audio pattern: a token-keyed Get, a
    /// token-keyed Get Options, and a list call.
    /// </summary>
    [MessageContract(WrapperName = "GetVideoOutputConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputConfigurationRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string VideoOutputToken;
    }

    [MessageContract(WrapperName = "GetVideoOutputConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputConfigurationResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoOutputConfiguration VideoOutputConfiguration;
    }

    [MessageContract(WrapperName = "GetVideoOutputConfigurationOptions", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputConfigurationOptionsRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string VideoOutputToken;
    }

    [MessageContract(WrapperName = "GetVideoOutputConfigurationOptionsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputConfigurationOptionsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoOutputConfigurationOptions VideoOutputConfigurationOptions;
    }

    [MessageContract(WrapperName = "GetVideoOutputs", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputsRequest
    {
    }

    [MessageContract(WrapperName = "GetVideoOutputsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoOutputsResponse
    {
        /// <summary>
        /// Unlike GetVideoSources, this list returns full VideoOutput entities rather than bare
        /// tokens.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("VideoOutputs")]
        public VideoOutput[] VideoOutputs;
    }

    [MessageContract(WrapperName = "GetVideoSourceConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourceConfigurationRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string VideoSourceToken;
    }

    [MessageContract(WrapperName = "GetVideoSourceConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourceConfigurationResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoSourceConfiguration VideoSourceConfiguration;
    }

    [MessageContract(WrapperName = "GetVideoSourceConfigurationOptions", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourceConfigurationOptionsRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string VideoSourceToken;
    }

    [MessageContract(WrapperName = "GetVideoSourceConfigurationOptionsResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourceConfigurationOptionsResponse
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoSourceConfigurationOptions VideoSourceConfigurationOptions;
    }

    [MessageContract(WrapperName = "GetVideoSources", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourcesRequest1
    {
    }

    [MessageContract(WrapperName = "GetVideoSourcesResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class GetVideoSourcesResponse1
    {
        /// <summary>
        /// Only source tokens come back here, and the resolution and frame rate of a source are not
        /// part of this reply.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        [XmlElement("Token")]
        public string[] Token;
    }

    /// <summary>
    /// The five members are written in Order 0 through 4, so the device receives Token, SerialData,
    /// TimeOut, DataLength and Delimiter in that sequence. Inserting a member means renumbering the
    /// ones after it.
    /// </summary>
    [MessageContract(WrapperName = "SendReceiveSerialCommand", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SendReceiveSerialCommandRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string Token;

        /// <summary>
        /// SerialData holds either a binary or a string payload, and its runtime type chooses which
        /// element is written.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public SerialData SerialData;

        /// <summary>
        /// TimeOut, DataLength and Delimiter are plain strings, so whatever text is assigned is
        /// sent as is; the caller must format them the way the device's schema expects.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 2)]
        public string TimeOut;

        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 3)]
        public string DataLength;

        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 4)]
        public string Delimiter;
    }

    [MessageContract(WrapperName = "SendReceiveSerialCommandResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SendReceiveSerialCommandResponse
    {
        /// <summary>
        /// The reply reuses SerialData, so the caller must check whether Item came back as a byte
        /// array or a string.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public SerialData SerialData;
    }

    [MessageContract(WrapperName = "SetAudioOutputConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetAudioOutputConfigurationRequest
    {
        /// <summary>
        /// The request has no separate token member; the only token it carries is the one
        /// Configuration inherits from ConfigurationEntity.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioOutputConfiguration Configuration;

        /// <summary>
        /// ForcePersistence is a non-nullable bool, so it is always written, as false when the
        /// caller leaves it unset.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public bool ForcePersistence;
    }

    /// <summary>
    /// The empty wrapper is the whole reply; success shows only as the absence of a SOAP fault.
    /// </summary>
    [MessageContract(WrapperName = "SetAudioOutputConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetAudioOutputConfigurationResponse
    {
    }

    [MessageContract(WrapperName = "SetAudioSourceConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetAudioSourceConfigurationRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public AudioSourceConfiguration Configuration;

        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public bool ForcePersistence;
    }

    [MessageContract(WrapperName = "SetAudioSourceConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetAudioSourceConfigurationResponse
    {
    }

    [MessageContract(WrapperName = "SetRelayOutputState", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetRelayOutputStateRequest
    {
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public string RelayOutputToken;

        /// <summary>
        /// RelayLogicalState is written by its member name, so the element text is active or
        /// inactive.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public RelayLogicalState LogicalState;
    }

    [MessageContract(WrapperName = "SetRelayOutputStateResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetRelayOutputStateResponse
    {
    }

    [MessageContract(WrapperName = "SetVideoOutputConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetVideoOutputConfigurationRequest
    {
        /// <summary>
        /// The video Set calls have the same shape as the audio ones: a configuration object
        /// followed by ForcePersistence.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoOutputConfiguration Configuration;

        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public bool ForcePersistence;
    }

    [MessageContract(WrapperName = "SetVideoOutputConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetVideoOutputConfigurationResponse
    {
    }

    [MessageContract(WrapperName = "SetVideoSourceConfiguration", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetVideoSourceConfigurationRequest
    {
        /// <summary>
        /// VideoSourceConfiguration carries Bounds, so setting it can move or resize the source's
        /// window as well as rename it.
        /// </summary>
        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 0)]
        public VideoSourceConfiguration Configuration;

        [MessageBodyMember(Namespace = Namespaces.DeviceIO, Order = 1)]
        public bool ForcePersistence;
    }

    [MessageContract(WrapperName = "SetVideoSourceConfigurationResponse", WrapperNamespace = Namespaces.DeviceIO, IsWrapped = true)]
    public class SetVideoSourceConfigurationResponse
    {
    }
}
