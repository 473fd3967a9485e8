/*
 * A modal dialog that confirms a person by password or fingerprint before an operation of type
 * opType. On success it stores the matched id in verifyUser and closes. Load picks one of two
 * fingerprint paths from BrowserConfig.FingerprintModule. The serial chip path registers
 * CallBackOfRes, starts autoSearch, and lets proAutoSearchWithEcho restart the search after each
 * answer. The other path polls fingerDevice on a pool thread. Both fingerprint paths and the
 * password button end in havePri, which checks the permission. Counted failures raise
 * verifyTheNumber, close the form at the configured limit, and flag the next camera frame for a
 * screenshot upload.
 */
using AlandCommon;
using AlandCommon.Network;
using Aland.Device;
using Aland.Media.Utils;
using BCSpeaker;
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;
using EASkins.Controls;
using HZH_Controls.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Elremex.Browser.Model;
using Elremex.Browser.Properties;
using Elremex.Browser.Services;
using Aland.Media;

namespace Elremex.Browser.Common.JsEvent.UI
{
    public class VerifyFingerOrPwd : ZForm
    {
        /// <summary>
        /// Static, so it is shared by every instance. It keeps the last typed password only while
        /// rememberPwd is set, because Load wipes it when rememberPwd is false.
        /// </summary>
        public static string verifyPwd = string.Empty;
        public static bool rememberPwd = false;
        public static ushort fingerIndex = 1;
        public static byte num = 2;
        public static ushort ctl_params = 22;
        /// <summary>
        /// Chip buffer used both by img2Tz after a good GetImg response and by upChar after a good
        /// LoadCache response.
        /// </summary>
        public byte bufferIndex = 1;
        /// <summary>
        /// Gates the restart of autoSearch after a match has been handled on the UI thread.
        /// verifyOrRegister sets it to true and FormClosing sets it to false, so no new search is
        /// sent once the form is closing.
        /// </summary>
        public bool validationControl = true;
        /// <summary>
        /// Passed to the comparison task. verifyOrRegister replaces it with a new source because a
        /// cancelled source cannot be reused, and FormClosing cancels it.
        /// </summary>
        public CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// grades, idNum and param1 are the three arguments sent with every autoSearch call in this
        /// class.
        /// </summary>
        public byte grades = 3;
        public static VerifyFingerOrPwd Instance { get; set; } = null;
        public List<string> verifyList;
        private int opType;
        public ushort idNum = ushort.MaxValue;
        public ushort param1 = 5;

        private List<byte> fingerImg { get; set; } = new List<byte>();
        private List<byte> fingerChar { get; set; } = new List<byte>();

        private bool verifying;
        private Task comparisonTask;
        /// <summary>
        /// Starts one day in the past so the first camera frame always gets past the 500 ms
        /// throttle in camera_imageArrived.
        /// </summary>
        private DateTime lastRefreshTime = DateTime.Now.AddDays(-1);

        private IContainer components = null;
        private PictureBox picFPImg;
        private MaterialRaisedButton btClose;
        private Label label1;
        private TextBox txtPwd;
        private MaterialRaisedButton btCheckPwd;
        private Label lb_wrong_number;
        private UCCheckBox remember_pwd_cbox;
        private Label label2;

        /// <summary>
        /// A null or empty user list lets any identified person pass. A non-empty list admits only
        /// the ids it contains. opType is forwarded to the permission and password checks.
        /// </summary>
        public VerifyFingerOrPwd(List<string> user, int opType)
        {
            InitializeComponent();
            verifyList = user;
            this.opType = opType;
        }

        /// <summary>
        /// Set only by callback on success. It keeps its default null when the dialog closes
        /// through cancel, the error limit or a timeout, so a caller can tell success from failure
        /// after the dialog closes.
        /// </summary>
        public string verifyUser { get; private set; }

        /// <summary>
        /// Failure count, reset both on Load and on FormClosing.
        /// </summary>
        public int verifyTheNumber { get; set; }

