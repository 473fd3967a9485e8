/*
 * Lets a user confirm identity by fingerprint or by password, and leaves the matched user id in
 * verifyUser when the form closes. On load it restores the remembered password. It then picks a
 * fingerprint path from BrowserConfig.Instance.FingerprintModule. With 1, it registers
 * CallBackOfRes with DeviceCenter, creates and configures the serial module if it is absent, and
 * starts an automatic search whose replies are handled in CallBackOfRes and proAutoSearchWithEcho;
 * otherwise a pool thread polls fingerDevice and matches each sample in handleVerify. Every
 * successful match, from either path or the password button, goes through havePri to callback,
 * which stores the id and closes; FingerOperation_FormClosing then unregisters the callback and
 * closes the serial module.
 */
using Zallaro.Serial;
using Zallaro.Serial.FingerModule.Sy;
using Aland.Device;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AlandCommon;
using Elremex.Browser.Services;

namespace Elremex.Browser.Common.JsEvent.UI
{
    /// <summary>
    /// 指纹或密码验证表单
    /// </summary>
    public partial class VerifyFingerOrPwdByUser : EASkins.Controls.ZForm
    {
        /// <summary>
        /// Ids allowed to pass the fingerprint checks; null or empty lets any matched user through,
        /// and the list is handed as is to getUserByPwd.
        /// </summary>
        public List<string> verifyList = null;
        /// <summary>
        /// Only forwarded to getUserByPwd in this class.
        /// </summary>
        private int opType = 0;//1:开锁，2：告警，3:告警消除
        /// <summary>
        /// Loop flag for the polling thread in loadFingerDevice; callback and
        /// FingerOperation_FormClosing clear it so the loop exits.
        /// </summary>
        private bool verifying;
        /// <summary>
        /// Both lists are cleared in FingerOperation_Load before verifyOrRegister starts a search.
        /// </summary>
        private List<byte> fingerImg { get; set; } = new List<byte>();
        private List<byte> fingerChar { get; set; } = new List<byte>();

        /// <summary>
        /// Static, so the checkbox choice and the stored password below outlive one form and are
        /// restored by the next FingerOperation_Load.
        /// </summary>
        public static bool rememberPwd = false;//是否记住密码
        public static string verifyPwd;//密码
        /// <summary>
        /// Passed with theWaitingTime and searchNum to the first autoSearch in comparison; repeat
        /// searches in proAutoSearchWithEcho use grades, idNum and param1 instead.
        /// </summary>
        public ushort startId = 1;

        /// <summary>
        /// Buffer used by img2Tz after an image is captured and by upChar after a template is
        /// stored, both in CallBackOfRes.
        /// </summary>
        public byte bufferIndex = 1;
        /// <summary>无特征文件下的控制权</summary>
        public bool validationControl = true;
        /// <summary>无符号任务的控制权</summary>
        public CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>指纹上传等待的时间 单位10ms</summary>
        public byte theWaitingTime = 1;

        /// <summary>此次搜索的数量</summary>
        public byte searchNum = 100;
        /// <summary>安全级别</summary>
        public byte grades = 3;

        public static ushort fingerIndex = 1;
        public static byte num = 2;
        public static ushort ctl_params = 22;
        /// <summary>起始页码</summary>
        public ushort idNum = ushort.MaxValue;

        /// <summary>安全级别</summary>
        public ushort param1 = 5;
        /// <summary>
        /// Holds the task started by comparison so its continuation can log a fault.
        /// </summary>
        private Task comparisonTask;
        /// <summary>
        /// Only assigned while still null, in FingerOperation_Load; nothing in this class clears
        /// it.
        /// </summary>
        public static VerifyFingerOrPwdByUser Instance { get; set; } = null;

        /// <summary>
        /// 指纹或密码验证表单
        /// </summary>
        public VerifyFingerOrPwdByUser(List<string> user, int opType)
        {
            InitializeComponent();
            //根据详情获取默认值
            verifyList = user;
            this.opType = opType;
        }

        /// <summary>
        /// Result read after the form closes: the matched id on success, the empty string after
        /// cancel, and null after a timeout close, since load resets it and winClose never sets it.
        /// </summary>
        public string verifyUser { get; private set; }
        #region 初始化&关闭窗体

