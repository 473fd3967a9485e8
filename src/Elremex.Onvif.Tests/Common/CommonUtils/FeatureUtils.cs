/*
 * Checks a device feature list for one feature, treating a null list as lacking it instead of
 * throwing.
 */
using System.Collections.Generic;
using System.Linq;
using Elremex.Onvif.Tests.Definitions.Enums;

namespace Elremex.Onvif.Tests.Common.CommonUtils
{
    public static class FeatureUtils
    {
        /// <summary>
        /// 设备功能中是否有 feature
        /// </summary>
        public static bool ContainsFeature(IEnumerable<Feature> features, Feature feature)
        {
            return features != null && features.Contains(feature);
        }
    }
}