        private void FingerOperation_Load(object sender, EventArgs e)
        {
            playVoice("请验证指定人员信息");
            // When remember is off, the box starts empty. When it is on, the box is prefilled with
            // the saved password and selected so typing replaces it.
            if (!VerifyFingerOrPwd.rememberPwd)
            {
                VerifyFingerOrPwd.verifyPwd = string.Empty;
            }
            txtPwd.Text = VerifyFingerOrPwd.verifyPwd;
            txtPwd.Focus();
            txtPwd.SelectAll();
            verifyTheNumber = 0;
            // A value of 1 selects the serial chip driven by callbacks. Any other value uses
            // fingerDevice, and if that device cannot be opened the fingerprint picture is hidden
            // and only the password works.
            if (BrowserConfig.Instance.FingerprintModule == 1)
            {
                // Registered before the search starts so the chip's first response already reaches
                // CallBackOfRes. FormClosing removes the same delegate.
                DeviceCenter.addCallBackOfRes(CallBackOfRes);
                if (Instance == null)
                {
                    Instance = this;
                }
                if (DeviceCenter.Instance.syFinger == null)
                {
                    // After the module is created, the pause comes before initSerial writes the
                    // baud rate, packet size and safety level to the chip.
                    if (DeviceCenter.Instance.createSyFingerModule(null))
                    {
                        Thread.Sleep(100);
                        initSerial();
                    }
                    else
                    {
                        VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                        picFPImg.Visible = false;
                    }
                }
                fingerImg.Clear();
                fingerChar.Clear();
                verifyOrRegister();
            }
            else if (DeviceCenter.Instance.fingerDevice.open())
            {
                loadFingerDevice();
            }
            else
            {
                picFPImg.Visible = false;
            }

            // The same camera and initSuccess check guards the unsubscribe in FormClosing, so
            // subscribe and unsubscribe stay paired.
            if (NetChartManagement.Instance.camera != null && NetChartManagement.Instance.initSuccess)
            {
                lastRefreshTime = DateTime.Now.AddDays(-1);
                NetChartManagement.Instance.camera.imageArrived += camera_imageArrived;
            }
        }

        protected void playVoice(string voiceName)
        {
            VoiceManagement.Instance.play(voiceName, true);
        }

        private void loadFingerDevice()
        {
            // The polling loop runs until verifying is cleared by callback, the error limit or
            // FormClosing. start is fixed when the loop begins. Readings that arrive in the first
            // second are dropped with a 200 ms pause, and after that every non-null reading is
            // handled. Invoke blocks this thread until handleVerify returns, so readings are
            // handled one at a time.
            ThreadPool.QueueUserWorkItem(s =>
            {
                DateTime start = DateTime.Now;
                verifying = true;
                while (verifying)
                {
                    byte[] fingerData = DeviceCenter.Instance.fingerDevice.getFingerData();
                    if (fingerData == null)
                    {

                    }
                    else if (new TimeSpan(DateTime.Now.Ticks - start.Ticks).TotalSeconds < 1) //验证时间不能小于1秒
                    {
                        Thread.Sleep(200);
                    }
                    else if (verifying)
                    {
                        Invoke(new Action(() =>
                        {
                            this.picFPImg.BackgroundImage = DeviceCenter.Instance.fingerDevice.bytesToImage(fingerData);
                            handleVerify(fingerData);
                        }));
                    }
                }
            });
        }

        //验证回调
        private void callback(bool success, string id)
        {
            // Clearing verifying ends the polling loop. Close then runs FormClosing, which
            // releases the device and the camera.
            verifying = false;
            if (success)
            {
                verifyUser = id;
            }
            base.Close();
        }

        private void handleVerify(byte[] fingerData)
        {
            // Matches the reading against the stored templates with threshold 80. An empty or
            // whitespace result counts as a failure.
            string user = DeviceCenter.Instance.getUserByFinger(fingerData, 80);

            if (string.IsNullOrWhiteSpace(user))
            {
                Thread.Sleep(200);
                VoiceManagement.Instance.play("验证失败", true);
                validationErrorCountCheck();
                return;
            }
            // A person who is identified but not on a non-empty verifyList also counts toward the
            // error limit.
            if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(user))
            {
                playVoice("请验证指定人员信息");
                Thread.Sleep(200);
                validationErrorCountCheck();
                return;
            }

            havePri(user);
        }

        private void havePri(string user)
        {
            // A missing permission plays a prompt only. It neither counts as a failure nor closes
            // the dialog, so another attempt is possible.
            if (ServiceCenter.Instance.userHavePri(user, this.opType))
            {
                VoiceManagement.Instance.play("验证成功", true);
                callback(true, user);
            }
            else
            {
                playVoice("该人员没有对应的权限");
            }
        }

