/*
 * Drives face analysis for a paired RGB and infrared camera. createCommissionedForArc sets up the
 * native engine and registers imageArrivedSysania as the frame handler of a new
 * CommissionedForArcs. It also stores four result callbacks, and frames flow only after accept is
 * called on the returned object. For each frame pair a face is detected on the RGB image. If one
 * is found, feature extraction and infrared liveness run as two parallel tasks and report through
 * their callbacks. The RGB frame, with the face box drawn, then goes to the display callback.
 * Dispose releases the engine handles, freeing a handle held by both handle fields only once.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Arcface.VisitorPattern;
using Arcface.VisitorPattern.CompositeMode;
using OpenCvSharp;
using AlandCommon;
using Arcface.Config;
using System.Threading.Tasks;

namespace Arcface
{
    public class JallavikSysaniaFaceManagement : IDisposable
    {

        /// <summary>
        /// Shared by all instances. The static constructor loads config.ini from the configuration
        /// folder before any constructor copies appId, sdkKey and activeKey out of it.
        /// </summary>
        public static SysaniaFaceConfiguration<ArcConfig> arcConfig = new SysaniaFaceConfiguration<ArcConfig>();

        static JallavikSysaniaFaceManagement()
        {
            //配置文件初始化  应被安排在 init 方法 之前
            arcConfig.init(Path.Combine(ApplicationFilePath.configPath, "config.ini"));
        }

        public ArcFaceEngineHandle arcFaceEngine;

        public Action<Mat, Mat> videoCaptureCall;

        public Action<ASFLivenessInfo> livingBodyDetectionTaskCall;

        public Action<byte[]> preExtractFeatureTaskCall;

        public Action<ASFFaceFeature> facePairMatchingTaskCall;


        /// <summary>
        /// livingBodyDetectionEngine is a separate engine created with infrared liveness enabled.
        /// extractFeatureEngine is not created on its own; it is a copy of
        /// arcFaceEngine.arcEngineHandle, and Dispose relies on the two being equal.
        /// </summary>
        public IntPtr livingBodyDetectionEngine;

        public IntPtr extractFeatureEngine;

        /// <summary>
        /// Passed by ref to each detection call, so the value the engine writes back for one frame
        /// is fed into the next. Every frame handled by this instance shares it.
        /// </summary>
        public int faceID;

        /// <summary>
        /// Only copies credentials into static fields of ArcFaceEngineHandle. The engine itself is
        /// created later, in createCommissionedForArc.
        /// </summary>
        public JallavikSysaniaFaceManagement()
        {
            //初始化参数
            ArcFaceEngineHandle.appId = arcConfig.config.appId;

            ArcFaceEngineHandle.sdkKey = arcConfig.config.sdkKey;

            ArcFaceEngineHandle.activeKey = arcConfig.config.activeKey;

        }





        /// <summary>
        /// 组织协调类（绑定线程池使用）
        /// </summary>
        public ICommissioned<Action<Mat, Mat>> createCommissionedForArc(CvCameraModel cameraModelRGB, CvCameraModel cameraModelIR, UInt32 mode, Action<Mat, Mat> action, Action<ASFLivenessInfo> livingBodyDetectionTaskResult, Action<byte[]> preExtractFeatureTaskResult, Action<ASFFaceFeature> facePairMatchingTaskResult)
        {
            //初始化引擎
            arcFaceEngine = new ArcFaceEngineHandle();

            //初始化引擎
            arcFaceEngine.initEngine(mode);

            //激活活体阀值
            arcFaceEngine.setLivenessThreshold(0.85f, 0.85f);

            //初始化人脸检测和活体检测引擎
            createLivingBodyDetectionEngine(mode);

            //初始化人脸特征提取引擎和人脸比对引擎
            createExtractFeatureEngine(mode);

            //创建组合组件
            CommissionedForArcs combinationCommissioned = new CommissionedForArcs(cameraModelRGB, cameraModelIR);

            //设置回调函数
            combinationCommissioned.combination(imageArrivedSysania);

            // Callbacks are combined with +=, so repeated calls add handlers instead of replacing
            // them. The display callback runs on the capture thread; the feature callbacks run on
            // one pool task and the liveness callback on another.
            videoCaptureCall += action;
            livingBodyDetectionTaskCall += livingBodyDetectionTaskResult;
            preExtractFeatureTaskCall += preExtractFeatureTaskResult;
            facePairMatchingTaskCall += facePairMatchingTaskResult;

            // No frame has been read yet. Frames reach imageArrivedSysania only after accept on
            // this object starts the visitor's read thread.
            return combinationCommissioned;
        }

        /// <summary>
        ///     初始化人脸检测和活体检测引擎
        /// </summary>
        /// <param name="mode"></param>
        private void createLivingBodyDetectionEngine(uint mode)
        {
            //单线程初始化
            livingBodyDetectionEngine = arcFaceEngine.createArcEngine(mode, ASFOrientPriority.ASF_OP_0_ONLY,
                ArcPublicParams.NSCALE, ArcPublicParams.FACENUM, ASFEngineProperty.ASF_IR_LIVENESS);
        }

        /// <summary>
        ///     初始化人脸特征提取引擎和人脸比对引擎
        /// </summary>
        /// <param name="mode"></param>
        private void createExtractFeatureEngine(uint mode)
        {
            //单进程生成同一个对象
            extractFeatureEngine = arcFaceEngine.arcEngineHandle;
        }


        /// <summary>
        /// 收到图片回调函数，然后通过线程池异步调用人脸识别、红外检测、人脸特征提取、人脸比对等方法
        /// </summary>
        /// <param name="matRGB"></param>
        /// <param name="matIR"></param>
        private void imageArrivedSysania(Mat matRGB, Mat matIR)
        {
            // Detection runs on the capture thread with the main engine handle. preDetectFace
            // returns null when the native call fails or reports no face orientation.
            var singleFaceInfo = preDetectFace(arcFaceEngine.arcEngineHandle, matRGB.CvPtr, ref faceID);
            try
            {
                //检测到人脸
                if (singleFaceInfo != null && singleFaceInfo.faceOrient > 0 &&
                    singleFaceInfo.faceRect.right > 0)
                {
                    if (arcFaceEngine != null && arcFaceEngine.arcEngineHandle != IntPtr.Zero)
                    {
                        //提交线程让线程池异步执行
                        Task t1 = Task.Factory.StartNew(() =>
                        {
                            //单进程创建时为同一个对象
                            var faceEngine = extractFeatureEngine;

                            //人脸特征分析
                            var feature = preExtractFeature(faceEngine, matRGB.CvPtr, singleFaceInfo);
                            // extractFeature stays null when extraction fails, and that null is
                            // still delivered. On success the bytes are copied out of native
                            // memory, using featureSize as the length.
                            byte[] extractFeature = null;
                            if (feature != null)
                            {
                                extractFeature = new byte[feature.featureSize];
                                Marshal.Copy(feature.feature, extractFeature, 0, feature.featureSize);
                            }
                            if (preExtractFeatureTaskCall != null)
                            {
                                preExtractFeatureTaskCall(extractFeature);
                            }
                            if (facePairMatchingTaskCall != null)
                            {
                                // Receives the structure itself, which may be null.
                                // facePairMatching(byte[], ASFFaceFeature) takes such a structure
                                // as its second argument.
                                facePairMatchingTaskCall(feature);
                            }

                        });
                        //红外活体检测
                        Task t2 = Task.Factory.StartNew(() =>
                        {
                            if (singleFaceInfo != null && singleFaceInfo.faceOrient > 0 &&
                      singleFaceInfo.faceRect.right > 0)
                            {
                                //活体检测
                                Mat matIR2 = new Mat();
                                // Liveness runs on a single-channel grayscale copy of the infrared
                                // frame. matIR is only read here; the copy in matIR2 is disposed
                                // after the callback.
                                Cv2.CvtColor(matIR, matIR2, ColorConversionCodes.BGR2GRAY);

                                //红外活体检测
                                var livingFaceInfo = livingBodyDetection(livingBodyDetectionEngine, matIR2.CvPtr, singleFaceInfo);

                                //2、将红外检测结果发送到需要执行的类
                                if (livingBodyDetectionTaskCall != null)
                                {
                                    // livingFaceInfo is delivered even when the native call
                                    // failed; livingBodyDetection only logs that call's return
                                    // code.
                                    livingBodyDetectionTaskCall(livingFaceInfo);
                                }
                                matIR2.Dispose();


                            }
                        });
                        // Blocks the capture thread until both tasks finish. The visitor reuses
                        // the same two Mats for every read, and the face box is drawn below.
                        // Waiting keeps both the next read and the drawing from touching the
                        // frames while the tasks still use them.
                        Task.WaitAll(t1, t2);
                    }
                }
            }
            catch (Exception e)
            {
                // An exception from either task reaches here through WaitAll as an
                // AggregateException, and its message is logged. The display step below still
                // runs.
                Logger.Error(string.Format("虹软人脸识别异步任务发送错误：{0}", e.Message));
            }


            //视图展示
            if (videoCaptureCall != null)
            {
                // The box is drawn into matRGB itself whenever a face was detected. Width and
                // height come from the differences: left 100 and right 180 give a width of 80.
                if (singleFaceInfo != null)
                {
                    drawRectangle(matRGB, new Rectangle(singleFaceInfo.faceRect.left, singleFaceInfo.faceRect.top,
                        singleFaceInfo.faceRect.right - singleFaceInfo.faceRect.left, singleFaceInfo.faceRect.bottom - singleFaceInfo.faceRect.top));
                }
                videoCaptureCall(matRGB, matIR);
            }
        }


        /// <summary>
        /// 人脸识别封装
        /// </summary>
        /// <param name="m_hEngine"></param>
        /// <param name="matIntPtr"></param>
        /// <param name="faceId"></param>
        /// <returns></returns>
        private ASFSingleFaceInfo preDetectFace(IntPtr m_hEngine, IntPtr matIntPtr, ref int faceId)
        {
            var singleFaceInfo = new ASFSingleFaceInfo();
            singleFaceInfo.faceRect = new MRECT();

            // The native call fills the fields of singleFaceInfo. A non-zero result or a zero
            // faceOrient is treated as no face.
            var result = ArcFaceEngine.PreDetectFaceBui(m_hEngine, matIntPtr, singleFaceInfo, ref faceId);

            if (result != 0 || singleFaceInfo.faceOrient == 0 || singleFaceInfo.faceRect == null)
            {
                singleFaceInfo = null;
            }
            return singleFaceInfo;

        }


        /// <summary>
        /// 活体检测
        /// </summary>
        /// <param name="m_hEngine"></param>
        /// <param name="matIntPtr"></param>
        /// <param name="singleFaceInfo"></param>
        /// <returns></returns>
        private ASFLivenessInfo livingBodyDetection(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            if (singleFaceInfo == null)
            {
                return null;
            }
            var livenessInfo = new ASFLivenessInfo();
            // The return code is only logged. The newly created livenessInfo is returned whether
            // or not the call succeeded.
            int ret = ArcFaceEngine.FaceASFProcessDetectingInVivoIR(m_hEngine, singleFaceInfo, matIntPtr, livenessInfo);
            Logger.Debug(string.Format("红外活体检测返回结果：{0}", ret));
            return livenessInfo;
        }

        /// <summary>
        /// 人脸特征分析
        /// </summary>
        /// <param name="m_hEngine"></param>
        /// <param name="matIntPtr"></param>
        /// <param name="singleFaceInfo"></param>
        /// <returns></returns>
        private ASFFaceFeature preExtractFeature(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            if (singleFaceInfo == null)
            {
                return null;
            }
            ASFFaceFeature feature = new ASFFaceFeature();

            // The structure is marshalled into unmanaged memory so that the native call can write
            // into it, and it is read back on success. The block is freed before returning, so
            // only the managed copy of the structure outlives this call.
            IntPtr featurePtr = System.Runtime.InteropServices.Marshal.AllocHGlobal(Marshal.SizeOf(feature));

            Marshal.StructureToPtr(feature, featurePtr, false);

            if (ArcFaceEngine.PreExtractFeatureBui(m_hEngine, matIntPtr, featurePtr, singleFaceInfo) == 0 && featurePtr != IntPtr.Zero)
            {
                feature = (ASFFaceFeature)Marshal.PtrToStructure(featurePtr, typeof(ASFFaceFeature));
            }
            else
            {
                feature = null;
            }
            Marshal.FreeHGlobal(featurePtr);
            return feature;
        }

        /// <summary>
        /// 人脸比对（特征字节数组与人脸特征）
        /// </summary>
        /// <param name="featureBytes"></param>
        /// <param name="feature"></param>
        /// <returns></returns>
        public float facePairMatching(byte[] featureBytes, ASFFaceFeature feature)
        {
            float score = 0.000f;
            // Returns 0 without calling the engine when the bytes are null or not exactly
            // FACE_FEATURE_SIZE long. A score of 0 can therefore also mean the input was rejected.
            if (featureBytes == null || featureBytes.Length != ArcPublicParams.FACE_FEATURE_SIZE)
            {
                return score;
            }
            ASFFaceFeature tmpFeature = new ASFFaceFeature();

            // The bytes are copied into unmanaged memory for the native comparison and freed
            // straight after it. The temporary feature is valid only during that call.
            tmpFeature.feature = System.Runtime.InteropServices.Marshal.AllocHGlobal(featureBytes.Length);
            tmpFeature.featureSize = featureBytes.Length;
            Marshal.Copy(featureBytes, 0, tmpFeature.feature, featureBytes.Length);

            // score starts at 0 and is returned whatever ret is; ret itself is only logged.
            int ret = ArcFaceEngine.FacePairMatching(arcFaceEngine.arcEngineHandle, ref score, tmpFeature, feature, ASFCompareModel.ASF_LIFE_PHOTO);
            Marshal.FreeHGlobal(tmpFeature.feature);

            Logger.Debug(string.Format("人脸比对结果：{0}， 返回值：{1}", score, ret));
            return score;
        }
        /// <summary>
        /// 人脸比对（两个人脸特征）
        /// </summary>
        /// <param name="feature1"></param>
        /// <param name="feature2"></param>
        /// <returns></returns>
        public float facePairMatching(ASFFaceFeature feature1, ASFFaceFeature feature2)
        {
            float score = 0.000f;
            // Both features go to the engine as given, with no null or length check, using the
            // same comparison mode as the byte-array overload.
            int ret = ArcFaceEngine.FacePairMatching(arcFaceEngine.arcEngineHandle, ref score, feature1, feature2, ASFCompareModel.ASF_LIFE_PHOTO);

            Logger.Debug(string.Format("人脸比对结果：{0}， 返回值：{1}", score, ret));
            return score;
        }
        public void drawRectangle(Mat lastImage, Rectangle rectangle)
        {
            OpenCvSharp.Rect rect = new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            // Draws a one-pixel box into the Mat itself. FromRgb takes red, green, blue, so the
            // colour matches the Color.FromArgb(0, 157, 255) boxes that the camera elements draw
            // on Bitmaps.
            Cv2.Rectangle(lastImage, rect, OpenCvSharp.Scalar.FromRgb(0, 157, 255), 1);
        }


        public void Dispose()
        {
            // The two handle fields are compared before anything is freed. When they match, the
            // shared handle is released once and both fields are zeroed, so the second block
            // inside that branch finds zero and is skipped. When they differ, each handle is
            // released separately.
            lock (this)
            {
                //活体检测引擎
                if (livingBodyDetectionEngine != IntPtr.Zero)
                {
                    ArcFaceEngine.UnInitEngine(ref livingBodyDetectionEngine);
                    livingBodyDetectionEngine = IntPtr.Zero;
                }

                //未释放
                if (arcFaceEngine.arcEngineHandle == extractFeatureEngine)
                {
                    //单线程
                    if (arcFaceEngine.arcEngineHandle != IntPtr.Zero)
                    {
                        // UnInitEngine takes the handle by ref, so it is passed through a local,
                        // and arcEngineHandle is cleared separately afterwards.
                        var extract = arcFaceEngine.arcEngineHandle;
                        ArcFaceEngine.UnInitEngine(ref extract);
                        arcFaceEngine.arcEngineHandle = IntPtr.Zero;
                        extractFeatureEngine = IntPtr.Zero;
                    }

                    //特征提取和人脸比对引擎
                    if (extractFeatureEngine != IntPtr.Zero)
                    {
                        ArcFaceEngine.UnInitEngine(ref extractFeatureEngine);
                        extractFeatureEngine = IntPtr.Zero;
                        arcFaceEngine.arcEngineHandle = IntPtr.Zero;
                    }

                }
                else
                {
                    //多线程
                    if (arcFaceEngine.arcEngineHandle != IntPtr.Zero)
                    {
                        var extract = arcFaceEngine.arcEngineHandle;
                        ArcFaceEngine.UnInitEngine(ref extract);
                        arcFaceEngine.arcEngineHandle = IntPtr.Zero;
                    }

                    //特征提取和人脸比对引擎
                    if (extractFeatureEngine != IntPtr.Zero)
                    {
                        ArcFaceEngine.UnInitEngine(ref extractFeatureEngine);
                        extractFeatureEngine = IntPtr.Zero;
                    }

                }



            }

        }



    }
}
