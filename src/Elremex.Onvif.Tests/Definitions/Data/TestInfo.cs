/*
 * Holds one test case; RequiredFeatures starts as an empty list rather than null, meaning no
 * required features until it is filled.
 */
using System.Collections.Generic;
using Elremex.Onvif.Tests.Definitions.Enums;

namespace Elremex.Onvif.Tests.Definitions.Data
{
    /// <summary>
    /// 测试用例：名称、要求等级、需要的设备功能
    /// </summary>
    public class TestInfo
    {
        public string Name { get; set; }

        public RequirementLevel RequirementLevel { get; set; }

        public List<Feature> RequiredFeatures { get; set; } = new List<Feature>();
    }
}