        private void btClose_Click(object sender, EventArgs e)
        {
            callback(false, "");
        }

        private void FingerOperation_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Copies the static flag back into the checkbox. The checkbox's change handler goes
            // the other way, so the two stay in step.
            remember_pwd_cbox.Checked = VerifyFingerOrPwd.rememberPwd;
            verifyTheNumber = 0;
            verifying = false;
            DeviceCenter.delCallBackOfRes(CallBackOfRes);
            if (DeviceCenter.Instance.syFinger != null)
            {
                DeviceCenter.Instance.syFinger.close();
                this.validationControl = false;
                cts.Cancel();

            }
            if (NetChartManagement.Instance.camera != null && NetChartManagement.Instance.initSuccess)
            {
                NetChartManagement.Instance.camera.imageArrived -= camera_imageArrived;
            }
        }

        private void plMain_Click(object sender, EventArgs e)
        {

        }

        private void btCheckPwd_Click(object sender, EventArgs e)
        {
            // The typed text is saved before it is checked, so with remember on, a failed password
            // is also kept for the next dialog.
            if (VerifyFingerOrPwd.rememberPwd)
            {
                VerifyFingerOrPwd.verifyPwd = this.txtPwd.Text;      
            }

            // Empty or whitespace input does nothing and is not counted. Exceptions from the
            // lookup are logged and also not counted.
            if (!string.IsNullOrWhiteSpace(this.txtPwd.Text))
            {
                try
                {
                    string user = ServiceCenter.Instance.getUserByPwd(verifyList, this.txtPwd.Text, opType);
                    if (string.IsNullOrWhiteSpace(user))
                    {
                        playVoice("验证失败");
                        this.txtPwd.Text = "";
                        validationErrorCountCheck();
                    }
                    else
                    {
                        havePri(user);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }

            }
        }

        /// <summary>
        /// Sends three setSysPara writes, each a parameter id followed by one value byte, with 200
        /// ms between them. Each value byte is the low byte of the config value on little-endian
        /// hosts. For example, a BaudRate of 57600 gives 57600/9600 = 6, and a DataPackageLength of
        /// 128 gives 128/64 = 2.
        /// </summary>
        public void initSerial()
        {
            List<byte> commArr = new List<byte>();
            commArr.Add((byte)ChipParamEnum.波特率);
            byte bt = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
            commArr.Add(bt);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(commArr);
            commArr.Clear();
            Thread.Sleep(200);
            bt = BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0];
            commArr.Add((byte)ChipParamEnum.数据包大小);
            commArr.Add(bt);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(commArr);
            commArr.Clear();
            Thread.Sleep(200);
            bt = BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0];
            commArr.Add((byte)ChipParamEnum.安全等级);
            commArr.Add(bt);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(commArr);
            Thread.Sleep(200);
        }

        /// <summary>
        /// The parameters hide the static fields of the same names. The prompt is played before the
        /// enroll command goes to the chip.
        /// </summary>
        private void autoLogin(ushort indexId, byte num, ushort ctl_params)
        {
            Thread.Sleep(200);
            VoiceManagement.Instance.play("开始采集指纹", true);
            DeviceCenter.Instance.syFinger.syChipSerial.autoLogin(indexId, num, ctl_params);
        }

        /// <summary>
        /// The task only sends the search command. Results come back later through CallBackOfRes.
        /// The continuation logs a fault but starts no new search, and the token only stops the
        /// task if it is cancelled before the task starts.
        /// </summary>
        private async void comparison(byte grades, ushort idNum, ushort ctl_params)
        {
            comparisonTask = Task.Run(() =>
            {
                DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, ctl_params);
            }, cts.Token);
            await comparisonTask.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    Logger.Exception(t.Exception);
                }
                Console.WriteLine("指纹密码验证界面结束任务执行完成并关闭");
            });
        }

        private void verifyOrRegister()//操作
        {
            this.validationControl = true;
            cts = new CancellationTokenSource();
            comparison(grades, idNum, param1);
        }

        private void loadChar(byte bufferIndex, ushort fingerIndex)
        {
            DeviceCenter.Instance.syFinger.syChipSerial.loadChar(bufferIndex, fingerIndex);
        }

        private void upChar(byte bufferIndex)
        {
            DeviceCenter.Instance.syFinger.syChipSerial.upChar(bufferIndex);
        }

        /// <summary>
        /// Called by DeviceCenter for each chip response. Every named case calls node() first. Only
        /// AutoIdentify and GetImgEcho go on to proAutoSearchWithEcho, which decides whether to
        /// search again. Every response, including unknown ones, is then logged.
        /// </summary>
        public void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            switch (curntComd)
            {
                case SyOrderEnum.GetImg:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    // The indexer throws if the response has no Confirmation entry.
                    if (rs[SySignCode.Confirmation].First() == (byte)SyConfirmationCode.OK)
                    {
                        DeviceCenter.Instance.syFinger.syChipSerial.img2Tz(bufferIndex);
                    }

                    break;
                case SyOrderEnum.Generate:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    if (rs[SySignCode.Confirmation].First() == (byte)SyConfirmationCode.OK)
                    {
                    }
                    break;
                case SyOrderEnum.LoadCache:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    if (rs[SySignCode.Confirmation].First() == (byte)SyConfirmationCode.OK)
                    {

                        upChar(bufferIndex);
                    }
                    break;
                case SyOrderEnum.UploadCache:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.Delete:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.RegParam:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.SysParam:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.AutoEnroll://49
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.AutoIdentify://50
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    proAutoSearchWithEcho(curntComd, rs);
                    break;
                case SyOrderEnum.Enroll:

                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    break;
                case SyOrderEnum.GetImgEcho:
                    DeviceCenter.Instance.syFinger.iFingerFactory.node();
                    proAutoSearchWithEcho(curntComd, rs);
                    break;
                default:
                    break;
            }
            logPrint(curntComd, rs);
        }

        /// <summary>
        /// Only the first dictionary entry is examined, because every branch ends with break. If
        /// that entry is not Confirmation, the else branch runs as a failure. In a Confirmation
        /// entry, byte 0 is the status code and byte 1 picks the branch.
        /// </summary>
        public void proAutoSearchWithEcho(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (KeyValuePair<SySignCode, List<byte>> kv in rs)
            {
                if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.OK && kv.Value[1] == 0x05)
                {
                    // Bytes 2 and 3 are read big-endian by reversing them before ToUInt16. For
                    // example, 0x00 0x0C becomes 0x0C 0x00, which gives index 12 on a
                    // little-endian host.
                    ushort index = BitConverter.ToUInt16(kv.Value.GetRange(2, 2).ToArray().Reverse().ToArray(), 0);
                    string user = DeviceCenter.Instance.getUserNameByFingerIndex(index);
                    // An index with no stored user starts a new search without counting a failure.
                    if (string.IsNullOrWhiteSpace(user))//找不到指纹
                    {
                        DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        break;
                    }
                    // A person not on the list is refused with a prompt, and the search restarts.
                    // This does not count toward the error limit.
                    if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(user))
                    {
                        VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
                        DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        break;
                    }
                    // When the form is hidden, no restart is sent, so the search stops here.
                    if (!base.Visible)
                    {
                        break;
                    }
                    // Posted to the UI thread without waiting. On success havePri closes the form,
                    // and the search only restarts while validationControl is still true.
                    this.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            havePri(user);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            playVoice("验证失败");
                        }
                        if (validationControl)
                        {
                            DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        }
                    }));
                    break;
                }
                else if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.OK && kv.Value[1] == 0x00)
                {
                    break;
                }
                else if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.OK && kv.Value[1] == 0x01)
                {
                    break;
                }
                else if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.Overtime)
                {
                    VoiceManagement.Instance.play("输入超时", true);
                    winClose();
                    break;
                }
                else if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.NoPrints && kv.Value[1] == 0x05)//查找指纹失败
                {
                    VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
                else if (kv.Key == SySignCode.Confirmation && kv.Value[0] == (byte)SyConfirmationCode.FingersAreNotMoving && kv.Value[1] == 0x05)
                {
                    VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
                else//不是找到指纹、没有找到指纹、按下录入指纹
                {
                    VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
            }
        }

        /// <summary>
        /// Writes each entry as two-digit lowercase hex separated by spaces. For example, bytes 0
        /// and 5 print as "00 05".
        /// </summary>
        public void logPrint(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (KeyValuePair<SySignCode, List<byte>> kv in rs)
            {
                Console.WriteLine($"业务处理 发送指令:{curntComd} 响应指令：{kv.Key}  响应内容：{string.Join(" ", kv.Value.ConvertAll((t) => { return t.ToString("x2"); }))}");
            }
        }

        /// <summary>
        /// Used as the subtitle of the uploaded screenshot.
        /// </summary>
        public string businessTypeInfo { get; set; }

        /// <summary>
        /// Set by each counted failure and cleared when a screenshot is taken, so a failure leads
        /// to at most one capture.
        /// </summary>
        private bool isValidationError { get; set; }

        /// <summary>
        /// Runs synchronously on the UI thread. With a configured limit of 3, the third failure
        /// shows a count of 3, stops the polling loop, waits 500 ms and closes without setting
        /// verifyUser.
        /// </summary>
        private void validationErrorCountCheck()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(validationErrorCountCheck));
                return;
            }

            verifyTheNumber++;
            isValidationError = true;
            this.lb_wrong_number.Text = "验证错误次数：" + verifyTheNumber;
            if (verifyTheNumber >= BrowserConfig.Instance.VerifyTheNumber)
            {
                verifying = false;
                Thread.Sleep(500);
                base.Close();
            }
        }

        /// <summary>
        /// lastRefreshTime is updated for every frame that gets past the throttle, even when
        /// nothing is captured, so frames are checked at most about twice a second. The upload runs
        /// synchronously in this handler, and its result is only written to the console.
        /// </summary>
        private void camera_imageArrived(Bitmap obj)
        {
            if (new TimeSpan(DateTime.Now.Ticks - this.lastRefreshTime.Ticks).TotalMilliseconds < 500f)
            {
                return;
            }
            if ((obj != null) && this.isValidationError)
            {
                //截录设备截图
                byte[] photo = ImageUtils.getBitMapData(obj);
                Console.WriteLine("设备截图完成！");

                this.isValidationError = false;

                MediaScreenshotInfo model = new MediaScreenshotInfo();
                model.busType = 20;
                model.title = "云值守客户端验证截图";
                model.mediaData.Add(new MediaDataEntity()
                {
                    subTitle = this.businessTypeInfo,
                    photoData = EncodeAndDecode.uuencode(photo),
                });               

                //保存图片
                AjaxData<Dictionary<String, String>> ajaxData = ServiceCenter.Instance.upImageListAndSave(model);

                if (ajaxData == null || !ajaxData.success)
                {
                    Console.WriteLine("上传截图失败了！");
                }
                else
                {
                    Console.WriteLine("设备截图完成了！");
                }
            }
            this.lastRefreshTime = DateTime.Now;
        }

        /// <summary>
        /// Called from another thread, it posts itself to the UI thread without waiting, so Close
        /// always runs on the thread that owns the form.
        /// </summary>
        public void winClose()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    winClose();
                }));
                return;
            }
            Close();
        }
        private void remember_pwd_cbox_CheckedChangeEvent(object sender, EventArgs e)
        {
            VerifyFingerOrPwd.rememberPwd = remember_pwd_cbox.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this wires the Load and FormClosing handlers that start and release
        /// the fingerprint devices and the camera subscription.
        /// </summary>
        private void InitializeComponent()
        {
            this.btClose = new MaterialRaisedButton();
            this.picFPImg = new PictureBox();
            this.label1 = new Label();
            this.txtPwd = new TextBox();
            this.btCheckPwd = new MaterialRaisedButton();
            this.lb_wrong_number = new Label();
            this.remember_pwd_cbox = new UCCheckBox();
            this.label2 = new Label();
            this.plMain.SuspendLayout();
            ((ISupportInitialize)(this.picFPImg)).BeginInit();
            this.SuspendLayout();
            // 
            // plMain
            // 
            this.plMain.Controls.Add(this.remember_pwd_cbox);
            this.plMain.Controls.Add(this.label2);
            this.plMain.Controls.Add(this.btCheckPwd);
            this.plMain.Controls.Add(this.txtPwd);
            this.plMain.Controls.Add(this.lb_wrong_number);
            this.plMain.Controls.Add(this.label1);
            this.plMain.Controls.Add(this.btClose);
            this.plMain.Controls.Add(this.picFPImg);
            this.plMain.Size = new Size(680, 522);
            this.plMain.Click += new EventHandler(this.plMain_Click);
            // 
            // btClose
            // 
            this.btClose.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btClose.Depth = 0;
            this.btClose.Font = new Font("微软雅黑", 14F);
            this.btClose.Icon = null;
            this.btClose.Location = new Point(239, 400);
            this.btClose.MouseState = EASkins.MouseState.HOVER;
            this.btClose.Name = "btClose";
            this.btClose.Primary = true;
            this.btClose.Size = new Size(167, 54);
            this.btClose.TabIndex = 20;
            this.btClose.Text = "取消";
            this.btClose.UseVisualStyleBackColor = true;
            this.btClose.Click += new EventHandler(this.btClose_Click);
            // 
            // picFPImg
            // 
            this.picFPImg.BackColor = Color.Transparent;
            this.picFPImg.BackgroundImage = Resources.指纹识别;
            this.picFPImg.BackgroundImageLayout = ImageLayout.Zoom;
            this.picFPImg.Location = new Point(250, 159);
            this.picFPImg.Name = "picFPImg";
            this.picFPImg.Size = new Size(156, 184);
            this.picFPImg.SizeMode = PictureBoxSizeMode.Zoom;
            this.picFPImg.TabIndex = 19;
            this.picFPImg.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 14F);
            this.label1.Location = new Point(50, 68);
            this.label1.Name = "label1";
            this.label1.Size = new Size(164, 25);
            this.label1.TabIndex = 21;
            this.label1.Text = "请输入登录密码：";
            // 
            // txtPwd
            // 
            this.txtPwd.Font = new Font("微软雅黑", 14F);
            this.txtPwd.Location = new Point(220, 65);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.Size = new Size(217, 32);
            this.txtPwd.TabIndex = 22;
            this.txtPwd.UseSystemPasswordChar = true;
            // 
            // btCheckPwd
            // 
            this.btCheckPwd.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btCheckPwd.Depth = 0;
            this.btCheckPwd.Font = new Font("微软雅黑", 14F);
            this.btCheckPwd.Icon = null;
            this.btCheckPwd.Location = new Point(457, 61);
            this.btCheckPwd.MouseState = EASkins.MouseState.HOVER;
            this.btCheckPwd.Name = "btCheckPwd";
            this.btCheckPwd.Primary = true;
            this.btCheckPwd.Size = new Size(176, 39);
            this.btCheckPwd.TabIndex = 23;
            this.btCheckPwd.Text = "验证";
            this.btCheckPwd.UseVisualStyleBackColor = true;
            this.btCheckPwd.Click += new EventHandler(this.btCheckPwd_Click);
            // 
            // lb_wrong_number
            // 
            this.lb_wrong_number.AutoSize = true;
            this.lb_wrong_number.Font = new Font("微软雅黑", 14F);
            this.lb_wrong_number.Location = new Point(452, 159);
            this.lb_wrong_number.Name = "lb_wrong_number";
            this.lb_wrong_number.Size = new Size(145, 25);
            this.lb_wrong_number.TabIndex = 21;
            this.lb_wrong_number.Text = "验证错误次数：";
            // 
            // remember_pwd_cbox
            // 
            this.remember_pwd_cbox.BackColor = Color.Transparent;
            this.remember_pwd_cbox.Checked = false;
            this.remember_pwd_cbox.Location = new Point(220, 112);
            this.remember_pwd_cbox.Name = "remember_pwd_cbox";
            this.remember_pwd_cbox.Padding = new Padding(1);
            this.remember_pwd_cbox.Size = new Size(113, 30);
            this.remember_pwd_cbox.TabIndex = 26;
            this.remember_pwd_cbox.TextValue = "";
            this.remember_pwd_cbox.CheckedChangeEvent += new EventHandler(this.remember_pwd_cbox_CheckedChangeEvent);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 14F);
            this.label2.Location = new Point(107, 112);
            this.label2.Name = "label2";
            this.label2.Size = new Size(107, 25);
            this.label2.TabIndex = 25;
            this.label2.Text = "记住密码：";
            // 
            // VerifyFingerOrPwd
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(680, 552);
            this.ControlBox = false;
            this.Name = "VerifyFingerOrPwd";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "指纹操作";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.FingerOperation_FormClosing);
            this.Load += new EventHandler(this.FingerOperation_Load);
            this.plMain.ResumeLayout(false);
            this.plMain.PerformLayout();
            ((ISupportInitialize)(this.picFPImg)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
