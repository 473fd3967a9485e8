using System.Collections.Generic;
using System.Linq;
using Elremex.Onvif.Tests.Definitions.Data;
using Elremex.Onvif.Tests.Definitions.Enums;
using Elremex.Onvif.Tests.Engine;
using Xunit;

namespace ElviNex.Tests
{
    public class ConformanceTests
    {
        [Fact]
        public void KeepsTheTestsWhoseFeaturesTheDeviceHasAndWithConformanceOnlyTheMustOnes()
        {
            // "any" needs no features, so it is always kept. "ipv6" needs IPv6, which the device
            // lacks.
            List<TestInfo> tests = new List<TestInfo>
            {
                new TestInfo { Name = "hostname", RequirementLevel = RequirementLevel.Must, RequiredFeatures = { Feature.DeviceService } },
                new TestInfo { Name = "ntp", RequirementLevel = RequirementLevel.Should, RequiredFeatures = { Feature.DeviceService, Feature.NTP } },
                new TestInfo { Name = "ipv6", RequirementLevel = RequirementLevel.Must, RequiredFeatures = { Feature.DeviceService, Feature.IPv6 } },
                new TestInfo { Name = "any", RequirementLevel = RequirementLevel.Optional }
            };
            Feature[] device = { Feature.DeviceService, Feature.NTP };

            // Without conformance, every test whose features the device has is kept, in input
            // order. With conformance, only the Must ones are kept.
            Assert.Equal(new[] { "hostname", "ntp", "any" }, ConformanceLogicHandler.GetTestsByFeatures(tests, device, false).Select(t => t.Name));
            Assert.Equal(new[] { "hostname" }, ConformanceLogicHandler.GetTestsByFeatures(tests, device, true).Select(t => t.Name));
        }
    }
}
