/*
 * Runs face enrollment and matching on top of FaceManagement.Instance through one shared instance
 * that holds settings, camera models and the enrolled feature store. init(string) loads settings
 * from the "vtsfacebase" INI section, and setInit(string) writes them out. init() then starts
 * FaceManagement and builds two CameraModels, which the startCaptureWithLiveness overloads
 * complete before capture starts. Instance_faceDataGeted routes each captured feature to
 * addNewFace while addNew is set, otherwise to compareFace while compare is set. Each compareFace
 * overload keeps every person's best score at or above floatFazhi and may gate the result on
 * hongWaiCheck.
 */
using AlandCommon;
using System.Collections.Generic;
using Aland.Media;
using System;
using System.Windows.Forms;
using System.Drawing;
using Aland.Media.Camera;
using Aland.Media.Face;
using System.Linq;

namespace VTSFace
{
    public class VTSFaceCenter
    {
        /// <summary>
        /// Shared instance: FacesData, the flags and the enrollment buffer all live on it, so every
        /// caller and capture callback works on the same state.
        /// </summary>
        readonly static public VTSFaceCenter Instance = new VTSFaceCenter();
        /// <summary>
        /// Maps a person key to that person's samples, each sample key holding one feature vector.
        /// Every compareFace loop walks both levels, and addNewFace adds to it.
        /// </summary>
        private Dictionary<string, Dictionary<string, float[]>> _facesData = new Dictionary<string, Dictionary<string, float[]>>();

        public Dictionary<string, Dictionary<string, float[]>> FacesData
        {
            get
            {
                return _facesData;
            }
            // Assigning null empties the current dictionary instead of storing null, so FacesData
            // is never null for the comparison loops. Any other value replaces the reference.
            set
            {
                if (value == null)
                {
                    _facesData.Clear();
                    return;
                }
                _facesData = value;
            }
        }
        /// <summary>
        /// 初始化结果
        /// </summary>
        public int initResult { get; set; } = -2;
        /// <summary>
        /// Camera indices copied into the two CameraModels by init(). A non-negative index passed
        /// to startCaptureWithLiveness overrides them.
        /// </summary>
        public int showNumerical { get; set; }
        public int hongWaiNumerical { get; set; }

        /// <summary>
        /// x, y, width and height form the rectangle that Instance_faceDataGeted passes to
        /// FaceManagement.sameRectangle. width and height are also the capture size both
        /// CameraModels get in init().
        /// </summary>
        public int x { get; set; }
        public int y { get; set; }

        public int height { get; set; } = 320;

        public int width { get; set; } = 240;

        /// <summary>
        /// location_* form the separate rectangle used by the public sameRectangle method, and only
        /// when hongwaiEnable is true.
        /// </summary>
        public int location_y { get; set; }
        public int location_x { get; set; }

        public int location_width { get; set; }
        public int location_height { get; set; }
        /// <summary>
        /// Match threshold compared directly against FaceManagement.compare scores. compareFace
        /// accepts a score equal to it, while addNewFace needs a score strictly above it. The
        /// initial 80 here and the 90 below hold only until init(string) loads the file, whose
        /// fallback for both is 80.
        /// </summary>
        public int floatFazhi
        {
            get; set;
        } = 80;
        public int hongwaifazhi { get; set; } = 90;

        /// <summary>
        /// addNew takes priority over compare in Instance_faceDataGeted. addNewFace clears addNew
        /// after its third frame.
        /// </summary>
        public bool addNew { get; set; }
        public bool compare { get; set; }
        public bool hongwaiEnable { get; set; }

        /// <summary>
        /// 是否进行活体检测
        /// </summary>
        public bool huotiCheckEnable { get; set; }
        /// <summary>
        /// Enrollment buffer of up to three features captured for newId. Its Count tells addNewFace
        /// which step it is at.
        /// </summary>
        private List<float[]> tempData = new List<float[]>();
        private string newId;

        public float[] currentFace;
        public string configFileName { get; set; }

        /// <summary>
        /// 显示摄像头
        /// </summary>
        public CameraModel showCameraModel { get; set; }
        /// <summary>
        /// 红外摄像头
        /// </summary>
        public CameraModel hongwaiCameraModel { get; set; }

