/*
 * Selects the test cases whose required features all pass FeatureUtils.ContainsFeature against the
 * supplied features. When conformance is requested, only Must-level tests are considered. Results
 * keep input order in a new list.
 */
using System.Collections.Generic;
using System.Linq;
using Elremex.Onvif.Tests.Definitions.Data;

namespace Elremex.Onvif.Tests.Engine
{
	class ConformanceLogicHandler
	{
		public static List<TestInfo> GetTestsByFeatures(IEnumerable<TestInfo> allTestCases, IEnumerable<Definitions.Enums.Feature> features, bool conformance)
		{
			List<TestInfo> testsByFeature = new List<TestInfo>();

			IEnumerable<TestInfo> testsToBeChecked = null;

			if (conformance)
			{
				testsToBeChecked = allTestCases.Where(test => test.RequirementLevel == Definitions.Enums.RequirementLevel.Must);
			}
			else
			{
				testsToBeChecked = allTestCases;
			}

			foreach (TestInfo testInfo in testsToBeChecked)
			{
				// A test with no required features keeps this true, so it is included.
				bool necessaryFeatureSupport = true;
				foreach (Definitions.Enums.Feature feature in testInfo.RequiredFeatures)
				{
					if (!Common.CommonUtils.FeatureUtils.ContainsFeature(features, feature))
					{
						necessaryFeatureSupport = false;
						// One unsupported feature excludes the test, so the remaining features
						// need no check.
						break;
					}
				}

				if (necessaryFeatureSupport)
				{
					testsByFeature.Add(testInfo);
				}
			}

			return testsByFeature;
		}
	}
}