        private void FingerOperation_Load(object sender, EventArgs e)
        {
            // Reset so a reused form does not report the previous result.
            verifyUser = null;
            remember_pwd_cbox.Checked = rememberPwd;
            this.playVoice("请验证指定人员信息");
            //读取记住的用户名密码
            if (!rememberPwd)
            {
                // Without remembering, the stored password is wiped so the box starts empty.
                verifyPwd = string.Empty;
            }
            this.txtPwd.Text = verifyPwd;
            txtPwd.Focus();
            // Selecting the text lets the user type straight over a remembered password.
            txtPwd.SelectAll();//选中所有文本

            // Value 1 selects the serial module, driven by responses delivered to CallBackOfRes;
            // any other value uses fingerDevice, which is polled.
            if (BrowserConfig.Instance.FingerprintModule == 1)
            {
                //设置事件
                DeviceCenter.addCallBackOfRes(CallBackOfRes);
                if (null == Instance)
                {
                    Instance = this;
                }
                if (null == DeviceCenter.Instance.syFinger)
                {
                    // The module is created only when missing; on success the chip parameters are
                    // written after a short pause.
                    if (DeviceCenter.Instance.createSyFingerModule(null))
                    {
                        Thread.Sleep(100);
                        this.initSerial();
                    }
                    else
                    {
                        BCSpeaker.VoiceManagement.Instance.play("指纹设备连接失败,请检查接线", true);
                        // Hiding the image shows fingerprint input is unavailable; the password
                        // box and button still work.
                        picFPImg.Visible = false;
                    }
                }
                #region 操作
                {
                    fingerImg.Clear();
                    fingerChar.Clear();
                    // The search starts whether or not the module was created in the branch above;
                    // an exception from autoSearch is only logged by the continuation in
                    // comparison.
                    verifyOrRegister();
                }
                #endregion
            }
            else
            {
                // When open() fails, only password entry remains.
                if (DeviceCenter.Instance.fingerDevice.open())
                {
                    loadFingerDevice();
                }
                else
                {
                    picFPImg.Visible = false;
                }
            }


        }
        protected void playVoice(string voiceName)
        {
            BCSpeaker.VoiceManagement.Instance.play(voiceName, true);
        }
        private void loadFingerDevice()
        {
            // The poll runs on a pool thread so the form stays responsive; each non-null sample is
            // marshalled to the UI thread, drawn and matched there.
            ThreadPool.QueueUserWorkItem(s =>
            {
                var start = DateTime.Now;
                verifying = true;
                while (verifying)
                {
                    var data = DeviceCenter.Instance.fingerDevice.getFingerData();
                    if (data != null)
                    {
                        // Seconds since the loop began: a sample at 0.4 s is dropped after a 200
                        // ms pause, while one at 1.2 s is shown and verified.
                        var time = new TimeSpan(DateTime.Now.Ticks - start.Ticks).TotalSeconds;
                        if (time < 1)
                        {
                            Thread.Sleep(200);
                            continue;
                        }
                        // Invoke is synchronous, so the pool thread waits until handleVerify
                        // finishes, including its pauses, before reading the next sample.
                        Invoke(new Action(() =>
                        {
                            picFPImg.BackgroundImage = DeviceCenter.Instance.fingerDevice.bytesToImage(data);
                            handleVerify(data);
                        }));
                    }
                }
            });
        }

        /// <summary>
        /// Single exit for results: stops the polling loop, stores id in verifyUser and closes,
        /// which raises FingerOperation_FormClosing.
        /// </summary>
        private void callback(bool success, string id)
        {
            verifying = false;
            verifyUser = id;
            if (success)
            {
                Thread.Sleep(200);
                BCSpeaker.VoiceManagement.Instance.play("验证成功", true);
            }
            Close();
        }
        private void handleVerify(byte[] fingerData)
        {
            // A blank result means no user matched; the failure prompt plays and the form stays
            // open so the loop can read another sample.
            var user = DeviceCenter.Instance.getUserByFinger(fingerData, 80);
            if (string.IsNullOrWhiteSpace(user))
            {
                Thread.Sleep(200);
                BCSpeaker.VoiceManagement.Instance.play("验证失败", true);
                return;
            }
            // With a non-empty verifyList, a known user outside the list gets the prompt to verify
            // the designated person and the form stays open.
            if(null != verifyList && verifyList.Count > 0 && !verifyList.Contains(user))
            {
                playVoice("请验证指定人员信息");
                Thread.Sleep(200);
                return;
            }
            havePri(user);
        }
        /// <summary>
        /// Always reports success for the given id.
        /// </summary>
        private void havePri(string id)
        {
            callback(true, id);
        }
        private void btClose_Click(object sender, EventArgs e)
        {
            // Cancel reports failure with an empty id, so verifyUser becomes the empty string
            // rather than null.
            callback(false, "");
        }

