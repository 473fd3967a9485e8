/*
 * Maps the DeviceIO schema types onto plain classes for XmlSerializer. Four configuration classes
 * share ConfigurationEntity's token, name and use count. Each has an Options class that lists the
 * tokens and ranges a device will accept. Entity classes derive from DeviceEntity and add their
 * own properties. Some types live in the schema namespace and others in the DeviceIO namespace,
 * and their qualified XML names depend on that split.
 */
namespace Elremex.Onvif.Proxies.Onvif
{
    using System.Xml;
    using System.Xml.Serialization;

    // The schema types of the DeviceIO service (DeviceIOPort) and the device entities of DeviceEntity's XmlInclude list.

    [XmlType(Namespace = Namespaces.Schema)]
    public class ConfigurationEntity
    {
        /// <summary>
        /// token is an XML attribute while Name and UseCount are child elements. XmlSerializer
        /// writes base-class members before a derived class's own, so every derived configuration
        /// starts with Name and then UseCount.
        /// </summary>
        [XmlAttribute]
        public string token { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// UseCount is a value type and is always written; when the element is missing on read it
        /// stays 0, which looks the same as an explicit zero.
        /// </summary>
        public int UseCount { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioOutputConfiguration : ConfigurationEntity
    {
        public string OutputToken { get; set; }

        /// <summary>
        /// SendPrimacy is kept as raw anyURI text; nothing here checks it against the values in
        /// SendPrimacyOptions.
        /// </summary>
        [XmlElement(DataType = "anyURI")]
        public string SendPrimacy { get; set; }

        public int OutputLevel { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioSourceConfiguration : ConfigurationEntity
    {
        public string SourceToken { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoOutputConfiguration : ConfigurationEntity
    {
        public string OutputToken { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoSourceConfiguration : ConfigurationEntity
    {
        public string SourceToken { get; set; }

        /// <summary>
        /// A null Bounds is left out of the XML entirely rather than written as an empty element.
        /// </summary>
        public IntRectangle Bounds { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IntRectangle
    {
        /// <summary>
        /// The attribute names are lowercase to match the wire names exactly; renaming a property
        /// changes the attribute it reads and writes.
        /// </summary>
        [XmlAttribute]
        public int x { get; set; }

        [XmlAttribute]
        public int y { get; set; }

        [XmlAttribute]
        public int width { get; set; }

        [XmlAttribute]
        public int height { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IntRange
    {
        public int Min { get; set; }

        public int Max { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioOutputConfigurationOptions
    {
        /// <summary>
        /// These token lists are flattened arrays, so each available token is a separate
        /// OutputTokensAvailable element.
        /// </summary>
        [XmlElement("OutputTokensAvailable")]
        public string[] OutputTokensAvailable { get; set; }

        [XmlElement("SendPrimacyOptions", DataType = "anyURI")]
        public string[] SendPrimacyOptions { get; set; }

        /// <summary>
        /// OutputLevelRange is a range of allowed values; nothing here checks that OutputLevel
        /// falls inside it.
        /// </summary>
        public IntRange OutputLevelRange { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioSourceConfigurationOptions
    {
        [XmlElement("InputTokensAvailable")]
        public string[] InputTokensAvailable { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoOutputConfigurationOptions
    {
        /// <summary>
        /// This class maps no named members, so [XmlAnyElement] collects every child element as raw
        /// XmlElement nodes for the caller to inspect.
        /// </summary>
        [XmlAnyElement]
        public XmlElement[] Any { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoSourceConfigurationOptions
    {
        public IntRectangleRange BoundsRange { get; set; }

        [XmlElement("VideoSourceTokensAvailable")]
        public string[] VideoSourceTokensAvailable { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class IntRectangleRange
    {
        /// <summary>
        /// Each range matches one field of IntRectangle: XRange limits x, YRange limits y,
        /// WidthRange limits width and HeightRange limits height.
        /// </summary>
        public IntRange XRange { get; set; }

        public IntRange YRange { get; set; }

        public IntRange WidthRange { get; set; }

        public IntRange HeightRange { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoResolution
    {
        public int Width { get; set; }

        public int Height { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioOutput : DeviceEntity
    {
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class AudioSource : DeviceEntity
    {
        public int Channels { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoSource : DeviceEntity
    {
        public float Framerate { get; set; }

        public VideoResolution Resolution { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class VideoOutput : DeviceEntity
    {
        public VideoResolution Resolution { get; set; }

        public float RefreshRate { get; set; }

        public float AspectRatio { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class PTZNode : DeviceEntity
    {
        public string Name { get; set; }

        public int MaximumNumberOfPresets { get; set; }

        public bool HomeSupported { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public class DigitalInput : DeviceEntity
    {
        /// <summary>
        /// IdleState is an attribute, not an element, and its enum member names are the literal
        /// wire values.
        /// </summary>
        [XmlAttribute]
        public DigitalIdleState IdleState { get; set; }
    }

    [XmlType(Namespace = Namespaces.Schema)]
    public enum DigitalIdleState
    {
        closed,
        open
    }

    /// <summary>
    /// SerialPort is typed in the DeviceIO namespace, while the other entities here use the schema
    /// namespace.
    /// </summary>
    [XmlType(Namespace = Namespaces.DeviceIO)]
    public class SerialPort : DeviceEntity
    {
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public class RelayOutputOptions
    {
        [XmlAttribute]
        public string token { get; set; }

        /// <summary>
        /// Mode is a flattened list of the relay modes the device supports, and DelayTimes is a
        /// single string.
        /// </summary>
        [XmlElement("Mode")]
        public RelayMode[] Mode { get; set; }

        public string DelayTimes { get; set; }

        public bool Discrete { get; set; }
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public class SerialData
    {
        /// <summary>
        /// Two [XmlElement] choices map one property. A byte array is written as Binary in base64
        /// and a string as String, and on read the element name decides which type Item holds.
        /// Assigning any other type makes serialization fail.
        /// </summary>
        [XmlElement("Binary", typeof(byte[]), DataType = "base64Binary")]
        [XmlElement("String", typeof(string))]
        public object Item { get; set; }
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public class SerialPortConfiguration
    {
        [XmlAttribute]
        public string token { get; set; }

        [XmlAttribute]
        public SerialPortType type { get; set; }

        public int BaudRate { get; set; }

        public ParityBit ParityBit { get; set; }

        public int CharacterLength { get; set; }

        /// <summary>
        /// StopBit is a float so that fractional stop bits such as 1.5 can be expressed.
        /// </summary>
        public float StopBit { get; set; }
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public enum SerialPortType
    {
        RS232,
        RS422HalfDuplex,
        RS422FullDuplex,
        RS485HalfDuplex,
        RS485FullDuplex,
        Generic
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public enum ParityBit
    {
        None,
        Even,
        Odd,
        Mark,
        Space,
        Extended
    }

    [XmlType(Namespace = Namespaces.DeviceIO)]
    public class SerialPortConfigurationOptions
    {
        [XmlAttribute]
        public string token { get; set; }

        /// <summary>
        /// [XmlArrayItem] keeps a BaudRateList wrapper element with one Items child per value, and
        /// those Items are in the schema namespace.
        /// </summary>
        [XmlArrayItem("Items", Namespace = Namespaces.Schema)]
        public int[] BaudRateList { get; set; }

        /// <summary>
        /// Unlike the other three lists, ParityBitList sets no item namespace, so its Items
        /// elements take the namespace of the enclosing element.
        /// </summary>
        [XmlArrayItem("Items")]
        public ParityBit[] ParityBitList { get; set; }

        [XmlArrayItem("Items", Namespace = Namespaces.Schema)]
        public int[] CharacterLengthList { get; set; }

        [XmlArrayItem("Items", Namespace = Namespaces.Schema)]
        public float[] StopBitList { get; set; }
    }

    /// <summary>
    /// XmlType renames the schema type to Capabilities. All counts are value-type attributes, so
    /// they are always written, and a count the device omits reads back as 0.
    /// </summary>
    [XmlType("Capabilities", Namespace = Namespaces.DeviceIO)]
    public class IOServiceCapabilities
    {
        [XmlAttribute]
        public int VideoSources { get; set; }

        [XmlAttribute]
        public int VideoOutputs { get; set; }

        [XmlAttribute]
        public int AudioSources { get; set; }

        [XmlAttribute]
        public int AudioOutputs { get; set; }

        [XmlAttribute]
        public int RelayOutputs { get; set; }

        [XmlAttribute]
        public int SerialPorts { get; set; }

        [XmlAttribute]
        public int DigitalInputs { get; set; }
    }
}