        /// <summary>
        /// Lazily loaded from the "rotateType" key of configFileName, with -1 marking it unloaded.
        /// Once loaded, the value stays cached when configFileName changes.
        /// </summary>
        private int _rotateType_x = -1;
        public int RotateType_x
        {
            get
            {
                if (_rotateType_x < 0)
                {
                    _rotateType_x = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "rotateType", 0, configFileName);
                }
                return _rotateType_x;
            }
            set
            {
                _rotateType_x = value; AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "rotateType", value, configFileName);
            }
        }

        /// <summary>
        /// Loads every setting from the given file, falling back per key to the default passed to
        /// GetInt. Only a stored 1 turns hongwaiEnable or huotiCheckEnable on here, so a stored 2
        /// reads as false. huotiCheckEnable defaults to on when its key is absent. RotateType_x is
        /// not read here; it loads on first use.
        /// </summary>
        public void init(string iniFile)
        {
            configFileName = iniFile;
            floatFazhi = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "floatFazhi", 80, configFileName);
            hongwaifazhi = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongwaifazhi", 80, configFileName);
            showNumerical = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "showNumerical", 0, configFileName);
            hongWaiNumerical = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongWaiNumerical", 1, configFileName);
            x = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "x", 0, configFileName);
            y = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "y", 0, configFileName);
            height = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "height", 320, configFileName);
            width = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "width", 240, configFileName);
            location_x = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_x", 50, configFileName);
            location_y = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_y", 50, configFileName);
            location_height = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_height", 50, configFileName);
            location_width = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "location_width", 50, configFileName);
            hongwaiEnable = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "hongwaiEnable", 0, configFileName) == 1;
            huotiCheckEnable = AlandCommon.IniFileHelper.GetInt("vtsfacebase", "huotiCheckEnable", 1, configFileName) == 1;
        }
        /// <summary>
        /// Writes the current in-memory settings to iniFile. RotateType_x is read before
        /// configFileName is switched, so if it is not yet cached it loads from the previous file
        /// and that value is copied into the new one. Reading it after the switch would load the
        /// new file's own value instead.
        /// </summary>
        public void setInit(string iniFile)
        {
            int rotateType = RotateType_x;
            configFileName = iniFile;
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "floatFazhi", floatFazhi, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongwaifazhi", hongwaifazhi, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "showNumerical", showNumerical, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongWaiNumerical", hongWaiNumerical, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "x", x, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "y", y, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "height", height, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "width", width, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_x", location_x, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_y", location_y, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_height", location_height, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "location_width", location_width, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "hongwaiEnable", hongwaiEnable ? 1 : 0, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "huotiCheckEnable", huotiCheckEnable ? 1 : 0, configFileName);
            AlandCommon.IniFileHelper.WriteInt("vtsfacebase", "rotateType", rotateType, configFileName);
        }

        /// <summary>
        /// Starts FaceManagement and records its return code in initResult (-2 until then), then
        /// builds showCameraModel and hongwaiCameraModel from the current indices and size. Without
        /// a prior init(string), both indices are 0 and the size is width 240, height 320.
        /// Exceptions are logged and swallowed; if FaceManagement.init throws, the models are not
        /// rebuilt, so on a first call showCameraModel stays null.
        /// </summary>
        public void init()
        {
            try
            {
                initResult = FaceManagement.Instance.init();
                refreshMsg("VTSFaceCenter初始值：" + initResult);
                showCameraModel = new CameraModel();
                showCameraModel.index = this.showNumerical;
                showCameraModel.width = this.width;
                showCameraModel.height = this.height;
                hongwaiCameraModel = new CameraModel();
                hongwaiCameraModel.index = this.hongWaiNumerical;
                hongwaiCameraModel.width = this.width;
                hongwaiCameraModel.height = this.height;
            }
            catch (Exception ex)
            {
                refreshMsg("VTSFaceCenter初始化失败：" + ex.Message + " 初始化返回值：" + initResult);
            }
        }

        public bool hongWaiCheck()
        {
            // The log shows the threshold as a fraction (90 becomes 0.9), while liveness receives
            // the raw integer.
            refreshMsg("开始检测红外！阀值：" + (hongwaifazhi / 100f));
            if (FaceManagement.Instance.liveness(hongwaifazhi))
            {
                refreshMsg("活体检测成功！");
                return true;
            }
            else
            {
                refreshMsg("=================活体检测失败！================");
                return false;
            }
        }

        public void Instance_hongwaiImageGeted(byte[] data)
        {
        }

        /// <summary>
        /// Capture callback. The position check against the x/y/width/height rectangle is only
        /// logged and never stops processing. The feature then goes to enrollment or matching, and
        /// compareFace's result is discarded here.
        /// </summary>
        public void Instance_faceDataGeted(float[] face, Bitmap arg2, Rectangle rectangle, Rectangle liveRect)
        {
            Rectangle rectangleDefine = new Rectangle();
            rectangleDefine.Height = height;
            rectangleDefine.Width = width;
            rectangleDefine.X = x;
            rectangleDefine.Y = y;
            if (!FaceManagement.Instance.sameRectangle(rectangle, liveRect, rectangleDefine))
            {
                refreshMsg(string.Format("红外：{0}、{1}、{2}、{3}", liveRect.X, liveRect.Y, liveRect.Width, liveRect.Height));
                refreshMsg(string.Format("人脸：{0}、{1}、{2}、{3}", rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
            }
            else
            {
                refreshMsg(string.Format("位置没有问题，位置：{0}、{1}、{2}、{3}", rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
            }
            if (addNew)
            {
                addNewFace(face);
            }
            else if (compare)
            {
                compareFace(face);
            }
        }
        /// <summary>
        /// Scores face against every stored sample of every person. For example, with floatFazhi
        /// 80, samples scoring 78, 85 and 91 for one person leave that person at 91. A person with
        /// no sample reaching 80 is left out.
        /// </summary>
        public Dictionary<string, float> compareFace(float[] face)
        {
            if (face == null || face.Length < 1)
            {
                return null;
            }
            Dictionary<string, float> res = new Dictionary<string, float>();
            List<float> scores = new List<float>();
            foreach (var e in FacesData)
            {
                foreach (var e1 in e.Value)
                {
                    float score = FaceManagement.Instance.compare(face, e1.Value);
                    scores.Add(score);
                    if (score >= floatFazhi)
                    {
                        if (res.ContainsKey(e.Key))
                        {
                            var bestScore = res[e.Key];
                            if (score > bestScore)
                            {
                                res[e.Key] = score;
                            }
                        }
                        else
                        {
                            res.Add(e.Key, score);
                        }
                    }
                }
            }

            refreshMsgDebug(string.Format("跟所有人脸对比得分：{0}  , 人脸对比通过人员：{1}", string.Join(" - ", scores), res.Count));
            refreshMsgDebug(string.Format("人脸对比通过人员：{0}", res.Count));
            // A run with no matches returns an empty dictionary, not null. null comes back only
            // for empty input, or when at least one person matched and the enabled liveness check
            // fails.
            if (res != null)
            {
                if (res.Count > 0 && huotiCheckEnable && !hongWaiCheck())
                {
                    refreshMsgDebug("活体检测不通过");
                    return null;
                }
                return res;
            }
            return null;
        }
        /// <summary>
        /// Turns two encoded images into FaceModels and requires both to succeed, but only
        /// rgbFace.data is scored; irFace is only checked for null. Matching and the liveness gate
        /// follow compareFace(float[]).
        /// </summary>
        public Dictionary<string, float> compareFace(byte[] irFacePic, byte[] rgbFacePic)
        {
            if (irFacePic == null || irFacePic.Length < 1 || rgbFacePic == null || rgbFacePic.Length < 1)
            {
                return null;
            }
            FaceModel irFace = FaceManagement.Instance.getFaceModel(irFacePic);
            FaceModel rgbFace = FaceManagement.Instance.getFaceModel(rgbFacePic);
            if (irFace == null || rgbFace == null)
            {
                Logger.Info("防控隔离门人脸对比，返回的FaceModel是空的");
                return null;
            }
            Dictionary<string, float> res = new Dictionary<string, float>();
            List<float> scores = new List<float>();
            foreach (var e in FacesData)
            {
                foreach (var e1 in e.Value)
                {
                    float score = FaceManagement.Instance.compare(rgbFace.data, e1.Value);
                    scores.Add(score);
                    if (score >= floatFazhi)
                    {
                        if (res.ContainsKey(e.Key))
                        {
                            var bestScore = res[e.Key];
                            if (score > bestScore)
                            {
                                res[e.Key] = score;
                            }
                        }
                        else
                        {
                            res.Add(e.Key, score);
                        }
                    }
                }
            }

            refreshMsgDebug(string.Format("跟所有人脸对比得分：{0}  , 人脸对比通过人员：{1}", string.Join(" - ", scores), res.Count));
            if (res != null)
            {
                // Counts other than exactly one are logged but still returned.
                if (res.Count != 1)
                {
                    refreshMsgDebug(string.Format("人脸对比通过人员：{0}", res.Count));
                }
                if (res.Count > 0 && huotiCheckEnable && !hongWaiCheck())
                {
                    return null;
                }
                return res;
            }
            return null;
        }

        /// <summary>
        /// A blank empId scans everyone. Otherwise only the entry whose key equals empId (ordinal,
        /// case-sensitive) is scored, so that branch yields at most one person. Unlike the other
        /// overloads, a result is returned only when exactly one person matched, and only after the
        /// liveness check passes if enabled. Zero or several matches log a failure and return null.
        /// </summary>
        public Dictionary<string, float> compareFace(string empId, float[] face)
        {
            if (face == null || face.Length < 1)
            {
                return null;
            }
            Dictionary<string, float> res = new Dictionary<string, float>();
            if (string.IsNullOrWhiteSpace(empId))
            {
                foreach (var e in FacesData)
                {
                    foreach (var e1 in e.Value)
                    {
                        float score = FaceManagement.Instance.compare(face, e1.Value);
                        if (score >= floatFazhi)
                        {
                            if (res.ContainsKey(e.Key))
                            {
                                var bestScore = res[e.Key];
                                if (score > bestScore)
                                {
                                    res[e.Key] = score;
                                }
                            }
                            else
                            {
                                res.Add(e.Key, score);
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (var a in FacesData.Where(a => a.Key.Equals(empId)))
                {
                    foreach (var e1 in a.Value)
                    {
                        float score = FaceManagement.Instance.compare(face, e1.Value);
                        if (score >= floatFazhi)
                        {
                            if (res.ContainsKey(a.Key))
                            {
                                var bestScore = res[a.Key];
                                if (score > bestScore)
                                {
                                    res[a.Key] = score;
                                }
                            }
                            else
                            {
                                res.Add(a.Key, score);
                            }
                        }
                    }
                }
            }


            if (res != null)
            {
                if (res.Count == 1)
                {
                    if (huotiCheckEnable && !hongWaiCheck())
                    {
                        return null;
                    }
                    return res;
                }
                else
                {
                    refreshMsg("==========识别失败=============");
                }
            }
            return null;
        }



        /// <summary>
        /// 增加新的人员特征
        /// </summary>
        /// <param name="face"></param>
        private void addNewFace(float[] face)
        {
            // Three-frame enrollment keyed on tempData.Count. Frame one is stored, frame two must
            // score above floatFazhi against frame one or the buffer restarts, and frame three is
            // also compared with frame one. addNew stays set across frames, so after a restart the
            // next frame becomes frame one again.
            if (tempData.Count == 0)
            {
                tempData.Add(face);
                refreshMsg(string.Format("{0},第一次获取人脸", newId));
            }
            else if (tempData.Count == 1)
            {
                float score = FaceManagement.Instance.compare(tempData[0], face);
                refreshMsg(string.Format("{0},第二次获取人脸,与第一次人脸对比得分：{1}", newId, score));
                if (score > floatFazhi)
                {
                    tempData.Add(face);
                }
                else
                {
                    tempData.Clear();
                }
            }
            else if (tempData.Count == 2)
            {
                float score = FaceManagement.Instance.compare(tempData[0], face);
                refreshMsg(string.Format("{0},第三次获取人脸,与第一次人脸对比得分：{1}", newId, score));
                // Only the third frame ends enrollment. Whether it passes, fails the score or
                // fails liveness, addNew is cleared and the buffer emptied, so a retry needs
                // addNew set again.
                if (score > floatFazhi)
                {
                    if (huotiCheckEnable && !hongWaiCheck())
                    {
                        refreshMsg(string.Format("活体检测失败", newId));
                    }
                    else
                    {
                        tempData.Add(face);
                        if (!FacesData.ContainsKey(newId))
                        {
                            FacesData[newId] = new Dictionary<string, float[]>();
                        }
                        for (int i = 0; i < tempData.Count; i++)
                        {
                            // Each buffered feature gets its own key: the current time to the
                            // second plus a -0, -1 or -2 suffix. The person's existing samples are
                            // kept, so matching can use all of them.
                            FacesData[newId][DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + "-" + i] = tempData[i];
                        }
                        refreshMsg(string.Format("{0},增加人脸成功", newId));
                    }
                }
                else
                {
                    refreshMsgDebug(string.Format("最后一次对比得分：{0}", score));
                }
                addNew = false;
                tempData.Clear();
            }
        }

        /// <summary>
        /// 启动带活体识别的人脸识别
        /// </summary>
        public int startCaptureWithLiveness(Control pictureBox1, int showCamera, int hongwaiCamera)
        {


            // Needs init() to have built both models first, and pictureBox1 must be a PictureBox
            // for this cast. A negative camera argument keeps the index set by init().
            showCameraModel.pictureBox = (PictureBox)pictureBox1;
            if (showCamera >= 0)
            {
                showCameraModel.index = showCamera;
            }
            if (hongwaiCamera >= 0)
            {
                hongwaiCameraModel.index = hongwaiCamera;
            }
            // RotateType_x values 0 to 5 map to none, 270, 90, 180, vertical flip and horizontal
            // flip; any other value captures unrotated. The return code comes straight from
            // FaceManagement.
            switch (RotateType_x)
            {
                case 0:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.NoneType);
                case 1:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_270);
                case 2:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_90);
                case 3:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_180);
                case 4:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.FlipVertical);
                case 5:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.FlipHorizontal);
                default:
                    return FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.NoneType);
            }
        }
        public int startCaptureWithLiveness(Control pictureBox1, int showCamera, int hongwaiCamera, int width, int height)
        {
            // Same start-up as the three-argument overload, but it builds the models through
            // init() when they are missing. A positive width or height overrides only
            // showCameraModel's size; hongwaiCameraModel keeps the size from init(). Any exception
            // is logged and turned into -5.
            try
            {
                if (this.showCameraModel == null)
                {
                    init();
                }
                showCameraModel.pictureBox = (PictureBox)pictureBox1;
                if (showCamera >= 0)
                {
                    showCameraModel.index = showCamera;
                }
                if (hongwaiCamera >= 0)
                {
                    hongwaiCameraModel.index = hongwaiCamera;
                }
                if (width > 0)
                {
                    showCameraModel.width = width;
                }
                if (height > 0)
                {
                    showCameraModel.height = height;
                }
                int result = 0;
                switch (RotateType_x)
                {
                    case 0:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.NoneType);
                        break;
                    case 1:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_270);
                        break;
                    case 2:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_90);
                        break;
                    case 3:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.Rotate_180);
                        break;
                    case 4:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.FlipVertical);
                        break;
                    case 5:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.FlipHorizontal);
                        break;
                    default:
                        result = FaceManagement.Instance.startCaptureWithLiveness(showCameraModel, hongwaiCameraModel, RotateType.NoneType);
                        break;
                }
                return result;
            }
            catch (Exception ex)
            {
                refreshMsg("在VTSFaceCenter中打开人脸识别时失败：" + ex.Message);
                return -5;
            }
        }
        /// <summary>
        /// Stops capture in FaceManagement; this method does not touch the camera models or
        /// FacesData.
        /// </summary>
        public void stopCapture()
        {
            FaceManagement.Instance.stopCapture();
        }
        /// <summary>
        /// Both logging helpers route through Logger: refreshMsg at Info level, refreshMsgDebug at
        /// Debug level.
        /// </summary>
        private void refreshMsg(string msg)
        {
            Logger.Info(msg);
        }
        private void refreshMsgDebug(string msg)
        {
            Logger.Debug(msg);
        }

        /// <summary>
        /// Returns true without checking when hongwaiEnable is false. Otherwise it checks the two
        /// rectangles against the location_* rectangle through FaceManagement and logs both
        /// rectangles on a mismatch.
        /// </summary>
        public bool sameRectangle(Rectangle rectangle, Rectangle liveRect)
        {
            if (hongwaiEnable)
            {
                Rectangle rectangleDefine = new Rectangle();
                rectangleDefine.Height = location_height;
                rectangleDefine.Width = location_width;
                rectangleDefine.X = location_x;
                rectangleDefine.Y = location_y;
                if (!FaceManagement.Instance.sameRectangle(rectangle, liveRect, rectangleDefine))
                {
                    refreshMsg(string.Format("红外：{0}、{1}、{2}、{3}", liveRect.X, liveRect.Y, liveRect.Width, liveRect.Height));
                    refreshMsg(string.Format("人脸：{0}、{1}、{2}、{3}", rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
                    return false;
                }
                else
                {
                    refreshMsg(string.Format("已通过位置检测", liveRect.X, liveRect.Y, liveRect.Width, liveRect.Height, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height));
                    return true;
                }
            }
            return true;
        }
    }
}
