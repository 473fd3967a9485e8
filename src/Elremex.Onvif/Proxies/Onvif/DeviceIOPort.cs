namespace Elremex.Onvif.Proxies.Onvif {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Duplex {
        
        Full,
        
        Half,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11Cipher {
        
        CCMP,
        
        TKIP,
        
        Any,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11StationMode {
        
        [System.Xml.Serialization.XmlEnumAttribute("Ad-hoc")]
        Adhoc = 0,
        
        Extended = 2,
        
        Infrastructure = 1,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11AuthAndMangementSuite {
        
        None,
        
        Dot1X,
        
        PSK,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11SecurityMode {
        
        None,
        
        WEP,
        
        PSK,
        
        Dot1X,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum Dot11SignalStrength {
        
        Bad = 2,
        
        Extended = 5,
        
        Good = 3,
        
        None = 0,
        
        [System.Xml.Serialization.XmlEnumAttribute("Very Bad")]
        VeryBad = 1,
        
        [System.Xml.Serialization.XmlEnumAttribute("Very Good")]
        VeryGood = 4,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum DynamicDNSType {
        
        NoUpdate,
        
        ClientUpdates,
        
        ServerUpdates,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum EFlipMode {
        
        OFF,
        
        ON,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum ExposureMode {

        AUTO,
        
        MANUAL,
    }
 
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum H264Profile {
        
        Baseline,
        
        Main,
        
        Extended,
        
        High,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum IPAddressFilterType {
        
        Allow,
        
        Deny,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum IPType {
        
        IPv4,
        
        IPv6,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum IPv6DHCPConfiguration {
        
        Auto,
        
        Stateful,
        
        Stateless,
        
        Off,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum ImageStabilizationMode {
        
        OFF,
        
        ON,
        
        AUTO,
        
        Extended,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum IrCutFilterMode {
        
        ON,
        
        OFF,
        
        AUTO,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum DiscoveryMode {
        
        Discoverable,
        
        NonDiscoverable,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum ExposurePriority {
        
        LowNoise,
        
        FrameRate,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("svcutil", "3.0.4506.2152")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.onvif.org/ver10/schema")]
    public enum FactoryDefaultType {
        
        Hard,
        
        Soft,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.onvif.org/ver10/deviceIO/wsdl", ConfigurationName="DeviceIOPort")]
    public interface DeviceIOPort
    {
        
        // CODEGEN: Generating message contract since element name AudioOutputConfiguration from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AudioOutputConfiguration")]
        GetAudioOutputConfigurationResponse GetAudioOutputConfiguration(GetAudioOutputConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name AudioOutputOptions from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AudioOutputOptions")]
        GetAudioOutputConfigurationOptionsResponse GetAudioOutputConfigurationOptions(GetAudioOutputConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        GetAudioOutputsResponse1 GetAudioOutputs(GetAudioOutputsRequest1 request);

        // CODEGEN: Generating message contract since element name AudioSourceConfiguration from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AudioSourceConfiguration")]
        GetAudioSourceConfigurationResponse GetAudioSourceConfiguration(GetAudioSourceConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name AudioSourceOptions from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="AudioSourceOptions")]
        GetAudioSourceConfigurationOptionsResponse GetAudioSourceConfigurationOptions(GetAudioSourceConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetAudioSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        GetAudioSourcesResponse1 GetAudioSources(GetAudioSourcesRequest1 request);

        // CODEGEN: Generating message contract since element name DigitalInputs from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetDigitalInputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="DigitalInputs")]
        GetDigitalInputsResponse GetDigitalInputs(GetDigitalInputsRequest request);
        
        // CODEGEN: Generating message contract since element name RelayOutputOptions from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="RelayOutputOptions")]
        GetRelayOutputOptionsResponse GetRelayOutputOptions(GetRelayOutputOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetRelayOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        GetRelayOutputsResponse1 GetRelayOutputs(GetRelayOutputsRequest1 request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SerialPortConfiguration")]
        SerialPortConfiguration GetSerialPortConfiguration(string SerialPortToken);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPortConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SerialPortOptions")]
        SerialPortConfigurationOptions GetSerialPortConfigurationOptions(string SerialPortToken);
        
        // CODEGEN: Generating message contract since element name SerialPort from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetSerialPorts", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="SerialPort")]
        GetSerialPortsResponse GetSerialPorts(GetSerialPortsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetServiceCapabilities", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="Capabilities")]
        IOServiceCapabilities GetServiceCapabilities();
        
        // CODEGEN: Generating message contract since element name VideoOutputConfiguration from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="VideoOutputConfiguration")]
        GetVideoOutputConfigurationResponse GetVideoOutputConfiguration(GetVideoOutputConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name VideoOutputConfigurationOptions from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="VideoOutputConfigurationOptions")]
        GetVideoOutputConfigurationOptionsResponse GetVideoOutputConfigurationOptions(GetVideoOutputConfigurationOptionsRequest request);
        
        // CODEGEN: Generating message contract since element name VideoOutputs from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoOutputs", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="VideoOutputs")]
        GetVideoOutputsResponse GetVideoOutputs(GetVideoOutputsRequest request);

        // CODEGEN: Generating message contract since element name VideoSourceConfiguration from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="VideoSourceConfiguration")]
        GetVideoSourceConfigurationResponse GetVideoSourceConfiguration(GetVideoSourceConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name VideoSourceConfigurationOptions from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSourceConfigurationOptions", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        [return: System.ServiceModel.MessageParameterAttribute(Name="VideoSourceConfigurationOptions")]
        GetVideoSourceConfigurationOptionsResponse GetVideoSourceConfigurationOptions(GetVideoSourceConfigurationOptionsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/GetVideoSources", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        GetVideoSourcesResponse1 GetVideoSources(GetVideoSourcesRequest1 request);

        // CODEGEN: Generating message contract since element name SendReceiveSerialCommandResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SendReceiveSerialCommand", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SendReceiveSerialCommandResponse SendReceiveSerialCommand(SendReceiveSerialCommandRequest request);
        
        // CODEGEN: Generating message contract since element name SetAudioOutputConfigurationResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SetAudioOutputConfigurationResponse SetAudioOutputConfiguration(SetAudioOutputConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name SetAudioSourceConfigurationResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetAudioSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SetAudioSourceConfigurationResponse SetAudioSourceConfiguration(SetAudioSourceConfigurationRequest request);

        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputSettings", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        void SetRelayOutputSettings(RelayOutput RelayOutput);
        
        // CODEGEN: Generating message contract since element name SetRelayOutputStateResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetRelayOutputState", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SetRelayOutputStateResponse SetRelayOutputState(SetRelayOutputStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetSerialPortConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        void SetSerialPortConfiguration(SerialPortConfiguration SerialPortConfiguration, bool ForcePersistance);

        // CODEGEN: Generating message contract since element name SetVideoOutputConfigurationResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoOutputConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SetVideoOutputConfigurationResponse SetVideoOutputConfiguration(SetVideoOutputConfigurationRequest request);
        
        // CODEGEN: Generating message contract since element name SetVideoSourceConfigurationResponse from namespace http://www.onvif.org/ver10/deviceIO/wsdl is not marked nillable
        [System.ServiceModel.OperationContractAttribute(Action="http://www.onvif.org/ver10/deviceio/wsdl/SetVideoSourceConfiguration", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute()]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.DeviceEntity))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(Elremex.Onvif.Proxies.Onvif.ConfigurationEntity))]
        SetVideoSourceConfigurationResponse SetVideoSourceConfiguration(SetVideoSourceConfigurationRequest request);
    }
}
