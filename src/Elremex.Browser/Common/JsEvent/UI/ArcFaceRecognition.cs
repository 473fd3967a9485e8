/*
 * Runs a face-registration dialog on an RGB camera and an IR camera opened through
 * JallavikSysaniaFaceManagement. On load, capturePro builds the camera pair and calls accept() to
 * start it. Four callbacks then arrive: one renders frames, and three record liveness, keep a face
 * feature and log match scores, all under one shared lock. Clicking the register button compares
 * the kept feature with the DeviceCenter feature library. If nothing matches it sends the user id,
 * feature and current photo to the JavaScript callback and closes the form, and closing disposes
 * the camera pipeline.
 */
namespace Elremex.Browser.Common.JsEvent.UI
{
    using Aland.Device;
    using Arcface;
    using Arcface.Config;
    using Arcface.VisitorPattern;
    using Arcface.VisitorPattern.CompositeMode;
    using BCSpeaker;
    using CefSharp;
    using OpenCvSharp;
    using Elremex.Browser.Model;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using AlandCommon;
    using AlandCommon.Network;
    using EASkins.Controls;
    using System.ComponentModel;
    using Landevia.Model;

    public class ArcFaceRecognition : ZForm
    {
        /// <summary>
        /// Assigned only after combine.accept() succeeds in capturePro, so it stays null when the
        /// devices fail to open.
        /// </summary>
        public static ArcFaceRecognition Instance = null;
        /// <summary>
        /// Static, so every instance shares it; it guards isAlive, currentRegFaceFeature and
        /// currentIdentificationThreshold between the camera callback threads and the UI thread.
        /// </summary>
        private static object theMutex = new object();
        /// <summary>
        /// Cleared to false in ArcFaceRecognition_FormClosed.
        /// </summary>
        public volatile bool isShowed = false;
        private List<string> cameras = null;
        /// <summary>
        /// Pipeline returned by createCommissionedForArc; accept() starts it, and it is disposed
        /// when the form closes.
        /// </summary>
        private ICommissioned<Action<Mat, Mat>> combine = null;
        public IJavascriptCallback ret { get; set; }
        /// <summary>
        /// 用于存储返回数据(-1表示未初始化完成或初始化失败)
        /// </summary>
        public int iret = -1;
        /// <summary>
        /// Created in capturePro and used for pairwise feature scoring in facePairMatchingTaskCall
        /// and btBeginProcess_Click.
        /// </summary>
        private JallavikSysaniaFaceManagement arcInstance = null;
        /// <summary>
        /// true：存活；false：非存活
        /// </summary>
        private bool isAlive = false;
        /// <summary>
        /// 每个人脸均会调用人脸特征提取接口，会获取到人脸特征数据
        /// </summary>
        private byte[] currentRegFaceFeature = null;
        /// <summary>
        /// 当前识别的人脸阈值
        /// </summary>
        private float currentIdentificationThreshold = 0.0f;
        /// <summary>
        /// 是否需要注册的人id: 如果为""或string.empty则不需要注册
        /// </summary>
        public string registeredId { get; set; } = "";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBoxShow;
        private System.Windows.Forms.PictureBox pictureBox1;
        private EASkins.Controls.MaterialRaisedButton btBeginProcess;

        public ArcFaceRecognition(List<string> cameras, string registeredId, IJavascriptCallback ret)
        {
            this.InitializeComponent();
            this.cameras = cameras;
            this.registeredId = registeredId;
            this.ret = ret;
        }

        private void ArcFaceRecognition_Load(object sender, EventArgs e)
        {
            this.capturePro(cameras);
        }