        /// <summary>
        /// Runs on every close path, so this cleanup covers cancel, success and timeout;
        /// unregistering CallBackOfRes keeps later module responses away from this form.
        /// </summary>
        private void FingerOperation_FormClosing(object sender, FormClosingEventArgs e)
        {
            verifying = false;
            //清除事件
            DeviceCenter.delCallBackOfRes(CallBackOfRes);
            // The flag and cts set false and cancelled here are replaced in verifyOrRegister
            // before any later search.
            if (null != DeviceCenter.Instance.syFinger)
            {
                DeviceCenter.Instance.syFinger.close();
                validationControl = false;
                cts.Cancel();
            }
        }
        #endregion

        private void plMain_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The password is stored before validation, so with the box checked a rejected entry is
        /// remembered as well.
        /// </summary>
        private void btCheckPwd_Click(object sender, EventArgs e)
        {
            //记住密码，保存密码到配置中
            if (rememberPwd)
            {
                verifyPwd = this.txtPwd.Text;
            }

            // A blank or whitespace entry does nothing: no prompt, no lookup.
            if (!string.IsNullOrWhiteSpace(txtPwd.Text))
            {
                try
                {
                    // No verifyList check is made here, unlike the fingerprint paths; the list and
                    // opType go to getUserByPwd, and a blank result means failure and clears the
                    // box for another try.
                    string user = ServiceCenter.Instance.getUserByPwd(verifyList, txtPwd.Text, opType);
                    if (string.IsNullOrWhiteSpace(user))
                    {
                        playVoice("验证失败");
                        txtPwd.Text = "";
                    }
                    else
                    {
                        havePri(user);
                    }
                }
                catch (Exception ex)
                {
                    // On an exception the form stays open with the entered text.
                    Logger.Exception(ex);
                }
            }
        }

        /// <summary>
        /// 初始化  波特率 数据包长度 安全等级
        /// </summary>
        public void initSerial()
        {
            // Writes three chip parameters in turn, each as a two-byte list of parameter code then
            // value, with 200 ms pauses; e.g. a BaudRate of 57600 gives 57600 / 9600 = 6, and the
            // first byte of BitConverter.GetBytes(6) is 6 on a little-endian machine.
            List<byte> sysPara = new List<byte>();
            sysPara.Add((byte)(ChipParamEnum.波特率));
            byte value = BitConverter.GetBytes(SerialPortConfig.instance.BaudRate / 9600)[0];
            sysPara.Add(value);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(sysPara);

            // The same list is cleared and reused for each parameter.
            sysPara.Clear();
            Thread.Sleep(200);
            sysPara.Add((byte)(ChipParamEnum.数据包大小));
            // A DataPackageLength of 128 is written as 128 / 64 = 2.
            sysPara.Add(BitConverter.GetBytes(SerialPortConfig.instance.DataPackageLength / 64)[0]);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(sysPara);

            sysPara.Clear();
            Thread.Sleep(200);
            sysPara.Add((byte)(ChipParamEnum.安全等级));
            sysPara.Add(BitConverter.GetBytes(SerialPortConfig.instance.SafetyLevel)[0]);
            DeviceCenter.Instance.syFinger.syChipSerial.setSysPara(sysPara);
            Thread.Sleep(200);
        }

        /// <summary>
        /// 走无特征文件模式  先进性指纹录入 后进行搜询
        /// </summary>
        /// <param name="indexId">索引ID</param>
        /// <param name="num">自动登陆次数  一般填一次</param>
        ///<param name="ctl_params">控制参数  例 ： 1 3 5 11 15 21  联想以下 指纹图片大可否被覆盖  每一步是否需要确认手指离开 指纹录入步骤 是否覆盖</param>
        private void autoLogin(ushort indexId, byte num, ushort ctl_params)
        {
            // Pauses, announces capture, then sends autoLogin; its reply reaches CallBackOfRes
            // under the 自动登录 case and is handled like a search reply.
            Thread.Sleep(200);
            BCSpeaker.VoiceManagement.Instance.play("开始采集指纹", true);
            DeviceCenter.Instance.syFinger.syChipSerial.autoLogin(indexId, num, ctl_params);
        }

