/*
 * Runs per-frame face processing for a camera: a createCommissionedForArc overload builds and
 * initializes an engine handle, wraps the camera in a CommissionedForArc, registers one of three
 * frame handlers and stores caller callbacks in the public delegate fields. Each handler
 * pre-detects a single face and then runs liveness and feature work, either inline
 * (imageArrivedSysania), fire-and-forget through BeginInvoke (vellalioFaceRecognitionService) or
 * as two parallel tasks awaited before display (vellalioFaceRecognitionTaskService), and finally
 * passes the frame to videoCaptureCall. Settings load once per process into the static arcConfig,
 * and Dispose releases the main, liveness and extraction engine handles.
 */
using AlandCommon;
using Arcface.Config;
using Arcface.VisitorPattern;
using Arcface.VisitorPattern.CompositeMode;
using OpenCvSharp;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace Arcface
{
    public class SysaniaFaceManagement : IDisposable
    {
        /// <summary>
        /// Multicast: the overloads add with +=, so calling an overload twice on one instance
        /// delivers every frame to the action twice.
        /// </summary>
        public Action<Mat> videoCaptureCall;
        public Action<ASFLivenessInfo> livingBodyDetectionTaskCall;
        public Action<byte[]> preExtractFeatureTaskCall;
        public Action<ASFFaceFeature> facePairMatchingTaskCall;

        /// <summary>
        /// Set only by the overload taking AsyncCallback arguments and started per frame with
        /// BeginInvoke, so the work runs off the camera thread and its results arrive through
        /// livingBodyDetectionResultCall and preExtractFeatureResultCall.
        /// </summary>
        public Func<IntPtr, IntPtr, ASFSingleFaceInfo, ASFLivenessInfo> livingBodyDetectionFunc;
        public Func<IntPtr, IntPtr, ASFSingleFaceInfo, ASFFaceFeature> preExtractFeatureFunc;

        public AsyncCallback preDetectFaceResultCall;
        public AsyncCallback livingBodyDetectionResultCall;
        public AsyncCallback preExtractFeatureResultCall;

        /// <summary>
        /// Replaced by every createCommissionedForArc call; the two IntPtr engines below are
        /// separate native handles unless createExtractFeatureEngine has made extractFeatureEngine
        /// equal to arcFaceEngine.arcEngineHandle, a case Dispose checks for.
        /// </summary>
        public ArcFaceEngineHandle arcFaceEngine;
        public IntPtr livingBodyDetectionEngine;
        public IntPtr extractFeatureEngine;

        /// <summary>
        /// Static, so the pre-detection it guards in vellalioFaceRecognitionTaskService is
        /// serialized across every instance, not only within one.
        /// </summary>
        private static object theMutex = new object();
        public static SysaniaFaceConfiguration<ArcConfig> arcConfig = null;

        /// <summary>
        /// Null until imageArrivedSysania first extracts a feature; from then on that handler
        /// compares each live face against this one instead of extracting again, and this class
        /// never resets it.
        /// </summary>
        private ASFFaceFeature tempFaceFeature;

        static SysaniaFaceManagement()
        {
            // Runs before the first instance is created, so the constructor below can read
            // arcConfig already loaded from config.ini under configPath.
            arcConfig = new SysaniaFaceConfiguration<ArcConfig>();
            arcConfig.init(System.IO.Path.Combine(ApplicationFilePath.configPath, "config.ini"));
        }

        public SysaniaFaceManagement()
        {
            // These are static fields of ArcFaceEngineHandle, so every handle sees the values
            // copied by the most recently constructed manager.
            ArcFaceEngineHandle.appId = arcConfig.config.appId;
            ArcFaceEngineHandle.sdkKey = arcConfig.config.sdkKey;
            ArcFaceEngineHandle.activeKey = arcConfig.config.activeKey;
        }

        /// <summary>
        /// 获取活体人脸识别组合方式第一层对象
        /// </summary>
        /// <param name="cameraModel"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        public ICommissioned<Action<Mat>> createCommissionedForArc(CvCameraModel cameraModel, uint mode)
        {
            // Each overload starts with a fresh handle and overwrites any handle stored here
            // before.
            arcFaceEngine = new ArcFaceEngineHandle();
            arcFaceEngine.initEngine(mode);
            // This overload passes 0.8 for both thresholds; the other three overloads pass 0.9.
            arcFaceEngine.setLivenessThreshold(0.8f, 0.8f);
            CommissionedForArc commissionedForArc = new CommissionedForArc(cameraModel);
            // imageArrivedSysania invokes videoCaptureCall without a null check and this overload
            // assigns no action, so the caller must set videoCaptureCall before frames arrive.
            commissionedForArc.combination(imageArrivedSysania);
            return commissionedForArc;
        }

        /// <summary>
        /// 获取人脸识别器组合方式第一层对象 虹软 3.0 版本
        /// </summary>
        /// <param name="cameraModel"></param>
        /// <param name="mode"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public ICommissioned<Action<Mat>> createCommissionedForArc(CvCameraModel cameraModel, uint mode, Action<Mat> action)
        {
            //数据初始化
            arcFaceEngine = new ArcFaceEngineHandle();
            //虹软 初始化
            arcFaceEngine.initEngine(mode);
            arcFaceEngine.setLivenessThreshold(0.9f, 0.9f);

            CommissionedForArc commissionedForArc = new CommissionedForArc(cameraModel);
            commissionedForArc.combination(imageArrivedSysania);
            videoCaptureCall += action;

            return commissionedForArc;
        }

        /// <summary>
        /// 获取人脸识别器组合方式第一层对象 虹软 3.0 版本
        /// </summary>
        /// <param name="cameraModel"></param>
        /// <param name="mode"></param>
        /// <param name="action"></param>
        /// <returns></returns>
        public ICommissioned<Action<Mat>> createCommissionedForArc(CvCameraModel cameraModel, uint mode, Action<Mat> action,
            AsyncCallback livingBodyDetectionResult, AsyncCallback preExtractFeatureResult)
        {
            //数据初始化
            arcFaceEngine = new ArcFaceEngineHandle();
            //虹软 初始化
            arcFaceEngine.initEngine(mode);
            arcFaceEngine.setLivenessThreshold(0.9f, 0.9f);

            CommissionedForArc commissionedForArc = new CommissionedForArc(cameraModel);
            commissionedForArc.combination(vellalioFaceRecognitionService);
            videoCaptureCall += action;

            livingBodyDetectionFunc += livingBodyDetection;
            preExtractFeatureFunc += preExtractFeature;

            livingBodyDetectionResultCall += livingBodyDetectionResult;
            preExtractFeatureResultCall += preExtractFeatureResult;

            // Both engines are built from the same mode, one with IR liveness and one with face
            // recognition, so the two per-frame asynchronous calls work on their own handles
            // rather than the main one.
            livingBodyDetectionEngine = arcFaceEngine.createArcEngine(mode, ASFOrientPriority.ASF_OP_0_ONLY, ArcPublicParams.NSCALE,
                ArcPublicParams.FACENUM, ASFEngineProperty.ASF_IR_LIVENESS);
            extractFeatureEngine = arcFaceEngine.createArcEngine(mode, ASFOrientPriority.ASF_OP_0_ONLY, ArcPublicParams.NSCALE,
                ArcPublicParams.FACENUM, ASFEngineProperty.ASF_FACERECOGNITION);
            return commissionedForArc;
        }

        /// <summary>
        /// 获取人脸识别器组合方式第一层对象 虹软 3.0 版本
        /// </summary>
        /// <param name="cameraModel"></param>
        /// <param name="mode"></param>
        /// <param name="action"></param>
        /// <param name="livingBodyDetectionResult"></param>
        /// <param name="preExtractFeatureResult"></param>
        /// <returns></returns>
        public ICommissioned<Action<Mat>> createCommissionedForArc(CvCameraModel cameraModel, uint mode, Action<Mat> action,
            Action<ASFLivenessInfo> livingBodyDetectionTaskResult,
            Action<byte[]> preExtractFeatureTaskResult,
            Action<ASFFaceFeature> facePairMatchingTaskResult)
        {
            //数据初始化
            arcFaceEngine = new ArcFaceEngineHandle();
            //虹软 初始化
            arcFaceEngine.initEngine(mode);
            arcFaceEngine.setLivenessThreshold(0.9f, 0.9f);

            CommissionedForArc commissionedForArc = new CommissionedForArc(cameraModel);
            // This overload creates no extra engines, so createLivingBodyDetectionEngine and
            // createExtractFeatureEngine must be called after it returns, since both read
            // arcFaceEngine, and before frames arrive.
            commissionedForArc.combination(vellalioFaceRecognitionTaskService);
            videoCaptureCall += action;

            livingBodyDetectionTaskCall += livingBodyDetectionTaskResult;
            preExtractFeatureTaskCall += preExtractFeatureTaskResult;
            facePairMatchingTaskCall += facePairMatchingTaskResult;

            return commissionedForArc;
        }

        /// <summary>
        /// 创建活体检测引擎
        /// </summary>
        /// <param name="mode"></param>
        public void createLivingBodyDetectionEngine(uint mode)
        {
            livingBodyDetectionEngine = arcFaceEngine.createArcEngine(mode, ASFOrientPriority.ASF_OP_0_ONLY,
                 ArcPublicParams.NSCALE,
                ArcPublicParams.FACENUM, ASFEngineProperty.ASF_IR_LIVENESS);
        }

        /// <summary>
        /// 创建提取特征引擎
        /// </summary>
        /// <param name="mode"></param>
        public void createExtractFeatureEngine(uint mode)
        {
            // Reuses the main handle instead of creating a new engine, so extraction and
            // pre-detection share one native handle; Dispose recognizes this alias and
            // uninitializes it only once.
            extractFeatureEngine = arcFaceEngine.arcEngineHandle;
        }

        /// <summary>
        /// Passed by ref into every pre-detection, so it holds whatever id the last pre-detection
        /// wrote.
        /// </summary>
        public int faceID = 0;

        /// <summary>
        /// Runs the whole pipeline synchronously on the frame's thread with the main handle:
        /// detect, draw the face box, check liveness, then capture the reference feature or compare
        /// against it, and finally hand the frame on.
        /// </summary>
        private void imageArrivedSysania(Mat mat)
        {
            ASFSingleFaceInfo faceInfo = new ASFSingleFaceInfo();
            IntPtr matIntPtr = mat.CvPtr;

            int detectedFaceId = -5;
            int result = ArcFaceEngine.PreDetectFaceBui(arcFaceEngine.arcEngineHandle, matIntPtr, faceInfo, ref detectedFaceId);

            // The face edges come as left/top/right/bottom while Rectangle wants width and height:
            // left 100, top 50, right 220, bottom 200 becomes X 100, Y 50, width 120, height 150.
            if (result == 0 && faceInfo != null && faceInfo.faceRect != null)
            {
                //上次开始捕获画绿色框框
                drawRectangle(mat,
                    new System.Drawing.Rectangle(faceInfo.faceRect.left,
                    faceInfo.faceRect.top,
                    faceInfo.faceRect.right - faceInfo.faceRect.left,
                    faceInfo.faceRect.bottom - faceInfo.faceRect.top));

                //活体检测
                ASFLivenessInfo livenessInfo = new ASFLivenessInfo();
                int livenessResult = ArcFaceEngine.FaceASFProcessDetectingInVivoIR(arcFaceEngine.arcEngineHandle, faceInfo, matIntPtr, livenessInfo);

                Console.WriteLine(String.Format("人脸ID：{0}", detectedFaceId));

                // Capture and comparison depend only on the liveness call returning 0; the live
                // flag itself is only printed, so a face not judged live still gets captured or
                // compared.
                if (livenessResult == 0)
                {
                    // isLive is a pointer, so the flag is read as an int from the memory it points
                    // to; nonzero is printed as a real person.
                    int islive = Marshal.PtrToStructure<int>(livenessInfo.isLive);

                    Console.WriteLine(String.Format("活体检测结果：{0} 是否为真人：{1} 活体分值：{2}",
                        livenessResult, islive != 0, livenessInfo.num));

                    if (tempFaceFeature == null)
                    {
                        ASFFaceFeature faceFeature = new ASFFaceFeature();
                        //内存分配与虹软的人脸特征结构大小一致，用来接收引擎返回的内存。
                        IntPtr detectedFaceFeature = Marshal.AllocHGlobal(Marshal.SizeOf<ASFFaceFeature>());
                        Marshal.StructureToPtr<ASFFaceFeature>(faceFeature, detectedFaceFeature, false);

                        int preResult = ArcFaceEngine.PreExtractFeatureBui(arcFaceEngine.arcEngineHandle, matIntPtr, detectedFaceFeature, faceInfo);

                        if (preResult == 0)
                        {
                            //这是获取到的第一张人脸特征
                            faceFeature = Marshal.PtrToStructure<ASFFaceFeature>(detectedFaceFeature);

                            // Only a successful extraction sets the reference; after a failure the
                            // next live frame tries again.
                            tempFaceFeature = faceFeature;
                        }
                        Marshal.FreeHGlobal(detectedFaceFeature);

                        Console.WriteLine(String.Format("人脸捕获返回值：{0}， 人脸大小：{1}", preResult, faceFeature.featureSize));
                    }
                    else
                    {
                        //人脸比对
                        float pairMatchingResult = 0f;
                        int pairMatchingResultVal = ArcFaceEngine.FacePairMatchingBui(arcFaceEngine.arcEngineHandle, matIntPtr,
                            faceInfo, tempFaceFeature, ASFCompareModel.ASF_LIFE_PHOTO, ref pairMatchingResult);
                        Console.WriteLine(String.Format("人脸比对结果：{0}， 返回值：{1}", pairMatchingResult, pairMatchingResultVal));
                    }
                }
            }

            //显示视频
            videoCaptureCall.Invoke(mat);

            Console.WriteLine(String.Format("人脸识别返回值：{0}", result));
        }

        /// <summary>
        /// Pre-detects on the camera thread, starts liveness and extraction with BeginInvoke and
        /// hands the frame on without waiting, so results reach the AsyncCallbacks while later
        /// frames are already being processed. A frame with no face still starts both calls, which
        /// then return null at once.
        /// </summary>
        private void vellalioFaceRecognitionService(Mat mat)
        {
            ASFSingleFaceInfo faceInfo = preDetectFace(arcFaceEngine.arcEngineHandle, mat.CvPtr, ref faceID);
            Console.WriteLine(String.Format("视频获取线程：{0}   人脸检测结果：{1} 人脸ID：{2}", Thread.CurrentThread.ManagedThreadId, faceInfo?.faceOrient, faceID));

            // Both calls read mat.CvPtr after this method returns, so the frame's native buffer
            // must stay valid until they finish.
            livingBodyDetectionFunc.BeginInvoke(livingBodyDetectionEngine, mat.CvPtr, faceInfo, livingBodyDetectionResultCall, null);
            preExtractFeatureFunc.BeginInvoke(extractFeatureEngine, mat.CvPtr, faceInfo, preExtractFeatureResultCall, null);
            videoCaptureCall.Invoke(mat);
        }

        /// <summary>
        /// Unlike the BeginInvoke handler, this one blocks until extraction and liveness both
        /// finish, so mat.CvPtr is only used while the method runs.
        /// </summary>
        private void vellalioFaceRecognitionTaskService(Mat mat)
        {
            ASFSingleFaceInfo singleFaceInfo = null;

            // The static lock lets one pre-detection run at a time across all instances; the two
            // tasks below use their own engines and run outside it.
            lock (theMutex)
            {
                //人脸预检测
                singleFaceInfo = preDetectFace(arcFaceEngine.arcEngineHandle, mat.CvPtr, ref faceID);
            }

            try
            {
                Task preExtractFeatureTask = Task.Factory.StartNew(() =>
                {
                    //提取人脸特征
                    ASFFaceFeature faceFeature = preExtractFeature(extractFeatureEngine, mat.CvPtr, singleFaceInfo);
                    // featureSize bytes are copied from the engine's feature pointer into a
                    // managed array the callback can keep; with no face the callback receives
                    // null.
                    byte[] faceFeatureBytes = null;
                    if(faceFeature != null)
                    {
                        faceFeatureBytes = new byte[faceFeature.featureSize];
                        Marshal.Copy(faceFeature.feature, faceFeatureBytes, 0, faceFeature.featureSize);
                    }
                    //提取人脸特征回调
                    if (preExtractFeatureTaskCall != null)
                    {
                        preExtractFeatureTaskCall.Invoke(faceFeatureBytes);
                    }

                    //人脸消重
                    if (facePairMatchingTaskCall != null)
                    {
                        // Receives the raw feature struct, or null when no face was found or
                        // extraction failed; unlike the bytes above, its pointer data is not
                        // copied.
                        facePairMatchingTaskCall.Invoke(faceFeature);
                    }
                });

                Task livingBodyDetectionTask = Task.Factory.StartNew(() =>
                {
                    //确认活体
                    ASFLivenessInfo faceLivenessInfo = livingBodyDetection(livingBodyDetectionEngine, mat.CvPtr, singleFaceInfo);
                    //确认活体回调
                    if (livingBodyDetectionTaskCall != null)
                    {
                        livingBodyDetectionTaskCall.Invoke(faceLivenessInfo);
                    }
                });

                // Waiting keeps the frame in use until both tasks finish; a failure in either
                // surfaces here as an AggregateException, is logged by message, and the frame is
                // still passed on below.
                Task.WaitAll(preExtractFeatureTask, livingBodyDetectionTask);
            }
            catch (Exception ex)
            {
                Logger.Error($"虹软人脸识别异步任务发送错误：{ex.Message}");
            }

            if (videoCaptureCall != null)
            {
                videoCaptureCall.Invoke(mat);
            }
        }

        /// <summary>
        /// 人脸预检测
        /// </summary>
        /// <param name="matIntPtr"></param>
        /// <param name="faceId"></param>
        /// <returns></returns>
        private ASFSingleFaceInfo preDetectFace(IntPtr m_hEngine, IntPtr matIntPtr, ref int faceId)
        {
            //人脸框
            ASFSingleFaceInfo faceInfo = new ASFSingleFaceInfo();
            // The rectangle object is created before the call so a non-null faceRect is passed in.
            faceInfo.faceRect = new MRECT();
            int result = ArcFaceEngine.PreDetectFaceBui(m_hEngine, matIntPtr, faceInfo, ref faceId);
            // A nonzero code, a zero orientation or a missing rectangle all mean no usable face,
            // reported as null; livingBodyDetection and preExtractFeature and their async forms
            // treat null as no face and return null.
            if (result != 0 || faceInfo.faceOrient == 0 || faceInfo.faceRect == null)
            {
                faceInfo = null;
            }
            return faceInfo;
        }

        private ASFLivenessInfo livingBodyDetection(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            if (singleFaceInfo == null)
            {
                return null;
            }

            ASFLivenessInfo livenessInfo = new ASFLivenessInfo();
            // The return code goes only to the debug log, and the info object is returned for any
            // code.
            int livenessResult = ArcFaceEngine.FaceASFProcessDetectingInVivoIR(m_hEngine, singleFaceInfo, matIntPtr, livenessInfo);
            Logger.Debug($"活体检测返回结果：{livenessResult}");
            return livenessInfo;
        }

        /// <summary>
        /// 活体识别
        /// </summary>
        /// <param name="singleFaceInfo"></param>
        /// <param name="matIntPtr"></param>
        /// <returns></returns>
        private Task<ASFLivenessInfo> livingBodyDetectionAsync(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            return Task.Run<ASFLivenessInfo>(new Func<ASFLivenessInfo>(() =>
            {

                if (singleFaceInfo == null)
                {
                    return null;
                }

                ASFLivenessInfo livenessInfo = new ASFLivenessInfo();
                int livenessResult = ArcFaceEngine.FaceASFProcessDetectingInVivoIR(m_hEngine, singleFaceInfo, matIntPtr, livenessInfo);

                Logger.Debug($"活体检测返回结果：{livenessResult}");

                return livenessInfo;
            }));
        }

        /// <summary>
        /// Marshals through a struct-sized unmanaged buffer: an empty feature is written in, the
        /// engine call follows, and on return code 0 the buffer is read back as the result; any
        /// other code yields null.
        /// </summary>
        private ASFFaceFeature preExtractFeature(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            if (singleFaceInfo == null)
            {
                return null;
            }

            ASFFaceFeature faceFeature = new ASFFaceFeature();
            //内存分配与虹软的人脸特征结构大小一致，用来接收引擎返回的内存。
            IntPtr detectedFaceFeature = Marshal.AllocHGlobal(Marshal.SizeOf<ASFFaceFeature>());
            Marshal.StructureToPtr<ASFFaceFeature>(faceFeature, detectedFaceFeature, false);

            int preResult = ArcFaceEngine.PreExtractFeatureBui(m_hEngine, matIntPtr, detectedFaceFeature, singleFaceInfo);
            if (preResult == 0 && detectedFaceFeature != IntPtr.Zero)
            {
                //这是获取到的第一张人脸特征
                faceFeature = Marshal.PtrToStructure<ASFFaceFeature>(detectedFaceFeature);
            }
            else
            {
                faceFeature = null;
            }
            // This frees only the struct-sized block; the feature pointer value already copied
            // into the returned struct is not touched.
            Marshal.FreeHGlobal(detectedFaceFeature);
            return faceFeature;
        }

        /// <summary>
        /// 人脸识别
        /// </summary>
        /// <param name="singleFaceInfo"></param>
        /// <param name="matIntPtr"></param>
        /// <returns></returns>
        private Task<ASFFaceFeature> preExtractFeatureAsync(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo singleFaceInfo)
        {
            // Thread-pool counterpart of preExtractFeature that also returns null for a missing
            // face.
            return Task.Run<ASFFaceFeature>(new Func<ASFFaceFeature>(() =>
            {
                if (singleFaceInfo == null)
                {
                    return null;
                }

                ASFFaceFeature faceFeature = new ASFFaceFeature();
                //内存分配与虹软的人脸特征结构大小一致，用来接收引擎返回的内存。
                IntPtr detectedFaceFeature = Marshal.AllocHGlobal(Marshal.SizeOf<ASFFaceFeature>());
                Marshal.StructureToPtr<ASFFaceFeature>(faceFeature, detectedFaceFeature, false);

                ArcFaceEngine.PreExtractFeatureBui(m_hEngine, matIntPtr, detectedFaceFeature, singleFaceInfo);
                return faceFeature;
            }));
        }

        /// <summary>
        /// Scores the face found in a frame against a stored feature with the life-photo compare
        /// model; the engine's return code goes only to the debug log.
        /// </summary>
        private float facePairMatching(IntPtr m_hEngine, IntPtr matIntPtr, ASFSingleFaceInfo faceInfo, ASFFaceFeature feature)
        {
            //人脸比对
            float result = 0f;
            int resultVal = ArcFaceEngine.FacePairMatchingBui(m_hEngine, matIntPtr, faceInfo,
                feature, ASFCompareModel.ASF_LIFE_PHOTO, ref result);
            Logger.Debug($"人脸比对结果：{result}， 返回值：{resultVal}");
            return result;
        }

        /// <summary>
        /// 人脸对比
        /// </summary>
        /// <param name="m_hEngine"></param>
        /// <param name="feature1"></param>
        /// <param name="feature2"></param>
        /// <returns></returns>
        private float facePairMatching(IntPtr m_hEngine, ASFFaceFeature feature1, ASFFaceFeature feature2)
        {
            //人脸比对
            float result = 0f;
            // Compares two already extracted features directly, without a frame.
            int resultVal = ArcFaceEngine.FacePairMatching(m_hEngine, ref result, feature1, feature2, ASFCompareModel.ASF_LIFE_PHOTO);
            Logger.Debug($"人脸比对结果：{result}， 返回值：{resultVal}");
            return result;
        }


        /// <summary>
        /// 通过对比已获取人脸特征来判断是否为同一个人
        /// </summary>
        /// <param name="featureBytes">已获取人脸特征</param>
        /// <param name="feature">人脸特征</param>
        /// <returns>对比结果(0~1)</returns>
        public float facePairMatching(byte[] featureBytes, ASFFaceFeature feature)
        {
            float result = 0f;
            // Null or a length other than ArcPublicParams.FACE_FEATURE_SIZE returns 0 without
            // calling the engine; arrays delivered by preExtractFeatureTaskCall can be stored and
            // passed here if their length matches.
            if (featureBytes == null || featureBytes.Length != ArcPublicParams.FACE_FEATURE_SIZE)
            {
                return result;
            }

            ASFFaceFeature storageFaceFeature = new ASFFaceFeature();
            // The bytes go into a fresh unmanaged block because the engine takes features by
            // pointer; the block is freed right after the comparison on the main handle.
            storageFaceFeature.feature = Marshal.AllocHGlobal(featureBytes.Length);
            Marshal.Copy(featureBytes, 0, storageFaceFeature.feature, featureBytes.Length);

            //人脸特征数据对比

            int resultVal = ArcFaceEngine
                .FacePairMatching(arcFaceEngine.arcEngineHandle, ref result, storageFaceFeature, feature,
                ASFCompareModel.ASF_LIFE_PHOTO);
            Logger.Debug($"人脸比对结果：{result}， 返回值：{resultVal}");
            Marshal.FreeHGlobal(storageFaceFeature.feature);

            return result;
        }

        /// <summary>
        /// Returns unmanaged memory the caller owns and must release with Marshal.FreeHGlobal.
        /// </summary>
        private static IntPtr StructToIntPtr(object structObj)
        {
            //得到结构体的大小  
            int size = Marshal.SizeOf(structObj);

            //分配结构体大小的内存空间  
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                //将结构体拷到分配好的内存空间  
                Marshal.StructureToPtr(structObj, structPtr, false);
            }
            catch (Exception ex)
            {
                //释放内存空间  
                Marshal.FreeHGlobal(structPtr);
            }

            return structPtr;
        }

        /// <summary>
        /// Gives the struct's marshaled layout as bytes; the finally block frees the temporary
        /// buffer even if copying throws.
        /// </summary>
        private static byte[] StructToBytes(object structObj)
        {
            //得到结构体的大小
            int size = Marshal.SizeOf(structObj);
            //分配结构体大小的内存空间
            IntPtr structPtr = Marshal.AllocHGlobal(size);
            try
            {
                //将结构体拷到分配好的内存空间
                Marshal.StructureToPtr(structObj, structPtr, false);
                //拷到bytes数组中
                byte[] bytes = new byte[size];
                Marshal.Copy(structPtr, bytes, 0, size);
                return bytes;
            }
            finally
            {
                //释放内存空间
                Marshal.FreeHGlobal(structPtr);
            }
        }

        /// <summary>
        /// Inverse of StructToBytes: bytes must hold at least Marshal.SizeOf(structType) entries,
        /// otherwise Marshal.Copy throws, and the buffer is still freed.
        /// </summary>
        private static object BytesToStruct(Byte[] bytes, Type structType)
        {
            //得到结构体的大小
            int size = Marshal.SizeOf(structType);
            //分配结构体大小的内存空间
            IntPtr buffer = Marshal.AllocHGlobal(size);
            try
            {
                //将byte数组拷到分配好的内存空间
                Marshal.Copy(bytes, 0, buffer, size);
                //将内存空间转换为目标结构体
                return Marshal.PtrToStructure(buffer, structType);
            }
            finally
            {
                //释放内存空间
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// 画绿色框
        /// </summary>
        /// <param name="rectangle"></param>
        /// <param name="image"></param>
        public void drawRectangle(Rectangle rectangle, Bitmap image)
        {
            // A null bitmap is skipped; otherwise the box is drawn into the bitmap itself and the
            // pen and graphics are disposed after the one draw.
            if (image != null)
            {
                using (Pen pen = new Pen(Color.FromArgb(0, 157, 255)))
                using (Graphics graphs = Graphics.FromImage(image))
                {
                    graphs.DrawRectangle(pen, rectangle);
                }
            }
        }

        public void drawRectangle(Mat lastImage, Rectangle rectangle)
        {
            // Converts to OpenCV's Rect and draws a 1-pixel, 8-connected outline into the Mat in
            // place, so the box shows in the frame later passed to videoCaptureCall.
            OpenCvSharp.Rect openRect = new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
            Cv2.Rectangle(lastImage, openRect, Scalar.FromRgb(0, 157, 255), 1, LineTypes.Link8, 0);
        }

        public void Dispose()
        {
            // The main handle is uninitialized through a local copy, and if extractFeatureEngine
            // aliases it that field is cleared too, so the check below cannot uninitialize the
            // same handle again.
            if (arcFaceEngine != null && arcFaceEngine.arcEngineHandle != IntPtr.Zero)
            {
                var engine = arcFaceEngine.arcEngineHandle;
                ArcFaceEngine.UnInitEngine(ref engine);
                if (extractFeatureEngine == arcFaceEngine.arcEngineHandle)
                {
                    extractFeatureEngine = IntPtr.Zero;
                }
                arcFaceEngine.arcEngineHandle = IntPtr.Zero;
            }

            // Each remaining engine is released only when nonzero and then zeroed, so a second
            // Dispose call does nothing more.
            if (livingBodyDetectionEngine != IntPtr.Zero)
            {
                ArcFaceEngine.UnInitEngine(ref livingBodyDetectionEngine);
                livingBodyDetectionEngine = IntPtr.Zero;
            }

            if (extractFeatureEngine != IntPtr.Zero)
            {
                ArcFaceEngine.UnInitEngine(ref extractFeatureEngine);
                extractFeatureEngine = IntPtr.Zero;
            }
        }
    }
}