        private void capturePro(List<string> cameras)
        {
            // Only the count is checked, so at least two entries are needed; the camera indices
            // themselves come from config.ini, not from this list.
            if (cameras != null && cameras.Count != 0 && cameras.Count > 1)//如果非为空，且摄像头数量达到2个，则可进行捕获
            {
                SysaniaFaceConfiguration<ArcConfig> afc = new SysaniaFaceConfiguration<ArcConfig>();
                afc.init(Path.Combine(ApplicationFilePath.configPath, "config.ini"));

                //可见光摄像头
                CvCameraModel rgbModel = new CvCameraModel();
                // The RGB and IR device indices are read from the showNumerical and
                // hongWaiNumerical config values.
                rgbModel.index = afc.showNumerical;//RGB
                // Both capture models request the preview box's current size.
                rgbModel.width = this.pictureBoxShow.Width;
                rgbModel.height = this.pictureBoxShow.Height;

                //红外摄像头
                CvCameraModel irModel = new CvCameraModel();
                irModel.index = afc.hongWaiNumerical;//IR
                irModel.width = this.pictureBoxShow.Width;
                irModel.height = this.pictureBoxShow.Height;

                this.arcInstance = new JallavikSysaniaFaceManagement();
                try
                {
                    // Wires the four callbacks in order: frame rendering, liveness result,
                    // extracted feature, and pair-matching result.
                    combine = arcInstance.createCommissionedForArc(
                        rgbModel, irModel,
                        ASFDetectMode.ASF_DETECT_MODE_VIDEO,
                        this.captureTheCallback,
                        this.livingBodyDetectionResultTaskCall,
                        this.preExtractFeatureResultTaskCall,
                        this.facePairMatchingTaskCall);
                    // On a null pipeline the form closes and the return skips the state reset
                    // below; an exception instead only logs and plays the voice, leaving the form
                    // open.
                    if (this.combine == null)
                    {
                        this.playVoice("设备打开失败");
                        this.Close();
                        return;
                    }
                    this.combine.accept();
                    Instance = this;
                }
                catch (Exception ex)
                {
                    Logger.Error($"虹软人脸注册初始化错误：{ex.Message}");
                    this.playVoice("设备打开失败");
                }
            }
            // Resets the registration state on every path that reaches here, including when fewer
            // than two cameras are given.
            this.currentIdentificationThreshold = 0f;
            this.isAlive = false;
            this.currentRegFaceFeature = null;
        }

        private void playVoice(string voiceName)
        {
            VoiceManagement.Instance.play(voiceName, true);
        }

