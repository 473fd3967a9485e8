/*
 * Wraps a natively loaded face library and a YOLO detector. The constructor loads the library, and
 * VTS_Init runs the native init, reads the size of each per-face record and builds the detector,
 * so VTS_Init must run before any other call. VTS_Task submits an image and VTS_Result fills a
 * caller's byte buffer. The feature methods slice that buffer into feature vectors, boxes and pose
 * values using the offsets VTS_Init stores. VTS_Live checks an encoded image for a confident
 * NIRface detection.
 */
using Alturos.Yolo;
using Alturos.Yolo.Model;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace V3DFaceSDK
{    
    /// <summary>
    /// Score and pose angles copied out of one face record by the person-filling overloads: score
    /// is a double at record offset 16, and roll, yaw and pitch are floats at offsets 64, 68 and
    /// 72.
    /// </summary>
    public struct V3DPerson 
    {
        public double dScore;
        public float fRoll;
        public float fYaw;
        public float fPitch;
    };
    
    public class V3DFace
    {        
        private const string m_sdkName = "3dfaceSdk.dll";
        #region Dynamic Load Dll function
        /// <summary>
        /// Pack = 1 lays the fields out with no padding between them, in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct v3d_Task
        {
            public IntPtr pID;
            public int iPeoples;
        };
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
        public struct v3d_person
        {
            public UInt32 x;
            public UInt32 y;
            public UInt32 w;
            public UInt32 h;
            /// <summary>
            /// The 2048-float feature vector (8192 bytes) is stored inline in the struct, not as a
            /// pointer.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8 * 256)]
            public float[] feature;
        }
        //DLL导出函数声明
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_Init();
        /// <summary>
        /// Each exported function is looked up by name at call time and bound to one of these
        /// delegate types, all using the cdecl calling convention.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_Version(IntPtr bversion);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl, CharSet = CharSet.Ansi)]
        private delegate int VTS_3dface_Task(IntPtr pId, IntPtr rgb24, UInt32 width, UInt32 height, UInt32 type);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_Result(IntPtr pResult, UInt32 maxNum, UInt32 timeout_ms);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_Number();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate float VTS_3dface_Calcd(float[] a, float[] b);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_SizePerson();
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        private delegate int VTS_3dface_SizeResult();
        [DllImport("kernel32")]
        private static extern IntPtr LoadLibrary(string lpLibFileName);
        [DllImport("kernel32")]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hReservedNull, uint dwFlags);
        [DllImport("kernel32")]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string lpProcName);
        [DllImport("kernel32")]
        private static extern IntPtr FreeLibrary(IntPtr hModule);
        //DLL对象句柄
        private IntPtr hModule = IntPtr.Zero;
        /// <summary>
        /// Result size reported by the library's SizeResult export during VTS_Init.
        /// </summary>
        public int iSizeR;
        /// <summary>
        /// iSizeP is the byte length of one face record and iStart is the byte offset of face 0's
        /// feature vector within the result buffer. Both stay zero until VTS_Init succeeds.
        /// </summary>
        private int iSizeP, iStart;
       
       /// <summary>
       /// Created in VTS_Init and required by VTS_Live.
       /// </summary>
       private YoloWrapper yoloWrapper;
        
        public V3DFace(string libraryFile)
        {
            // A zero handle makes every later GetProcAddress lookup fail, so each method falls
            // back to its "not found" return value.
            this.hModule = LoadLibraryEx(libraryFile, IntPtr.Zero, 0x00000008);
        }
        /// <summary>
        /// Releases the library handle once and zeroes it so it is never freed twice.
        /// </summary>
        ~V3DFace()
        {
            if (this.hModule != IntPtr.Zero)
            {
                FreeLibrary(this.hModule);
                this.hModule = IntPtr.Zero;
            }
        }
        #endregion
        /// <summary>
        /// Returns true if any detection is typed "NIRface" with confidence at or above nLive. For
        /// example, with the default 0.9, a detection at 0.95 gives true and one at 0.85 gives
        /// false. imageData holds encoded image bytes passed whole to the detector.
        /// </summary>
        public bool VTS_Live(byte[] imageData, double nLive = 0.9) {
            UInt32 imageSize = Convert.ToUInt32(imageData.Length);
            var items = yoloWrapper.Detect2(imageData, imageSize);

            bool bLive = false;
            foreach (var item in items)
            {
                if (item.Confidence >= nLive)
                {
                    if (item.Type.Equals("NIRface"))
                        bLive = true;
                }
            }          
            return bLive;
        }
        /// <summary>
        /// Returns -1 if an export is missing. Any nonzero init result is returned at once, and in
        /// that case the sizes and the detector are never set up.
        /// </summary>
        public int VTS_Init()
        {
           
            IntPtr pFunc = GetProcAddress(this.hModule, "VTS_3dface_Init");
            if (pFunc == IntPtr.Zero)
            {
                return -1;
            }
            VTS_3dface_Init func = (VTS_3dface_Init)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_Init));
            int iRet = func.Invoke();
            if (iRet != 0) {
                return iRet;
            }
            
            pFunc = GetProcAddress(this.hModule, "VTS_3dface_SizePerson");
            if (pFunc == IntPtr.Zero)
            {
                return -1;
            }

            VTS_3dface_SizePerson SizePerson = (VTS_3dface_SizePerson)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_SizePerson));
            iSizeP = SizePerson();

            pFunc = GetProcAddress(this.hModule, "VTS_3dface_SizeResult");
            if (pFunc == IntPtr.Zero)
            {
                return -1;
            }

            VTS_3dface_SizeResult SizeResult = (VTS_3dface_SizeResult)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_SizeResult));
            iSizeR = SizeResult();

            // The feature vector occupies the last 8192 bytes of each record, and the records
            // follow a 4-byte prefix. For example, with iSizeP = 8212, iStart = 8212 - 8192 + 4 =
            // 24.
            iStart = iSizeP - 256 * 4 * 8 + 4;

                if (this.yoloWrapper == null)
                {
                    var configurationDetector = new ConfigurationDetector();

                    // The detector configuration is searched for in the "Model" folder.
                    var config = configurationDetector.Detect("Model");
                    this.yoloWrapper = new YoloWrapper(config, true);
                }
            return iRet;
        }
        /// <summary>
        /// id is passed to the native call as a pointer-sized value, and mode 2 is always used. The
        /// method is true only when the native call returns exactly 1.
        /// </summary>
        public bool VTS_Task(int id,IntPtr rgb24, UInt32 width, UInt32 height)
        {
            IntPtr pFunc = GetProcAddress(this.hModule, "VTS_3dface_Task");
            if (pFunc == IntPtr.Zero)
            {
                return false;
            }
            VTS_3dface_Task func = (VTS_3dface_Task)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_Task));
            //type=0:RGB
            //type=1: IR
            //type=2: RGB & IR          
            return func.Invoke(new IntPtr(id), rgb24, width, height, 2) == 1;
        }
        /// <summary>
        /// An empty buffer returns 0 without calling into the library. Otherwise the buffer is
        /// pinned so the native code can write directly into it, and the pin is released after the
        /// call. The native return value is passed through unchanged.
        /// </summary>
        public int VTS_Result(ref byte[] buffer, UInt32 maxFaceNumber, UInt32 Timeout)
        {
            if (buffer.Length == 0)
                return 0;
            IntPtr pFunc = GetProcAddress(this.hModule, "VTS_3dface_Result");
            if (pFunc == IntPtr.Zero)
            {
                return 0;
            }
            GCHandle hObject = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            VTS_3dface_Result func = (VTS_3dface_Result)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_Result));
            int iRet = func.Invoke(hObject.AddrOfPinnedObject(), maxFaceNumber, Timeout);
            if (hObject.IsAllocated)
            {
                hObject.Free();
            }
            return iRet;
        }
        public int VTS_Count()
        {
            IntPtr pFunc = GetProcAddress(this.hModule, "VTS_3dface_Number");
            // A missing export yields 100.
            if (pFunc == IntPtr.Zero)
                return 100;
            VTS_3dface_Number func = (VTS_3dface_Number)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_Number));
            return func.Invoke();
        }
        /// <summary>
        /// The arrays are handed to the native distance function as they are. A missing export
        /// yields 100, and any exception is logged and yields 0.
        /// </summary>
        public float VTS_Detect(float[] a, float[] b)
        {
            try
            {
                IntPtr pFunc = GetProcAddress(this.hModule, "VTS_3dface_Calcd");
                if (pFunc == IntPtr.Zero)
                    return 100;
                VTS_3dface_Calcd func = (VTS_3dface_Calcd)Marshal.GetDelegateForFunctionPointer(pFunc, typeof(VTS_3dface_Calcd));
                
                return func.Invoke(a, b);
            }
            catch (Exception ex)
            {
                AlandCommon.Logger.Error(ex);
                return 0;
            }
        }
        /// <summary>
        /// Copies the 2048 feature floats of face iFaces, starting at iStart + iFaces * iSizeP. fet
        /// must hold at least 2048 entries, and bResult must cover the whole record, or
        /// BitConverter throws.
        /// </summary>
        public int VTS_Feature(byte[] bResult, ref float[] fet, int iFaces)
        {
            for (int i = 0; i < 256 * 8; i++)
            {
                fet[i] = BitConverter.ToSingle(bResult, iStart + i * 4 + iSizeP * iFaces);

            }
            return 1;
        }
        /// <summary>
        /// Like VTS_Feature, and also reads the box as four Int32 values at record offsets 0, 4, 8
        /// and 12. A record starts at 4 + iFaces * iSizeP.
        /// </summary>
        public int VTS_3dface_Feature(byte[] bResult, ref float[] fet, out Rectangle rect , int iFaces)
        {
            for (int i = 0; i < 256 * 8; i++)
            {
                fet[i] = BitConverter.ToSingle(bResult, iStart + i * 4 + iSizeP * iFaces);
            }
            rect = new Rectangle(BitConverter.ToInt32(bResult, 4 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 8 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 12 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 16 + iFaces * iSizeP));
            // Negative X and Y are clamped to 0, but width and height are left unchanged.
            if (rect.X < 0)
                rect.X = 0;
            if (rect.Y < 0)
                rect.Y = 0;
            return 1;
        }
        /// <summary>
        /// Fills the features, the box and the score and pose values in one pass.
        /// </summary>
        public int VTS_3dface_Feature(byte[] bResult, ref float[] fet, out Rectangle rect, ref V3DPerson person, int iFaces)
        {
            for (int i = 0; i < 256 * 8; i++)
            {
                fet[i] = BitConverter.ToSingle(bResult, iStart + i * 4 + iSizeP * iFaces);
            }
            
            rect = new Rectangle(BitConverter.ToInt32(bResult, 4 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 8 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 12 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 16 + iFaces * iSizeP));
            if (rect.X < 0)
                rect.X = 0;
            if (rect.Y < 0)
                rect.Y = 0;

            person.dScore = BitConverter.ToDouble(bResult, 20 + iFaces * iSizeP);
            person.fRoll = BitConverter.ToSingle(bResult, 68 + iFaces * iSizeP);
            person.fYaw = BitConverter.ToSingle(bResult, 72 + iFaces * iSizeP);
            person.fPitch = BitConverter.ToSingle(bResult, 76 + iFaces * iSizeP);

            return 1;
        }
        /// <summary>
        /// Gives the same result as the matching VTS_3dface_Feature overload.
        /// </summary>
        public int VTS_Feature(byte[] bResult, ref float[] fet, out Rectangle rect, ref V3DPerson person, int iFaces)
        {
            for (int i = 0; i < 256 * 8; i++)
            {
                fet[i] = BitConverter.ToSingle(bResult, iStart + i * 4 + iSizeP * iFaces);
            }
            rect = new Rectangle(BitConverter.ToInt32(bResult, 4 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 8 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 12 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 16 + iFaces * iSizeP));
            if (rect.X < 0)
                rect.X = 0;
            if (rect.Y < 0)
                rect.Y = 0;
              
            //person
            person.dScore = BitConverter.ToDouble(bResult, 20 + iFaces * iSizeP);
            person.fRoll = BitConverter.ToSingle(bResult, 68 + iFaces * iSizeP);
            person.fYaw = BitConverter.ToSingle(bResult, 72 + iFaces * iSizeP);
            person.fPitch = BitConverter.ToSingle(bResult, 76 + iFaces * iSizeP);
            return 1;
        }
        /// <summary>
        /// Reads only the box of face iFaces, clamping its origin to 0, and leaves the feature
        /// vector untouched.
        /// </summary>
        public int VTS_Feature(byte[] bResult, out Rectangle rect , int iFaces)
        {
            
            rect = new Rectangle(BitConverter.ToInt32(bResult, 4 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 8 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 12 + iFaces * iSizeP), BitConverter.ToInt32(bResult, 16 + iFaces * iSizeP));
            if (rect.X < 0)
                rect.X = 0;
            if (rect.Y < 0)
                rect.Y = 0;     
            return 1;
        }
    }
    
}
