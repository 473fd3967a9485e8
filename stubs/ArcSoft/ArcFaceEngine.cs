// Stand-in for the ArcSoft face engine and its C# binding. The engine is licence-checked:
// initEngine activates it online with appId/sdkKey/activeKey, and that activation always
// refuses here (no licence exists), so initEngine throws and every engine call answers
// NOT_ACTIVATED. No key passes the check.
using System;
using System.Runtime.InteropServices;

namespace Arcface
{
    public static class ArcPublicParams
    {
        public const int NSCALE = 16;
        public const int FACENUM = 5;
        public const int FACE_FEATURE_SIZE = 1032;

        /// <summary>Activation refused: the licence server does not grant this appId/sdkKey.</summary>
        public const int ACTIVATION_REFUSED = 90114;

        /// <summary>The engine was used before a successful activation.</summary>
        public const int NOT_ACTIVATED = 90115;
    }

    public static class ASFDetectMode
    {
        public const uint ASF_DETECT_MODE_VIDEO = 0x00000000;
        public const uint ASF_DETECT_MODE_IMAGE = 0xFFFFFFFF;
    }

    public enum ASFOrientPriority
    {
        ASF_OP_0_ONLY = 0x1,
        ASF_OP_ALL_OUT = 0x5
    }

    public enum ASFEngineProperty
    {
        ASF_FACE_DETECT = 0x1,
        ASF_FACERECOGNITION = 0x4,
        ASF_LIVENESS = 0x80,
        ASF_IR_LIVENESS = 0x400
    }

    public enum ASFCompareModel
    {
        ASF_LIFE_PHOTO = 0x1,
        ASF_ID_PHOTO = 0x2
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MRECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ASFSingleFaceInfo
    {
        public MRECT faceRect;
        public int faceOrient;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ASFLivenessInfo
    {
        public IntPtr isLive;
        public int num;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ASFFaceFeature
    {
        public IntPtr feature;
        public int featureSize;
    }

    public class ArcFaceEngineHandle
    {
        public static string appId;
        public static string sdkKey;
        public static string activeKey;

        public IntPtr arcEngineHandle;

        /// <summary>
        /// Activates the SDK and creates the main engine; throws when activation is refused.
        /// </summary>
        public void initEngine(uint detectMode)
        {
            int ret = ArcFaceEngine.ASFOnlineActivation(appId, sdkKey, activeKey);
            if (ret != 0)
            {
                throw new InvalidOperationException("ArcSoft activation refused, code " + ret);
            }
        }

        public int setLivenessThreshold(float rgbThreshold, float irThreshold)
        {
            return arcEngineHandle == IntPtr.Zero ? ArcPublicParams.NOT_ACTIVATED : 0;
        }

        public IntPtr createArcEngine(uint detectMode, ASFOrientPriority orient, int scale, int faceNum, ASFEngineProperty mask)
        {
            return IntPtr.Zero;
        }
    }

    public static class ArcFaceEngine
    {
        /// <summary>
        /// Online activation; the licence server refuses every key.
        /// </summary>
        public static int ASFOnlineActivation(string appId, string sdkKey, string activeKey)
        {
            return ArcPublicParams.ACTIVATION_REFUSED;
        }

        public static int PreDetectFaceBui(IntPtr hEngine, IntPtr mat, ASFSingleFaceInfo faceInfo, ref int faceId)
        {
            return ArcPublicParams.NOT_ACTIVATED;
        }

        public static int FaceASFProcessDetectingInVivoIR(IntPtr hEngine, ASFSingleFaceInfo faceInfo, IntPtr mat, ASFLivenessInfo livenessInfo)
        {
            return ArcPublicParams.NOT_ACTIVATED;
        }

        public static int PreExtractFeatureBui(IntPtr hEngine, IntPtr mat, IntPtr feature, ASFSingleFaceInfo faceInfo)
        {
            return ArcPublicParams.NOT_ACTIVATED;
        }

        public static int FacePairMatchingBui(IntPtr hEngine, IntPtr mat, ASFSingleFaceInfo faceInfo, ASFFaceFeature feature, ASFCompareModel compareModel, ref float similar)
        {
            return ArcPublicParams.NOT_ACTIVATED;
        }

        public static int FacePairMatching(IntPtr hEngine, ref float similar, ASFFaceFeature feature1, ASFFaceFeature feature2, ASFCompareModel compareModel)
        {
            return ArcPublicParams.NOT_ACTIVATED;
        }

        public static int UnInitEngine(ref IntPtr hEngine)
        {
            hEngine = IntPtr.Zero;
            return 0;
        }
    }
}