        /// <summary>
        /// 摄像头捕获的可见光与红外的图像数据，可用于外部进行渲染显示
        /// </summary>
        /// <param name="matRGB"></param>
        /// <param name="matIR"></param>
        private void captureTheCallback(Mat matRGB, Mat matIR)
        {
            Logger.Debug("渲染捕获的图像...");
            // Frames arrive off the UI thread; BeginInvoke re-queues this same call onto the UI
            // thread, where InvokeRequired is false.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new Action(() =>
                {
                    captureTheCallback(matRGB, matIR);
                }));
                return;
            }

            Bitmap frame = ImageUtils.matToBitmap(matRGB);
            // The previous frame is disposed only after the new one is assigned, so the box never
            // holds a disposed bitmap; the frame shown is the one the register click saves as the
            // photo.
            Image old = this.pictureBoxShow.BackgroundImage;
            this.pictureBoxShow.BackgroundImageLayout = ImageLayout.Zoom;
            this.pictureBoxShow.BackgroundImage = frame;
            old?.Dispose();
        }

        private void livingBodyDetectionResultTaskCall(ASFLivenessInfo result)
        {
            lock (theMutex)
            {
                if (result != null && result.isLive != IntPtr.Zero)
                {
                    int isLive = Marshal.PtrToStructure<int>(result.isLive);//0:非真人,1:真人,-1:不确定,-2:传入人脸数>1,-3:人脸过小,-4:角度过大,-5:人脸超出边界
                    // Only the value 1 counts as alive; every other code, including -1
                    // (uncertain), sets isAlive to false.
                    this.isAlive = isLive == 1;
                    Logger.Debug($"活体检测线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 检测结果：{result.num} 是否为活人：{this.isAlive}");
                }
                else
                {
                    // A null result or a zero pointer also means not alive.
                    this.isAlive = false;
                    Logger.Debug($"活体检测线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 检测结果：null 是否为活人：null");
                }
            }
        }

        /// <summary>
        ///执行人脸特征提取操作任务的回调
        /// </summary>
        /// <param name="faceFeature">返回对应的人脸特征数据</param>
        private void preExtractFeatureResultTaskCall(byte[] faceFeature)
        {
            lock (theMutex)
            {
                if (faceFeature != null)
                {
                    // Only the first non-null feature is kept; later features are just logged, so
                    // registration uses that first capture until a null arrives and clears it.
                    if (this.currentRegFaceFeature == null)
                    {
                        this.currentRegFaceFeature = faceFeature;
                    }

                    Logger.Debug($"人脸特征提取线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 人脸特征大小：{faceFeature.Length}");
                }
                else
                {
                    // A null clears the kept feature, so the next non-null feature becomes the
                    // stored one.
                    this.currentRegFaceFeature = null;
                    Logger.Debug($"人脸特征提取线程：{Thread.CurrentThread.ManagedThreadId} ret (callback): 人脸特征大小：0");
                }
            }
        }

        /// <summary>
        /// 人脸比对成功后,faceFeature则返回与特征库faceFeature对比相似度最高的人脸特征;否则返回原本的特征
        /// </summary>
        /// <param name="faceFeature"></param>
        private void facePairMatchingTaskCall(ASFFaceFeature faceFeature)
        {
            lock (theMutex)
            {
                float score = 0f;
                // Scores only when the kept feature has exactly FACE_FEATURE_SIZE bytes; the score
                // is only logged and changes no state.
                if (currentRegFaceFeature != null && currentRegFaceFeature.Length == ArcPublicParams.FACE_FEATURE_SIZE)
                {
                    score = this.arcInstance.facePairMatching(currentRegFaceFeature, faceFeature);//对比分数(跟阈值一致,值越大相似度越高)该值也支持网页端传过来一个
                }
                Logger.Debug($"人脸比对结果：{score}");
            }
        }

        private void ArcFaceRecognition_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Taking the same lock means a callback already inside the lock finishes before the
            // pipeline and manager are disposed.
            lock (theMutex)
            {
                if (this.combine != null)
                {
                    this.combine.Dispose();
                }
                if (this.arcInstance != null)
                {
                    this.arcInstance.Dispose();
                }
            }
            this.isShowed = false;
        }

        /// <summary>
        /// 提交注册人脸
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btBeginProcess_Click(object sender, EventArgs e)
        {
            lock (theMutex)
            {
                // The same three conditions pictureBoxShow_Paint uses to show this button.
                if (this.isAlive && this.currentRegFaceFeature != null && !string.IsNullOrWhiteSpace(this.registeredId))//通过才可以添加人脸数据
                {
                    if (string.IsNullOrWhiteSpace(this.registeredId) || this.ret == null)
                    {
                        return;
                    }
                    // Match threshold derived from the configured floatFazhi; a library entry
                    // scoring at or above it counts as the same person.
                    double faceMatrix = (JallavikSysaniaFaceManagement.arcConfig.floatFazhi / 100 - 0.2f);//人脸矩阵
                    // Registration goes ahead only when the configured hongwaifazhi is at least
                    // 80; otherwise the click just logs.
                    if (JallavikSysaniaFaceManagement.arcConfig.hongwaifazhi >= 80)
                    {
                        float score = 0f;
                        // facePairMatching here takes an unmanaged ASFFaceFeature, so the kept
                        // bytes are copied into an HGlobal buffer that is freed after the search.
                        ASFFaceFeature faceFeature = new ASFFaceFeature
                        {
                            feature = Marshal.AllocHGlobal(ArcPublicParams.FACE_FEATURE_SIZE),
                            featureSize = ArcPublicParams.FACE_FEATURE_SIZE
                        };
                        Marshal.Copy(currentRegFaceFeature, 0, faceFeature.feature, currentRegFaceFeature.Length);

                        // The inner loop stops at the first entry scoring at or above the
                        // threshold and stores that score; the outer loop stops once the stored
                        // score passes it.
                        foreach (var userEntry in DeviceCenter.Instance.userMapASFFaceFeatureInfo)//特征库
                        {
                            foreach (var userFace in userEntry.Value)
                            {
                                if (userFace.Value != null)
                                {
                                    score = this.arcInstance.facePairMatching(faceFeature, userFace.Value);
                                    if (score >= faceMatrix)
                                    {
                                        this.currentIdentificationThreshold = score;
                                        break;
                                    }
                                }
                            }

                            // The faceMatrix > 0 guard means a non-positive threshold never ends
                            // the search early or reports a match.
                            if (this.currentIdentificationThreshold >= faceMatrix && faceMatrix > 0)
                            {
                                break;
                            }
                        }
                        Marshal.FreeHGlobal(faceFeature.feature);
                        //是否已经注册
                        if (this.currentIdentificationThreshold >= faceMatrix && faceMatrix > 0)
                        {
                            this.playVoice("人员已注册");
                            return;
                        }

                        // faceId is the current local time to the second, for example
                        // 2000-01-02-03-04-05.
                        RegisterTsUserFaceInfo info = new RegisterTsUserFaceInfo
                        {
                            tsUserId = registeredId,
                            faceId = DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss"),
                            feature = EncodeAndDecode.uuencode(this.currentRegFaceFeature)
                        };

                        {
                            // The photo is the last frame drawn by captureTheCallback,
                            // JPEG-encoded by ImageUtils and then uuencoded like the feature.
                            Bitmap processedMatRGB = (Bitmap)this.pictureBoxShow.BackgroundImage;
                            info.photoData = EncodeAndDecode.uuencode(ImageUtils.getBitMapData(processedMatRGB));
                            info.dataSources = 0;
                            this.playVoice("操作成功");
                            // callback returns the data to the page and then closes the form.
                            this.callback(true, info, "注册完成");
                        }

                    }
                    else
                    {
                        Logger.Info("不允许注册,设置的RGB阈值过低");
                    }
                }
            }
        }

        /// <summary>
        /// Marshals to the UI thread, wraps the result in AjaxJsonData, sends it to the JavaScript
        /// callback, and then closes, which triggers the disposal in FormClosed.
        /// </summary>
        private void callback(bool success, object data, string msg = "")
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    this.callback(success, data, msg);
                }));
                return;
            }

            AjaxJsonData dataMsg = new AjaxJsonData
            {
                success = success,
                data = data,
                msg = msg
            };
            this.ret.ExecuteAsync(dataMsg);
            this.Close();
        }

        /// <summary>
        /// Saves the bitmap as JPEG into memory, rewinds, and reads the whole stream into an array
        /// sized to its length.
        /// </summary>
        protected byte[] getBitMapData(Bitmap image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                byte[] bytes = new byte[ms.Length];
                ms.Seek(0, System.IO.SeekOrigin.Begin);
                ms.Read(bytes, 0, Convert.ToInt32(ms.Length));
                return bytes;
            }
        }

        /// <summary>
        /// Runs whenever the preview repaints, which includes after each new frame, so the button
        /// tracks the liveness and feature state.
        /// </summary>
        private void pictureBoxShow_Paint(object sender, PaintEventArgs e)
        {
            lock (theMutex)
            {
                if (this.isAlive && this.currentRegFaceFeature != null && !string.IsNullOrWhiteSpace(this.registeredId))//通过才可以添加人脸数据
                {
                    this.btBeginProcess.Visible = true;
                }
                else
                {
                    this.btBeginProcess.Visible = false;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; it also hooks up Load, FormClosed, the preview's Paint and the button's
        /// Click.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBoxShow = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btBeginProcess = new EASkins.Controls.MaterialRaisedButton();
            this.plMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxShow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.pictureBoxShow);
            this.plMain.Controls.Add(this.pictureBox1);
            this.plMain.Controls.Add(this.btBeginProcess);
            this.plMain.Size = new System.Drawing.Size(900, 490);
            // 
            // pictureBoxShow
            // 
            this.pictureBoxShow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBoxShow.Location = new System.Drawing.Point(127, 87);
            this.pictureBoxShow.Name = "pictureBoxShow";
            this.pictureBoxShow.Size = new System.Drawing.Size(320, 240);
            this.pictureBoxShow.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxShow.TabIndex = 10;
            this.pictureBoxShow.TabStop = false;
            this.pictureBoxShow.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBoxShow_Paint);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::Elremex.Browser.Properties.Resources.头像扫描;
            this.pictureBox1.Location = new System.Drawing.Point(655, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(240, 320);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 9;
            this.pictureBox1.TabStop = false;
            // 
            // btBeginProcess
            // 
            this.btBeginProcess.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btBeginProcess.Depth = 0;
            this.btBeginProcess.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btBeginProcess.Icon = null;
            this.btBeginProcess.Location = new System.Drawing.Point(679, 398);
            this.btBeginProcess.MouseState = EASkins.MouseState.HOVER;
            this.btBeginProcess.Name = "btBeginProcess";
            this.btBeginProcess.Primary = true;
            this.btBeginProcess.Size = new System.Drawing.Size(179, 40);
            this.btBeginProcess.TabIndex = 8;
            this.btBeginProcess.Text = "注册";
            this.btBeginProcess.UseVisualStyleBackColor = true;
            this.btBeginProcess.Click += new System.EventHandler(this.btBeginProcess_Click);
            // 
            // ArcFaceRecognition
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 520);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ArcFaceRecognition";
            this.Text = "人脸注册";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ArcFaceRecognition_FormClosed);
            this.Load += new System.EventHandler(this.ArcFaceRecognition_Load);
            this.plMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxShow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