        /// <summary>
        /// 进行指纹搜索
        /// </summary>
        private async void comparison(byte theWaitingTime, ushort startId, byte num)
        {
            // async void, so the caller returns at once; nothing is read from the task, and search
            // outcomes are handled where CallBackOfRes receives the 自动搜索 reply.
            comparisonTask = Task.Run(() =>
            {
                DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(theWaitingTime, startId, num);
            }, cts.Token);
            // The continuation runs whether the task completed, faulted or was cancelled, and logs
            // only a fault.
            await comparisonTask.ContinueWith((t) =>
            {
                if (t.IsFaulted)
                {
                    Logger.Exception(t.Exception);
                }
                Console.WriteLine("指纹密码验证界面结束任务执行完成并关闭");
            });
        }

        /// <summary>
        /// 设备就绪判断是哪个界面
        /// </summary>
        private void verifyOrRegister()
        {
            // The flag and a fresh cts are set before each search, since
            // FingerOperation_FormClosing sets the flag false and cancels the previous source.
            validationControl = true;
            cts = new CancellationTokenSource();
            comparison(theWaitingTime, startId, searchNum);
        }

        private void loadChar(byte bufferIndex, ushort fingerIndex)
        {
            DeviceCenter.Instance.syFinger.syChipSerial.loadChar(bufferIndex, fingerIndex);
        }

        /// <summary>
        /// Sent after a template is stored, from CallBackOfRes.
        /// </summary>
        private void upChar(byte bufferIndex)
        {
            DeviceCenter.Instance.syFinger.syChipSerial.upChar(bufferIndex);
        }
        /// <summary>
        /// 处理指纹业务回调
        /// </summary>
        /// <param name="curntComd">当前指令</param>
        /// <param name="rs">响应内容</param>
        public void CallBackOfRes(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // Dispatches each response by the command it answers; most cases play a note through
            // iFingerFactory.node(), and every response is then written out by logPrint.
            switch (curntComd)
            {
                case SyOrderEnum.录入图像:
                    {
                        //播放录入成功提示
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();

                        // The indexer throws KeyNotFoundException if the response lacks the 确认码
                        // key; on OK the captured image is converted into the buffer at
                        // bufferIndex.
                        if (rs[SySignCode.确认码].First() == (byte)SyConfirmationCode.OK)
                        {
                            DeviceCenter.Instance.syFinger.syChipSerial.img2Tz(bufferIndex);
                        }
                        else
                        {

                        }
                        break;
                    }
                case SyOrderEnum.生成特征:
                    {
                        //播放录入成功提示 创建模板
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();

                        if (rs[SySignCode.确认码].First() == (byte)SyConfirmationCode.OK)
                        {

                        }
                        else
                        {

                        }
                        break;
                    }
                case SyOrderEnum.储存模板:
                    {
                        //播放录入成功提示
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();
                        // A stored template is followed by uploading its features from the same
                        // buffer.
                        if (rs[SySignCode.确认码].First() == (byte)SyConfirmationCode.OK)
                        {
                            upChar(bufferIndex);
                        }
                        else
                        {

                        }
                        break;
                    }
                // These commands only get the note; their content is logged and not otherwise
                // used.
                case SyOrderEnum.上传特征:
                case SyOrderEnum.删除模板:
                case SyOrderEnum.写系统寄存器:
                case SyOrderEnum.读系统参数:
                case SyOrderEnum.自动注册:
                case SyOrderEnum.无特征文件下的录入图像:
                    {
                        DeviceCenter.Instance.syFinger.iFingerFactory.node();
                        break;
                    }
                case SyOrderEnum.无特征文件下的生成特征:
                    {
                        break;
                    }
                case SyOrderEnum.无特征文件下的生成模板:
                    {
                        break;
                    }
                case SyOrderEnum.无特征文件下的储存模板:
                    {
                        break;
                    }
                // Search and auto-login replies share one handler.
                case SyOrderEnum.自动搜索:
                case SyOrderEnum.自动登录:
                    {
                        //音频播放

                        DeviceCenter.Instance.syFinger.iFingerFactory.node();
                        proAutoSearchWithEcho(curntComd, rs);
                        break;
                    }
                default:
                    break;
            }
            this.logPrint(curntComd, rs);
        }

