/*
 * Lists the device features a test case can require and the three requirement levels. Neither enum
 * sets explicit values, so Discovery and Must are 0 and each later member counts up by one.
 */
namespace Elremex.Onvif.Tests.Definitions.Enums
{
    /// <summary>
    /// 设备功能（测试用例需要的功能）
    /// </summary>
    public enum Feature
    {
        Discovery,
        DeviceService,
        MediaService,
        PTZService,
        EventsService,
        DeviceIoService,
        WSUsernameToken,
        HttpDigest,
        NTP,
        IPv6,
        ZeroConfiguration,
        DynamicDNS,
        SystemLogging,
        RelayOutputs,
        Snapshot,
        RTSPStreaming
    }

    /// <summary>
    /// 测试用例的要求等级
    /// </summary>
    public enum RequirementLevel
    {
        Must,
        Should,
        Optional
    }
}