        /// <summary>
        /// 处理响应
        /// </summary>
        /// <param name="curntComd"></param>
        /// <param name="rs"></param>
        public void proAutoSearchWithEcho(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            // The first entry decides: every branch ends in break or return, and an entry under
            // any other key falls to the final else, which plays the failure prompt and searches
            // again.
            foreach (var item in rs)
            {
                //不能存在指纹检测到手指按下的情况回调下执行提示验证成功代码 
                if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.OK && item.Value[1] == 0x05)
                {
                    //已录制特征文件
                    string userId = DeviceCenter.Instance.getUserNameByFingerIndex(BitConverter.ToUInt16(item.Value.GetRange(2, 2).ToArray().Reverse().ToArray(), 0));
                    // The index above is bytes 2 and 3 of the confirmation entry, reversed before
                    // ToUInt16, so it is read high byte first: 0x00 0x07 gives 7 on a
                    // little-endian machine.
                    if (string.IsNullOrWhiteSpace(userId))//无效用户
                    {
                        BCSpeaker.VoiceManagement.Instance.play("该人员没有对应的权限", true);
                        // Repeat searches use grades, idNum and param1 rather than the first
                        // search's theWaitingTime, startId and searchNum.
                        DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                        return;
                    }
                    else
                    {
                        if (verifyList != null && verifyList.Count > 0 && !verifyList.Contains(userId))//不共享给指定用户使用
                        {
                            BCSpeaker.VoiceManagement.Instance.play("请验证指定人员指纹信息", true);
                            DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                            return;
                        }
                    }
                    BCSpeaker.VoiceManagement.Instance.play("验证成功", true);
                    // BeginInvoke queues havePri on the UI thread without blocking this callback;
                    // nothing is posted when the form is not visible.
                    if (Visible)
                    {
                        BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                this.havePri(userId);
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine(ex.Message);
                            }


                        }));
                    }
                    break;
                }
                else if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.OK && item.Value[1] == 0x00)
                {
                    // OK with a second byte of 0x00 here, or 0x01 below, ends handling with no
                    // prompt and no new search.
                    break;
                }
                else if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.OK && item.Value[1] == 0x01)
                {
                    break;
                }
                else if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.Overtime)
                {
                    //超时

                    //清空遥控指纹开门权限
                    BCSpeaker.VoiceManagement.Instance.play("输入超时", true);
                    // Closes without a result, so verifyUser stays null.
                    winClose();
                    break;
                }
                else if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.NoPrints && item.Value[1] == 0x05)
                {
                    //录入失败 未检测到手指
                    //没找到 重新搜寻
                    //播放提示音
                    BCSpeaker.VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
                else if (item.Key == SySignCode.确认码 && item.Value[0] == (byte)SyConfirmationCode.FingersAreNotMoving && item.Value[1] == 0x05)
                {
                    //录入失败 未检测到手指
                    //没找到 重新搜寻
                    //播放提示音
                    BCSpeaker.VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
                else
                {
                    //录入失败 未检测到手指
                    //没找到 重新搜寻
                    //播放提示音
                    BCSpeaker.VoiceManagement.Instance.play("验证失败", true);
                    DeviceCenter.Instance.syFinger.syChipSerial.autoSearch(grades, idNum, param1);
                    break;
                }
            }
        }

        /// <summary>
        /// Re-posts itself to the UI thread when called from another thread, then closes there,
        /// since Close must run on the thread that owns the form.
        /// </summary>
        public void winClose()
        {
            if (InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)(() =>
                {
                    winClose();
                }));
            }
            else
            {
                Close();
            }
        }

        public void logPrint(SyOrderEnum curntComd, Dictionary<SySignCode, List<byte>> rs)
        {
            foreach (var item in rs)
            {
                // Each entry is printed as hex pairs, e.g. bytes 0 and 5 print as 00 05.
                Console.WriteLine($"业务处理 发送指令:{curntComd} 响应指令：{item.Key}  响应内容：{String.Join(" ", item.Value.ConvertAll<string>(t => { return t.ToString("x2"); }))}");
            }
        }
        /// <summary>
        /// 记住密码复选框值改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void remember_pwd_cbox_CheckedChangeEvent(object sender, EventArgs e)
        {
            // Only the static flag changes; the password itself is stored on the next click of
            // btCheckPwd.
            rememberPwd = remember_pwd_cbox.Checked;
        }
    }
}
